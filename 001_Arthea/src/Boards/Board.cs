using System;
using Arthea.Boards.Enums;
using Arthea.Connections.Players;
using Arthea.Globals;
using Arthea.Util;

namespace Arthea.Boards
{
    /// <summary>
    /// A board and its notes, saved together in one file under lib/notes/.
    /// </summary>
    public class Board
    {
        private NoteList notes = new NoteList();

        /// <summary>
        /// For deserialization.
        /// </summary>
        public Board()
        {
        }

        public Board(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public BoardPermissions ReadPermission { get; set; }

        public BoardPermissions WritePermission { get; set; }

        public NoteList Notes
        {
            get { return notes; }
            set { notes = value; }
        }

        /// <summary>
        /// An admin board's notes are for admins; on a personal board only the sender and the
        /// players named in To see a note.
        /// </summary>
        public bool CanRead(Player player, Note note)
        {
            if (Flag.Has(ReadPermission, BoardPermissions.Admin) && !player.IsAdmin())
                return false;

            if (!Flag.Has(ReadPermission, BoardPermissions.Personal) || note.From == player.Name)
                return true;

            return Array.Exists(new String(note.To ?? "").GetArgs(),
                                name => string.Equals(name, player.Name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Notes the player may read, has not seen and did not write.
        /// </summary>
        private bool IsUnread(Player player, Note note)
        {
            return note.When > player.LastNote[this] && note.From != player.Name && CanRead(player, note);
        }

        public int CountUnreadNotes(Player player)
        {
            return notes.FindAll(note => IsUnread(player, note)).Count;
        }

        public Note GetNextUnreadNote(Player player)
        {
            return notes.Find(note => IsUnread(player, note));
        }

        /// <summary>
        /// Lists the notes by the numbers that "note read" takes, marking unread ones with N.
        /// </summary>
        public void ShowNoteListTo(Player player)
        {
            for (int i = 0; i < notes.Count; i++)
            {
                if (CanRead(player, notes[i]))
                    player.WriteLine("[{0,3}{1}] {2}: {3}", i, IsUnread(player, notes[i]) ? "N" : " ",
                                     notes[i].From, notes[i].Subject);
            }
        }

        /// <summary>
        /// Signs and dates a written note, adds it and saves the board.
        /// </summary>
        public void Post(Player player, Note note)
        {
            note.From = player.Name;
            note.When = DateTime.Now;
            notes.Add(note);
            Save();
        }

        public void Save()
        {
            Persistance.Save(Paths.NoteDir + Persistance.MakeFileName(Name), this);
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
