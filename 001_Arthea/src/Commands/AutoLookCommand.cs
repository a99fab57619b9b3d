/*
 * Toggles a player's auto-look flag; Look then either reruns the room look or only shows the
 * prompt, depending on that flag.
 */
using System;
using Arthea.Connections.Players;
using Arthea.Flags;

namespace Arthea.Commands
{
	public class AutoLookCommand : Command
	{
		public AutoLookCommand() : base("autolook", "Automatically look when you hit enter.") { }

		public static void Look(Player player)
		{
			if(player.Flags.Has(FlagsConstants.AutoLook))
			{
				LookCommand.Instance.Process(player, "");
			}
			else
			{
				player.DisplayPrompt();
			}
		}

		public override void Process(Player player, String argument)
		{
			player.Flags.Toggle(FlagsConstants.AutoLook);
			// Checked after the toggle, so the message reports the new state.
			player.WriteLine("Autolook {0}abled.", (player.Flags.Has(FlagsConstants.AutoLook) ? "en" : "dis"));
		}
	}
}
