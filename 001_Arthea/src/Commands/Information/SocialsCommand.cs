/*
 * Answers the socials command by writing the text of SocialList.ToString to the player as one
 * line.
 */
using System;

using Arthea.Connections.Players;
using Arthea.Socials;

namespace Arthea.Commands.Information
{
    public class SocialsCommand : Command
    {
        public SocialsCommand()
            : base("socials", "Lists available socials.")
        {

        }

        public override void Process(Player player, String argument)
        {
            player.WriteLine(SocialList.ToString());
        }
    }
}
