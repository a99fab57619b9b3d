/*
 * Admin command (Levels.Admin, so each admin must also be granted it) that picks an object by its
 * first word and hands it to the connection's online editor, or creates an area or a creature.
 * Every path that chooses nothing falls through to the syntax list, and creating returns without
 * starting the editor.
 */
using System;
using Arthea.Connections.Players;
using Arthea.Continents.Areas;
using Arthea.Continents.Areas.Characters;
using Arthea.Globals;

namespace Arthea.Commands.Admin
{
    /// <summary>
    /// Starts the online editor on an area, a room, a creature or a player, or creates an area or
    /// a creature and edits it.
    /// </summary>
    public class EditCommand : Command
    {
        public EditCommand()
            : base("edit", "edits areas, rooms, creatures and players", Levels.Admin)
        {
            /* empty */
        }


        #region Overwrites
        public override void Process( Player player, String argument )
        {
            String arg = argument.FirstArg();
            object edited = null;

            if (arg.IsPrefixOf("area"))
            {
                // A bare "area" edits the player's current area; "area create" needs a name after
                // it, and any other word leaves nothing chosen, so the syntax shows.
                if (argument.IsEmpty)
                    edited = player.Room.Area;
                else if (argument.FirstArg() == "create" && !argument.IsEmpty)
                {
                    Area.Create(player, argument);
                    return;
                }
            }
            else if (arg.IsPrefixOf("room"))
            {
                edited = player.Room;
            }
            else if (arg.IsPrefixOf("char"))
            {
                String word = argument.FirstArg();
                uint id;
                if (word == "create" && !argument.IsEmpty)
                {
                    CharIndex.Create(player, argument);
                    return;
                }
                // A word that is not a whole number (e.g. "abc" or "-3") skips this and leaves
                // edited null, so the syntax shows; a valid id with no creature stops here with
                // its own message.
                if (uint.TryParse(word, out id) && (edited = Lists.CharIndexes[id]) == null)
                {
                    player.WriteLine("No creature has that id.");
                    return;
                }
            }
            else if (arg.IsPrefixOf("player"))
            {
                if ((edited = Lists.Players.FindName(argument)) == null)
                {
                    player.WriteLine("No such player is online.");
                    return;
                }
            }

            if (edited == null)
            {
                Syntax(player, "area", "edits this area", "area create <name>", "creates an area",
                    "room", "edits this room", "char <id>", "edits a creature",
                    "char create <name>", "creates a creature", "player <name>", "edits an online player");
                return;
            }

            // From here the connection passes the player's lines to the editor until "done".
            player.Connection.Edit(edited);
        }
        #endregion
    }
}
