/*
 * Admin command that, given no argument, lists the resets of the player's current area one per
 * line through the pager.
 */
using System;
using System.Text;
using Arthea.Connections.Players;
using Arthea.Globals;

namespace Arthea.Commands.Admin
{
    public class ResetsCommand : Command
    {
        public ResetsCommand()
            : base("resets", "displays or edits resets for an area", Levels.Admin)
        {
            /* empty */
        }


        #region Overwrites
        public override void Process( Player player, String argument )
        {
            if (argument.IsEmpty)
            {
                var sb = new StringBuilder();
                foreach (var reset in player.Room.Area.Resets)
                    sb.AppendLine( reset.ToString() );

                // The whole listing is built first and handed to SendPage in one call.
                player.SendPage( sb );
                return;
            }

            player.WriteLine("Not implemented yet.");
        }
        #endregion
    }
}
