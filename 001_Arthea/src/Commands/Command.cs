using System.Text;
using Arthea.Connections.Players;

namespace Arthea.Commands
{
	/// <summary>
	/// A command a player types; CommandList finds it by its name or alias.
	/// </summary>
	public abstract class Command
	{
		private readonly string name;
		private readonly string description;
		private readonly int level;
		private string alias;

		protected Command(string name, string description) : this(name, description, 0) { }

		protected Command(string name, string description, int level)
		{
			this.name = name;
			this.description = description;
			this.level = level;
		}

		public string Name
		{
			get { return name; }
		}

		public string Description
		{
			get { return description; }
		}

		/// <summary>
		/// The least level that may use the command; level 101 commands are also granted one by one.
		/// </summary>
		public int Level
		{
			get { return level; }
		}

		public string Alias
		{
			get { return alias; }
			set { alias = value; }
		}

		public abstract void Process(Player player, String argument);

		/// <summary>
		/// Shows how the command is used, one line for each argument and description pair.
		/// </summary>
		public void Syntax(Player player, params string[] argAndDescriptionPairs)
		{
			var sb = new StringBuilder();
			for (int i = 0; i + 1 < argAndDescriptionPairs.Length; i += 2)
			{
				sb.AppendFormat("{0,-8}{1} {2,-15} - {3}", i == 0 ? "Syntax:" : "", name,
				                argAndDescriptionPairs[i], argAndDescriptionPairs[i + 1]).AppendLine();
			}
			player.Write((object)sb.ToString());
		}

		public override string ToString()
		{
			return name;
		}
	}
}
