using System;

namespace Arthea.Boards
{
    /// <summary>
    /// A note posted on a board; To names its readers on a personal board.
    /// </summary>
    public class Note
    {
        public string To { get; set; }

        public string From { get; set; }

        public string Subject { get; set; }

        public string Text { get; set; }

        public DateTime When { get; set; }
    }
}
