/*
 * Admin command that prints the id and name of each room, or the id and short description of each
 * item, in the area of the player's current room.
 */
using System;
using Arthea.Connections.Players;
using Arthea.Globals;

namespace Arthea.Commands.Admin
{
    public class ListCommand : Command
    {
        public ListCommand()
            : base("list", "Lists objects in this area.", Levels.Admin)
        {
            /* empty */
        }


        #region Overwrites
        public override void Process( Player player, String argument )
        {
            String arg = argument.FirstArg();

            if (arg.IsEmpty)
            {
                Syntax(player, "rooms", "lists rooms in this area", "items", "lists items in this area");
                return;
            }

            // Matching is by prefix and rooms are tested first, so "r" lists rooms and "i" lists
            // items.
            if (arg.IsPrefixOf("rooms"))
            {
                foreach (var r in player.Room.Area.Rooms.Values)
                    player.WriteLine( "[{0}] {1}", r.Id, r.Name );
            }
            else if (arg.IsPrefixOf( "items" ))
            {
                foreach (var p in player.Room.Area.Items.Values)
                    player.WriteLine("[{0}] {1}", p.Id, p.ShortDescr);
            }
            else
            {
                // Unknown words re-enter Process with an empty argument, which reaches the syntax
                // branch and ends there.
                Process(player, string.Empty);
            }
        }
        #endregion
    }
}
