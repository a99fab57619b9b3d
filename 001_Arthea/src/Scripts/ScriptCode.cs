using System;
using Arthea.Connections.Players;
using Arthea.Creation;
using Arthea.Creation.Interfaces;
using Arthea.Globals;

namespace Arthea.Scripts
{
	/// <summary>
	/// The text of a script, shared by the scripts that run it and kept in Lists.Scripts by id;
	/// editing it opens the text editor.
	/// </summary>
	public class ScriptCode : ICustomEdit
	{
		private uint id;
		private string text;

		public ScriptCode()
		{ }

		public uint Id
		{
			get { return id; }
			set { id = value; }
		}

		/// <summary>
		/// The lines of the script, one command or control word each.
		/// </summary>
		public string Text
		{
			get { return text; }
			set { text = value; }
		}

		/// <summary>
		/// Puts the code into Lists.Scripts, in place of any code with the same id.
		/// </summary>
		public void Attach()
		{
			Lists.Scripts[id] = this;
		}

		/// <summary>
		/// One above the highest id in use, 1 when there is none.
		/// </summary>
		public static uint GetNextId()
		{
			uint max = 0;
			foreach (uint used in Lists.Scripts.Keys)
			{
				if (used > max)
					max = used;
			}
			return max + 1;
		}

		public void CustomEdit(Player player, OlcField editor, String argument)
		{
			player.Connection.Compose(text, newText =>
			{
				text = newText;
				player.WriteLine("Script code {0} saved.", id);
			});
		}

		public override string ToString()
		{
			return id.ToString();
		}
	}
}
