using System;
using System.Collections.Generic;
using System.Reflection;
using Arthea.Abilities;
using Arthea.Abilities.Skills;
using Arthea.Connections.Players;
using Arthea.Continents.Areas.Characters;
using Arthea.Continents.Areas.Rooms.Enums;
using Arthea.Globals;
using Arthea.Socials;

namespace Arthea.Commands
{
	/// <summary>
	/// Every command of the game, and the interpreter of a player's line.
	/// </summary>
	public static class CommandList
	{
		private static readonly List<Command> commands = new List<Command>();

		/// <summary>
		/// Registers the moves first (so "n" is north), then every other Command subclass, by
		/// its public () constructor or its static Instance.
		/// </summary>
		static CommandList()
		{
			foreach (Direction direction in Enum.GetValues(typeof(Direction)))
				commands.Add(new MoveCommand(direction.ToString().ToLower()));

			var others = new List<Command>();
			foreach (Type type in Assembly.GetExecutingAssembly().GetTypes())
			{
				if (type.IsAbstract || !type.IsSubclassOf(typeof(Command)) || type == typeof(MoveCommand))
					continue;
				ConstructorInfo ctor = type.GetConstructor(Type.EmptyTypes);
				PropertyInfo instance = type.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static);
				if (ctor != null)
					others.Add((Command)ctor.Invoke(null));
				else if (instance != null)
					others.Add((Command)instance.GetValue(null, null));
			}
			others.Sort((a, b) => string.CompareOrdinal(a.Name, b.Name));
			commands.AddRange(others);
		}

		/// <summary>
		/// The first command whose name or alias starts with name, whatever its level.
		/// </summary>
		public static Command FindName(String name)
		{
			return commands.Find(c => Matches(c, name));
		}

		/// <summary>
		/// The names of the level 101 commands.
		/// </summary>
		public static string[] FindAdmin()
		{
			return commands.FindAll(c => c.Level == Levels.Admin).ConvertAll(c => c.Name).ToArray();
		}

		/// <summary>
		/// The commands the player may use.
		/// </summary>
		public static Command[] ToArray(Player player)
		{
			return commands.FindAll(c => CanUse(player, c)).ToArray();
		}

		/// <summary>
		/// Runs a line typed while playing: an empty line looks (AutoLookCommand.Look); else the
		/// first word (or a leading sign such as ') names a command the player may use, a skill or
		/// a social; else "Huh?".
		/// </summary>
		public static void Interpret(Player player, String line)
		{
			String argument = line.ToString().Trim();
			if (argument.IsEmpty)
			{
				AutoLookCommand.Look(player);
				return;
			}

			String word;
			if (!char.IsLetterOrDigit(argument[0]))
			{
				word = argument.Substring(0, 1);
				argument = argument.ToString().Substring(1).TrimStart();
			}
			else
			{
				word = argument.FirstArg();
			}

			Command command = commands.Find(c => Matches(c, word) && CanUse(player, c));
			if (command != null)
			{
				command.Process(player, argument);
				return;
			}

			Skill skill = AbilityList.FindSkill(word);
			if (skill != null)
			{
				Skill.Execute(skill, player, argument);
				return;
			}

			Social social = SocialList.FindName(word);
			if (social != null)
			{
				Perform(player, social, argument);
				return;
			}

			player.WriteLine("Huh?");
		}

		/// <summary>
		/// Performs a social: without an argument, at the player or at someone in the room.
		/// </summary>
		private static void Perform(Player player, Social social, String argument)
		{
			String name = argument.FirstArg();
			if (name.IsEmpty)
			{
				player.Act(null, null, ActFlags.ToChar, social.CharNoArg);
				player.Act(null, null, ActFlags.ToRoom, social.OthersNoArg);
				return;
			}

			Character victim = player.Room.Characters.FindName(name);
			if (victim == null)
			{
				player.Act(null, null, ActFlags.ToChar, social.CharNotFound);
			}
			else if (victim == player)
			{
				player.Act(null, victim, ActFlags.ToChar, social.CharSelf);
				player.Act(null, victim, ActFlags.ToRoom, social.OthersSelf);
			}
			else
			{
				player.Act(null, victim, ActFlags.ToChar, social.CharFound);
				player.Act(null, victim, ActFlags.ToVictim, social.VictimFound);
				player.Act(null, victim, ActFlags.ToRoom, social.OthersFound);
			}
		}

		private static bool Matches(Command command, String word)
		{
			return word.IsPrefixOf(command.Name) || (command.Alias != null && word.IsPrefixOf(command.Alias));
		}

		/// <summary>
		/// A command is for players of its level and above; a level 101 command also has to be
		/// granted (AdminPowers).
		/// </summary>
		private static bool CanUse(Player player, Command command)
		{
			return command.Level <= player.Level &&
			       (command.Level < Levels.Admin || player.AdminPowers[command]);
		}
	}
}
