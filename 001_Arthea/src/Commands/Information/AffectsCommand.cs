/*
 * Answers the affects command: a character with no affects gets one line saying so, otherwise a
 * header line and then the affect list as Player.WriteLine renders it.
 */
using System;

using Arthea.Connections.Players;

namespace Arthea.Commands.Information
{
    public class AffectsCommand : Command
    {
        public AffectsCommand()
            : base("affects", "Displays what is affecting your character.")
        {
            
        }

        public override void Process(Player player, String argument)
        {
            if (player.Affects.Count == 0)
            {
                player.WriteLine("You are not affected by anything.");
            }
            else
            {
                player.WriteLine("You are affected by the following:");
                player.WriteLine(player.Affects);
            }
        }
    }
}
