using Arthea.Abilities;
using Arthea.Affects;
using Arthea.Connections.Players;
using Arthea.Continents.Areas.Characters;
using Arthea.Continents.Areas.Characters.Enums;
using Arthea.Continents.Areas.Rooms;
using Arthea.Continents.Areas.Rooms.Enums;
using Arthea.Globals;
using Arthea.Util;

using System;
using System.Collections.Generic;


namespace Arthea {
	
	/// <summary>
	/// Damage, messages, experience and the round loop, with the list of characters taking part in
	/// a fight.
	/// </summary>
	public struct Combat {
		static readonly List<Character> fighting = new List<Character>();

		/// <summary>
		/// Apply damage to a target.
		/// </summary>
		/// <param name="skill">Skill that caused this.</param>
		/// <param name="killer">Person doing damage.</param>
		/// <param name="victim">Person receiving damage.</param>
		/// <param name="dam">Amount of damage.</param>
		public static void Damage( Ability skill, Character killer, Character victim, int dam ) {
			// A dead victim takes no damage, so nothing happens and no fight starts.
			if ( victim.Position == Position.Dead ) {
				return;
			}

			if ( victim.Fighting == null ) {
				victim.Fighting = killer;
			}

			if ( killer.Fighting == null ) {
				killer.Fighting = victim;
			}

			// Each Sanctuary affect halves damage again, so two of them leave a quarter, e.g. 20
			// becomes 5.
			foreach ( var af in victim.Affects ) {
				if ( af.Flag == AffectFlags.Sanctuary )
					dam /= 2;
			}

			// The message uses the damage before it is subtracted.
			DamMessage( skill, killer, victim, dam );

			victim.Hit -= dam;

			if ( victim.Hit <= 0 ) {
				killer.Act( null, victim, ActFlags.ToChar, "$N is dead!" );
				killer.Act( null, victim, ActFlags.ToVictim, "$n has killed you!" );
				killer.Act( null, victim, ActFlags.ToRoom, "$n has killed $N!" );

				killer.Fighting = null;
				victim.Fighting = null;

				if ( victim is Player ) {
					// Dead players are moved to the room at index 1 rather than released.
					victim.Room = Lists.Rooms[1];
				} else {
					victim.Release();
				}

				if ( killer is Player ) {
					Player player = killer as Player;
					var exp = CalcExp( player, victim );

					player.Experience += exp;
					player.WriteLine( "You gain {0} experience points!", exp );
					if ( player.CanGainLevel() ) {
						player.WriteLine( "You can gain another level." );
					}
				}
				return;
			}
		}

