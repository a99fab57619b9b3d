using System.Collections.Generic;

namespace Arthea.Boards
{
    /// <summary>
    /// The notes of a board, oldest first; reading a number out of range gives null.
    /// </summary>
    public class NoteList : List<Note>
    {
        public new Note this[int index]
        {
            get { return index >= 0 && index < Count ? base[index] : null; }
            set { base[index] = value; }
        }
    }
}
