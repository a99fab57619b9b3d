/*
 * Runs script commands on behalf of an item. InterpretCommand maps a command word to a public
 * method taking the item and the argument, and every command acts on the room the item lies in.
 * CLoad and ILoad parse the argument as an index id, build a character or item from it, attach it
 * and place it in that room. The echo commands write to the room or to a named character there. An
 * item outside a room makes each command do nothing.
 */
using System;

namespace Arthea.Scripts
{
	using Arthea.Continents.Areas.Characters;
	using Arthea.Continents.Areas.Items;
	using Arthea.Globals;
	using Arthea.Scripts.Interfaces;

	/// <summary>
	/// A script on an item, with the room script's commands acting in the room the item lies in.
	/// </summary>
	public class ItemScript : Script
	{
		public ItemScript(ScriptCode code, string trigger)
			:base(code, trigger)
		{ }

		public ItemScript()
		{ }

		public void CLoad(Item from, String argument)
		{
			uint id;
			CharIndex index;

			// The index lookup runs only after the id parses; for example, "abc" fails TryParse
			// and is logged without a lookup.
			if (from.Room == null || !uint.TryParse(argument, out id) || ((index = Lists.CharIndexes[id]) == null))
			{
				Log.Bug("ItemScript.CLoad: Invalid argument (script {0})", Code.Id);

				return;
			}

			Character target = new NonPlayer(index);
			target.Attach();

			target.Room = from.Room;
		}
		public void Echo(Item from, String argument)
		{
			if (from.Room != null)
				from.Room.WriteLine(argument);
		}
		public void EchoAround(Item from, String argument)
		{
			if (from.Room == null)
				return;
			// The first word of the argument names the target, but the whole argument, name
			// included, is passed to Act.
			Character target = from.Room.Characters.FindName(argument.FirstArg());
			if (target == null)
				return;

			target.Act(null, null, ActFlags.ToRoom, argument);
		}
		public void EchoAt(Item from, String argument)
		{
			if (from.Room == null)
				return;
			Character target = from.Room.Characters.FindName(argument.FirstArg());
			if (target == null)
				return;

			target.Act(null, null, ActFlags.ToCharacter, argument);
		}
		public void ILoad(Item from, String argument)
		{
			uint id;
			ItemIndex index;

			if (from.Room == null || !uint.TryParse(argument, out id) || ((index = Lists.ItemIndexes[id]) == null))
			{
				Log.Bug("ItemScript.ILoad: Invalid argument (script {0})", Code.Id);

				return;
			}

			Item item = new Item(index);
			item.Attach();

			item.Room = from.Room;
		}
		protected override bool InterpretCommand(IScriptable from, String cmd, String argument)
		{
			// Command words bind to public instance methods taking (Item, String), matched by name
			// ignoring case; no match returns false.
			var methodInfo = GetType().GetMethod(cmd, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.IgnoreCase, null, new[] {typeof(Item), typeof(String)}, null);
			if (methodInfo == null)
				return false;

			methodInfo.Invoke(this, new Object[] {from, argument});

			return true;
		}
	}
}
