/*
 * Keeps the scripts attached to one scriptable object and runs each one whose trigger text occurs
 * in a message. Adding a script through this class also attaches its code. The instance
 * HandleTrigger serves room, item and creature index lists, and the static dispatcher below feeds
 * it. CustomEdit is the editor hook that creates new script code, attaches existing code by id, or
 * removes a script by the 1-based number that ToString prints.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Arthea.Scripts
{
	public class ScriptList : List<Script>, Creation.Interfaces.ICustomEdit
	{
		/// <summary>
		/// Hides List.Add rather than overriding it, so only calls made through a ScriptList
		/// reference attach the code; a script with a null Code is stored but not attached.
		/// </summary>
		public void Add(Script script)
		{
			base.Add(script);
			if (script.Code != null)
				script.Code.Attach();
		}

		public void HandleTrigger(Enums.TriggerType trig, Interfaces.IScriptable from, string phrase, Continents.Areas.Characters.BaseCharacter ch, object arg1, object arg2)
		{
			foreach (Script s in this)
			{
				// Every matching script runs, in list order; the match is a case-sensitive
				// substring test, so trigger "bow" fires on "He bows." but not on "Bow."
				if (s.Type == trig && s.Trigger != null && phrase.Contains(s.Trigger))
					s.Interpret(from, ch, arg1, arg2);
			}
		}

		/// <summary>
		/// Runs the act triggers of a message shown to a character (Util.Act.Show): a creature runs
		/// its index's scripts; the copy shown to the actor runs the room's scripts and those of the
		/// items lying there, so each message runs them once.
		/// </summary>
		public static void HandleTrigger(Continents.Areas.Characters.Character actor, object arg1, object arg2, Continents.Areas.Characters.Character to, string phrase)
		{
			Continents.Areas.Characters.NonPlayer npc = to as Continents.Areas.Characters.NonPlayer;
			if (npc != null)
				npc.Index.Scripts.HandleTrigger(Enums.TriggerType.Act, npc, phrase, actor, arg1, arg2);
			if (to != actor || to.Room == null)
				return;
			to.Room.Scripts.HandleTrigger(Enums.TriggerType.Act, to.Room, phrase, actor, arg1, arg2);
			// Loops over a copy, so a script that adds or removes room items does not disturb this
			// loop.
			foreach (Continents.Areas.Items.Item item in to.Room.Items.ToArray())
				item.Index.Scripts.HandleTrigger(Enums.TriggerType.Act, item, phrase, actor, arg1, arg2);
		}

		public override string ToString()
		{
			if (Count == 0)
				return "none";

			StringBuilder sb = new StringBuilder();
			sb.AppendLine();
			sb.AppendLine("     Type     Id   Trigger");
			sb.AppendLine("----------------------------------");
			for (int i = 0; i < Count; i++)
			{
				// Rows read like "  1) Act      12   hello": the number is right-aligned in three
				// columns, the type padded to eight and the id to four.
				sb.AppendFormat("{0,3}) ", i + 1);
				sb.AppendFormat("{0,-8} {1,-4} {2}", this[i].Type, this[i].Code.Id, this[i].Trigger);
				sb.AppendLine();
			}
			return sb.ToString();
		}

		#region ICustomEdit Members

		/// <summary>
		/// Dispatches on the first word, matched case-sensitively; anything other than the four
		/// keywords prints the syntax.
		/// </summary>
		public void CustomEdit(Connections.Players.Player player, Creation.OlcField editor, String argument)
		{
			String first = argument.FirstArg();
			switch (first)
			{
				case "create":
					Interfaces.IScriptable owner;
					if (editor.BaseObj is Interfaces.IScriptable)
						owner = editor.BaseObj as Interfaces.IScriptable;
					else
					{
						player.WriteLine("You cannot create scripts for a {0}.", editor.Value.GetType().Name.ToLower());
						return;
					}

					ScriptCode code = new ScriptCode();
					code.Id = ScriptCode.GetNextId();

					Scripts.Script s = owner.CreateScript(code, argument);

					this.Add(s);

					player.Connection.Edit(s);

					break;
				case "delete":
					player.WriteLine("Function not implemented yet.");
					break;
				case "add":
					if (editor.BaseObj is Interfaces.IScriptable)
						owner = editor.BaseObj as Interfaces.IScriptable;
					else
					{
						player.WriteLine("You cannot create scripts for a {0}.", editor.Value.GetType().Name.ToLower());
						return;
					}

					first = argument.FirstArg();
					uint id;
					if (!uint.TryParse(first, out id))
					{
						player.WriteLine("Invalid script code id.");
						return;
					}

					code = Globals.Lists.Scripts[id];

					if (code == null)
					{
						player.WriteLine("No such script code");
						return;
					}

					s = owner.CreateScript(code, argument);

					this.Add(s);

					player.WriteLine("Script code added.");

					break;
				case "remove":
					int i;
					if (!int.TryParse(argument, out i))
					{
						player.WriteLine("Delete which script? (provide a number)");
						return;
					}

					// Accepts the 1-based numbers from ToString, so 1 removes the first script and
					// 0 is rejected.
					if (i < 1 || i > Count)
					{
						player.WriteLine("No such script.");
						return;
					}

					this.RemoveAt(i - 1);

					player.WriteLine("Script removed.");

					break;
				default:
					player.WriteLine("Syntax: {0} create|delete|add|remove", editor.Name);
					break;
			}
		}

		#endregion
	}
}
