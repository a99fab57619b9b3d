/*
 * Runs script commands for a room, binding command words by reflection to public (Room, String)
 * methods that load characters or items into the room or send text to the people in it.
 */
using System;

namespace Arthea.Scripts
{
	using Arthea.Continents.Areas.Characters;
	using Arthea.Continents.Areas.Rooms;
	using Arthea.Continents.Areas.Items;
	using Arthea.Globals;
	using Arthea.Scripts.Interfaces;

	public class RoomScript : Script
	{
		public RoomScript(ScriptCode code, string trigger)
			:base(code, trigger)
		{ }

		public RoomScript()
		{ }

		public void CLoad(Room from, String argument)
		{
			uint id;
			CharIndex index;

			// A non-numeric argument or an id with no character index logs a bug naming the script
			// and loads nothing.
			if (!uint.TryParse(argument, out id) || ((index = Lists.CharIndexes[id]) == null))
			{
				Log.Bug("RoomScript.CLoad: Invalid argument (script {0})", Code.Id);

				return;
			}

			Character target = new NonPlayer(index);
			target.Attach();

			target.Room = from;
		}
		public void Echo(Room room, String argument)
		{
			// The argument goes to the room unchanged, and empty text is not checked for.
			room.WriteLine(argument);
		}
		public void EchoAround(Room from, String argument)
		{
			// The first word of the argument picks the target; the rest is shown to the others in
			// the room.
			Character target = from.Characters.FindName(argument.FirstArg());
			if (target == null)
				return;

			target.Act(null, null, ActFlags.ToRoom, argument);
		}
		public void EchoAt(Room from, String argument)
		{
			// Unlike EchoAround, the message goes only to the named character; a name not found in
			// the room sends nothing.
			Character target = from.Characters.FindName(argument.FirstArg());
			if (target == null)
				return;

			target.Act(null, null, ActFlags.ToCharacter, argument);
		}
		public void ILoad(Room room, String argument)
		{
			uint id;
			ItemIndex index;

			if (!uint.TryParse(argument, out id) || ((index = Lists.ItemIndexes[id]) == null))
			{
				Log.Bug("RoomScript.ILoad: Invalid argument (script {0})", Code.Id);

				return;
			}

			Item item = new Item(index);
			item.Attach();

			// Unlike the character version, every loaded item goes into the room whatever its wear
			// location.
			item.Room = room;
		}
		protected override bool InterpretCommand(IScriptable from, String cmd, String argument)
		{
			var methodInfo = GetType().GetMethod(cmd, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.IgnoreCase, null, new[] {typeof(Room), typeof(String)}, null);
			if (methodInfo == null)
				return false;

			methodInfo.Invoke(this, new Object[] {from, argument});

			return true;
		}
	}
}