		/// <summary>
		/// Writes what happens when damage is dealt.
		/// </summary>
		/// <param name="skill">The source of damage.</param>
		/// <param name="killer">The person doing the damage.</param>
		/// <param name="victim">The person receiving the damage.</param>
		/// <param name="dam">The amount of damage dealt.</param>
		public static void DamMessage( Ability skill, Character killer, Character victim, int dam ) {
			// Damage as a percentage of maximum hit points, e.g. 15 out of 100 gives 15, an
			// "injure". This divides by zero when MaxHit is 0.
			var per = dam * 100 / victim.MaxHit;
			string vs;
			string vp;
			if ( per <= 0 ) {
				vs = "miss";
				vp = "misses";
			} else if ( per <= 2 ) {
				vs = "bruise";
				vp = "bruises";
			} else if ( per <= 5 ) {
				vs = "scratch";
				vp = "scratches";
			} else if ( per <= 9 ) {
				vs = "hit";
				vp = "hits";
			} else if ( per <= 13 ) {
				vs = "scar";
				vp = "scars";
			} else if ( per <= 18 ) {
				vs = "injure";
				vp = "injures";
			} else if ( per <= 23 ) {
				vs = "wound";
				vp = "wounds";
			} else if ( per <= 28 ) {
				vs = "maul";
				vp = "mauls";
			} else if ( per <= 34 ) {
				vs = "DECIMATE";
				vp = "DECIMATES";
			} else if ( per <= 40 ) {
				vs = "DEVASTATE";
				vp = "DEVASTATES";
			} else if ( per <= 46 ) {
				vs = "OBLITERATE";
				vp = "OBLITERATES";
			} else if ( per <= 53 ) {
				vs = "MUTILATE";
				vp = "MUTILATES";
			} else if ( per <= 60 ) {
				vs = "DISEMBOWEL";
				vp = "DISEMBOWELS";
			} else if ( per <= 67 ) {
				vs = "*** DEMOLISH ***";
				vp = "*** DEMOLISHES ***";
			} else if ( per <= 75 ) {
				vs = "-=- PULVERIZE -=-";
				vp = "-=- PULVERIZES -=-";
			} else if ( per <= 83 ) {
				vs = "<-&-> WASTE <-&->";
				vp = "<-&-> WASTES <-&->";
			} else if ( per <= 91 ) {
				vs = "<::><::> DISFIGURE <::><::>";
				vp = "<::><::> DISFIGURES <::><::>";
			} else {
				vs = "inflict UNIMAGINABLE PAIN on";
				vp = "inflicts UNIMAGINABLE PAIN on";
			}

			var punct = per < 10 ? "." : per < 30 ? "!" : per < 45 ? "!!" :
				per < 60 ? "!!!" : per < 75 ? "!!!!" : per < 90 ? "!!!!!!" : "!!!!!!!!";

			if ( skill == null ) {
				if ( killer == victim ) {
					killer.Act( null, null, ActFlags.ToRoom, "$n {0} $m{1}", vp, punct );
					killer.Act( null, null, ActFlags.ToChar, "You {0} yourself{1}", vs, punct );
				} else {
					killer.Act( null, victim, ActFlags.ToChar, "You {0} $N{1}", vs, punct );
					killer.Act( null, victim, ActFlags.ToVictim, "$n {0} you{1}", vp, punct );
					killer.Act( null, victim, ActFlags.ToRoom, "$n {0} $N{1}", vp, punct );
				}
			} else {
				if ( killer == victim ) {
					killer.Act( null, null, ActFlags.ToRoom, "$n's {0} {1} $m{2}", skill.DamageNoun, vp, punct );
					killer.Act( null, null, ActFlags.ToChar, "Your {0} {1} yourself{2}", skill.DamageNoun, vp, punct );
				} else {
					killer.Act( null, victim, ActFlags.ToChar, "Your {0} {1} $N{2}", skill.DamageNoun, vp, punct );
					killer.Act( null, victim, ActFlags.ToVictim, "$n's {0} {1} you{2}", skill.DamageNoun, vp, punct );
					killer.Act( null, victim, ActFlags.ToRoom, "$n's {0} {1} $N{2}", skill.DamageNoun, vp, punct );
				}
			}

		}

		/// <summary>
		/// Rolls a specified amount of die.
		/// </summary>
		/// <param name="rolls">Amount of die.</param>
		/// <param name="dieSize">Size of the die.</param>
		/// <returns>Amount rolled.</returns>
		public static int Dice( int rolls, int dieSize ) {
			// Die size 0 always gives 0, and size 1 gives the number of rolls without rolling.
			switch ( dieSize ) {
				case 0:
					return 0;
				case 1:
					return rolls;
			}

			int count = 0;
			int total = 0;

			while ( count < rolls ) {
				total += Randomizer.Next( 1, dieSize );
				count++;
			}

			return total;
		}

		/// <summary>
		/// Attempt a multiple hit.
		/// </summary>
		/// <param name="killer">Attacker.</param>
		/// <param name="victim">Victim.</param>
		public static void MultiHit( Character killer, Character victim ) {
			OneHit( killer, victim );
		}

		/// <summary>
		/// Attempt a single hit.
		/// </summary>
		/// <param name="killer">Attacker.</param>
		/// <param name="victim">Victim.</param>
		public static void OneHit( Character killer, Character victim ) {
			// The d20 roll is scaled by the class's BaseAttackMod as a percentage, e.g. 15 × 80 /
			// 100 = 12, before it is compared with 10 + armor + AC affects.
			var diceroll = 0;
			var victimAc = 10 + victim.Armor;

			foreach ( var affect in victim.Affects ) {
				if ( affect.What == Affects.Enums.AffectType.AC ) {
					victimAc += affect.Modifier;
				}
			}

			diceroll = Randomizer.Next( 20 );

			if ( killer is Player ) {
				// A player with no Class set throws here.
				diceroll = diceroll * ( killer as Player ).Class.BaseAttackMod;
				diceroll /= 100;
			}

			if ( diceroll < victimAc ) {
				// A miss.
				killer.Act( null, victim, ActFlags.ToChar, "You miss $N." );
				killer.Act( null, victim, ActFlags.ToVictim, "$n misses you." );
				killer.Act( null, victim, ActFlags.ToRoom, "$n misses $N." );
			} else {
				// Damage check.

				//Lets calculate base damage. This is simpler.
				var damage = Randomizer.Next( killer.Level / 3, killer.Level );
				Combat.Damage( null, killer, victim, damage );
			}
		}

