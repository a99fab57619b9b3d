/*
 * Speaks a message to the room: the speaker sees a "You say" line, and others see the speaker's
 * name and the text, both in say colors.
 */
using System;
using Arthea.Connections.Colors;
using Arthea.Connections.Players;

namespace Arthea.Commands.Communication
{
	public class SayCommand : Command
	{
		public SayCommand() : base("say", "speaks a message to the room")
		{
			Alias = "'";
		}

		public override void Process(Player player, String argument)
		{
			// Null or empty text is not broadcast; the player is asked what to say instead.
			if(!String.IsNullOrEmpty(argument))
			{
				player.Act(null, null, Continents.Areas.Characters.ActFlags.ToChar, CustomColor.Say + "You say '" + CustomColor.SayText + "{0}" + CustomColor.Say + "'~x", argument);
				player.Act(null, null, Continents.Areas.Characters.ActFlags.ToRoom, CustomColor.Say + "{0} says '" + CustomColor.SayText + "{1}" + CustomColor.Say + "'~x", player.Name, argument);
			}
			else
			{
				player.WriteLine("Say what?");
			}
		}
	}
}
