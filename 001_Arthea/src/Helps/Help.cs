using System;
using System.Collections.Generic;
using Arthea.Helps.Enums;

namespace Arthea.Helps
{
    /// <summary>
    /// A help entry; each keyword string may hold several words, as ROM help files give them.
    /// </summary>
    public class Help
    {
        private List<string> keywords = new List<string>();

        public HelpCategory Category { get; set; }

        public List<string> Keywords
        {
            get { return keywords; }
            set { keywords = value; }
        }

        public string Text { get; set; }

        /// <summary>
        /// True when the word is a prefix of one of the keyword words, ignoring case and quotes.
        /// </summary>
        public bool HasKeyword(String word)
        {
            return keywords.Exists(keyword => Array.Exists(keyword.Split(' '),
                                                           k => word.IsPrefixOf(k.Trim('\'', '"'))));
        }
    }
}