		/// <summary>
		/// Update our combat.
		/// </summary>
		public static void Update() {
			if ( fighting.Count == 0 ) {
				return;
			}

			foreach ( Character ch in fighting ) {
				if ( ch is Player ) {
					ch.WriteLine();
				}
			}

			// idx advances only after an attack. A removed character or a flee keeps the same
			// index, so the next entry is not skipped.
			for ( int idx = 0; idx < fighting.Count; ) {
				Character ch = fighting[idx];

				if ( ch.Fighting == null ) {
					// Nothing to do.
					fighting.RemoveAt( idx );
					continue;
				} else if ( ch.Room != ch.Fighting.Room ) {
					// Out of range.
					ch.Fighting = null;
					continue;
				}

				// Flee from battle?
				if ( !( ch is Player ) && ch.Flags.Has( ActFlags.Wimpy ) && ch.Hit < ch.MaxHit / 5 ) {

					var door = (Direction)Randomizer.Next( 0, Enum.GetValues( typeof( Direction ) ).Length );

					if ( ch.Room.Exits[door] != null ) {
						ch.Act( null, null, ActFlags.ToRoom, "$n flees to the {0}!", door );

						ch.Room = ch.Room.Exits[door].ToRoom;

						ch.Act( null, null, ActFlags.ToRoom, "$n arrives from the {0}, looking frazzled.", Continents.Areas.Rooms.Exits.Exit.Reverse( door ) );
						fighting.RemoveAt( idx );
						continue;
					} else {
						// Try to flee, but failed.
						ch.Act( null, null, ActFlags.ToRoom, "$n tries to flee but fails!" );
					}
				}

				MultiHit( ch, ch.Fighting );

				++idx;
			}
		}

		/// <summary>
		/// Calculates exp.
		/// </summary>
		/// <param name="killer">Our killer.</param>
		/// <param name="victim">Our victim.</param>
		/// <returns>The amount of exp.</returns>
		static int CalcExp( BaseCharacter killer, BaseCharacter victim ) {
			// Level difference sets base exp. Below -9 it is 0, and above +4 it is 160 + 20 per
			// level, e.g. +6 gives 200. The result is randomized between 75% and 125%, e.g. 83
			// becomes 62 to 103.
			var adjust = victim.Level - killer.Level;

			var exp = 0;

			switch ( adjust ) {
				case -9:
					exp = 1;
					break;
				case -8:
					exp = 2;
					break;
				case -7:
					exp = 5;
					break;
				case -6:
					exp = 9;
					break;
				case -5:
					exp = 11;
					break;
				case -4:
					exp = 22;
					break;
				case -3:
					exp = 33;
					break;
				case -2:
					exp = 50;
					break;
				case -1:
					exp = 66;
					break;
				case 0:
					exp = 83;
					break;
				case 1:
					exp = 99;
					break;
				case 2:
					exp = 121;
					break;
				case 3:
					exp = 143;
					break;
				case 4:
					exp = 165;
					break;
				default:
					exp = 0;
					break;
			}

			if ( adjust > 4 ) {
				exp = 160 + 20 * ( adjust - 4 );
			}

			return Randomizer.Next( exp * 3 / 4, exp * 5 / 4 );
		}

		/// <summary>
		/// Remove a character from combat.
		/// </summary>
		/// <param name="ch">To be removed.</param>
		/// <returns>If removal was successful.</returns>
		public static bool Remove( Character ch ) {
			return fighting.Remove( ch );
		}


		/// <summary>
		/// Add a character to the combat list.
		/// </summary>
		/// <param name="ch">To be added.</param>
		public static void Add( Character ch ) {
			fighting.Add( ch );
		}
	}
}
