namespace Arthea.Commands.Communication
{
    using Boards;
    using Boards.Enums;
    using Connections.Enums;

    using Connections.Players;

    /// <summary>
    /// Handles note reading and writing on the boards.
    /// </summary>
    public class NoteCommand : Command
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public NoteCommand()
            : base("note", "Handles note reading and writing on the boards.")
        {
        }

        /// <summary>
        /// Process the command.
        /// </summary>
        /// <param name="player">The player object.</param>
        /// <param name="argument">The arguments passed to the command.</param>
        public override void Process(Player player, String argument)
        {
            // if the player doesnt have a board, they cant write.
            if (player.Board == null)
            {
                player.WriteLine("You have to choose a board first.");
                return;
            }

            // handle each note command.
            switch (new String(argument).FirstArg())
            {
                // This only moves the connection into the NoteTo state. No note is written here.
                case "write":

                    // A board whose write permission has the Admin flag accepts notes only from
                    // admins.
                    if (Flag.Has(player.Board.WritePermission, BoardPermissions.Admin) && !player.IsAdmin())
                    {
                        player.WriteLine("You have to be an administrator to write notes on the {0} board.", player.Board);
                        return;
                    }

                    player.Connection.State = ConnectionState.NoteTo;

                    break;

                case "list":
                    player.Board.ShowNoteListTo(player);
                    break;

                case "read":
                // A bare "note" falls through to read. The switch looked at a copy, so argument
                // still begins with the subcommand until FirstArg below removes it.
                case "":

                    // skip the read argument.
                    argument.FirstArg();

                    // if the player can't read and they are not admin... return
                    // an invalid perms message.
                    if (Flag.Has(player.Board.ReadPermission, BoardPermissions.Admin) && !player.IsAdmin())
                    {
                        player.WriteLine("You must have administrator privledges to read notes on the {0} board.", player.Board);
                        return;
                    }

                    Note readNote;

                    // With no number given, the next unread note is shown.
                    if (!argument)
                    {
                        readNote = player.Board.GetNextUnreadNote(player);

                        if (readNote == null)
                        {
                            player.WriteLine("You have no unread notes on the {0} board.", player.Board);
                            return;
                        }
                    }
                    else
                    {
                        int noteNumber;

                        // Text that is not a whole number is rejected before any lookup.
                        if (!int.TryParse(argument, out noteNumber))
                        {
                            player.WriteLine("Invalid note number.");
                            return;
                        }

                        // The parsed number is used directly as the index into Notes.
                        readNote = player.Board.Notes[noteNumber];

                        // A note the player may not read gives the same reply as one that is
                        // missing.
                        if (readNote == null || !player.Board.CanRead(player, readNote))
                        {
                            player.WriteLine("No such note.");
                            return;
                        }
                    }

                    // display note to the player and move their last note
                    // for the board forward, never back.
                    player.WriteLine("To     : " + readNote.To);
                    player.WriteLine("From   : " + readNote.From);
                    player.WriteLine("Date   : " + readNote.When);
                    player.WriteLine("Subject: " + readNote.Subject);
                    player.DrawLine();
                    player.WriteLine(readNote.Text);

                    // Reading an older note by number leaves the marker where it was.
                    if (readNote.When > player.LastNote[player.Board])
                        player.LastNote[player.Board] = readNote.When;

                    break;
                default:
                    // The arguments after player are pairs: a subcommand followed by its
                    // description.
                    Syntax(player, "", "Reads the next unread note.", "write", "Writes a note.", "list", "lists available notes.");
                    break;
            }
        }
    }
}
