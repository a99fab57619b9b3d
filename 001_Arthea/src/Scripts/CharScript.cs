/*
 * Runs script commands for a character: InterpretCommand binds each command word by reflection to
 * a public method below, and that method works from the calling character's position, either
 * loading a new character or item there or echoing text through Act.
 */
using System;

namespace Arthea.Scripts
{
	using Arthea.Continents.Areas.Characters;
	using Arthea.Continents.Areas.Items;
	using Arthea.Continents.Areas.Items.Enums;
	using Arthea.Continents.Areas.Rooms;
	using Arthea.Globals;
	using Arthea.Scripts.Interfaces;
	
	public class CharScript : Script
	{
		public CharScript(ScriptCode code, string trigger)
			:base(code, trigger)
		{ }
		public CharScript()
		{ }

		/// <summary>
		/// Logs a bug and loads nothing when the argument is not an unsigned number or names no
		/// character index; otherwise the new non-player is attached and put in the caller's room.
		/// </summary>
		public void CLoad(Character from, String argument)
		{
			uint id;
			CharIndex index;

			if (!uint.TryParse(argument, out id) || ((index = Lists.CharIndexes[id]) == null))
			{
				Log.Bug("CharScript.CLoad: Invalid argument (script {0})", Code.Id);

				return;
			}

			Character target = new NonPlayer(index);
			target.Attach();

			target.Room = from.Room;
		}
		public void Echo(Character from, String argument)
		{
			if (string.IsNullOrEmpty(argument))
				return;

			from.Act(null, null, ActFlags.ToAll, argument);
		}
		public void EchoAround(Character from, String argument)
		{
			// If the first word names nobody in the caller's room, the echo does nothing.
			Character target = from.Room.Characters.FindName(argument.FirstArg());
			if (target == null)
				return;

			from.Act(null, target, ActFlags.ToNotVictim, argument);
		}
		public void EchoAt(Character from, String argument)
		{
			Character target = from.Room.Characters.FindName(argument.FirstArg());
			if (target == null)
				return;

			from.Act(null, target, ActFlags.ToVictim, argument);
		}
		public void ILoad(Character from, String argument)
		{
			uint id;
			ItemIndex index;

			if (!uint.TryParse(argument, out id) || ((index = Lists.ItemIndexes[id]) == null))
			{
				Log.Bug("CharScript.ILoad: Invalid argument (script {0})", Code.Id);

				return;
			}

			Item item = new Item(index);
			item.Attach();

			// An item with no default wear location goes on the room floor; any other item goes
			// into the caller's inventory, with both Carrying and CarriedBy set so the two links
			// agree.
			if (item.DefaultWearLocation == WearLocation.None)
				item.Room = from.Room;
			else
			{
				from.Carrying.Add(item);
				item.CarriedBy = from;
			}
		}
		protected override bool InterpretCommand(IScriptable from, String cmd, String argument)
		{
			// Command words bind to public instance methods taking (Character, String), matched by
			// name ignoring case.
			var methodInfo = GetType().GetMethod(cmd, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.IgnoreCase, null, new[] {typeof(Character), typeof(String)}, null);
			// With IgnoreCase, a word such as "cload" binds to CLoad; a word with no matching
			// (Character, String) method returns false.
			if (methodInfo == null)
				return false;

			methodInfo.Invoke(this, new Object[] {from, argument});

			return true;
		}
	}
}
