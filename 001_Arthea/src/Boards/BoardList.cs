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
        /// The "General" board, where new players start; it is made when no file holds it.
        /// </summary>
        public static Board DefaultBoard()
        {
            Board board = FindName("General");
            if (board == null)
                boards.Add(board = new Board("General"));

            return board;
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
