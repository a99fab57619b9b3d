using System;
using System.Collections.Generic;
using System.IO;
using Arthea.Globals;
using Arthea.Util;

namespace Arthea.Boards
{
    /// <summary>
    /// The boards of the game, each loaded from its file in lib/notes/ when the type is first used.
    /// </summary>
    public static class BoardList
    {
        private static readonly List<Board> boards = new List<Board>();

        static BoardList()
        {
            foreach (FileInfo file in Persistance.GetDirectoryXmlFiles(Paths.NoteDir))
            {
                try
                {
                    boards.Add(Persistance.Load<Board>(file.FullName));
                }
                catch (Exception ex)
                {
                    Log.Error("Loading board {0}: {1}", file.Name, ex.Message);
                }
            }
        }

        /// <summary>
        /// The board new players start on; a server without boards gets a "General" one.
        /// </summary>
        public static Board DefaultBoard()
        {
            if (boards.Count == 0)
                boards.Add(new Board("General"));

            return boards[0];
        }

        public static Board FindName(string name)
        {
            return boards.Find(board => string.Equals(board.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public static void Save()
        {
            boards.ForEach(board => board.Save());
        }
    }
}
