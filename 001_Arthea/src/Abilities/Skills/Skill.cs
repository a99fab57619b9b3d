using Arthea.Continents.Areas.Characters;
using Arthea.Continents.Areas.Characters.Enums;
using Arthea.Connections.Players;
using Arthea.Classes;

using System;


namespace Arthea.Abilities.Skills {
	
	public abstract class Skill : Ability {
		public Skill( string name, ClassValues levels, Position pos, byte wait,
			byte difficulty, string damage, AbilityFlags flags )
			: base( name, levels, pos, wait, difficulty, damage, flags ) { }

		/// <summary>
		/// Checks run first, and the wait is set only after Process has run. A refused skill costs
		/// no wait time.
		/// </summary>
		public new static void Execute( Skill skill, Player player, String argument ) {
			if ( !skill.CanUseSkill( player ) ) {
				return;
			}

			skill.Process( player, argument );
			skill.SetWaitTime( player );
		}

		/// <summary>
		/// Gets whether the character can use a skill.
		/// </summary>
		/// <param name="ch">The character.</param>
		/// <returns>If they can use it.</returns>
		public bool CanUseSkill( BaseCharacter ch ) {
			// Only players can use skills.
			if ( ch == null || !( ch is Player ) ) {
				return false;
			}

			Player player = ch as Player;

			// Needs a learned value other than zero, a class level between 1 and the player's
			// level, and at least the skill's minimum position. A player with no Class set throws
			// here.
			if ( player.Learned[Name] == 0 ) {
				player.WriteLine( "You don't know how to use that skill." );
				return false;
			}

			if ( Level[player.Class] == 0 || Level[player.Class] > player.Level ) {
				player.WriteLine( "You don't know how to use {0}.", Name );
				return false;
			}

			if ( player.Position < MinimumPosition ) {
				player.WriteLine( "You can't do that while {0}.", player.Position.ToString().ToLower() );
				return false;
			}

			return true;
		}

		/// <summary>
		/// Sets the wait time of a player when used.
		/// </summary>
		/// <param name="ch">The player.</param>
		public void SetWaitTime( Player ch ) {
			ch.Connection.Wait = WaitTime;
		}

		/// <summary>
		/// Processes the command.
		/// </summary>
		/// <param name="ch">The player.</param>
		/// <param name="argument">Arguments passed to the method.</param>
		public abstract void Process( Character ch, String argument );
	}
}
