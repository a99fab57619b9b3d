/*
 * Maps each Board to a DateTime and reads and writes that map as a flat list of Board elements.
 * Each element carries the board name as an attribute and the time as text, and boards are matched
 * back to objects by name through BoardList when loading.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Arthea.Boards
{
    public class LastNote : Dictionary<Board, DateTime>, IXmlSerializable
    {
        public XmlSchema GetSchema( ) { return null; }
        
        #region Public Indexers
        /// <summary>
        /// Hides the dictionary indexer so that a board with no entry reads as DateTime.MinValue,
        /// earlier than any stored time, instead of throwing. Code that holds the object as a
        /// Dictionary still gets the base indexer, which throws.
        /// </summary>
        public new DateTime this[Board board]
        {
            get
            {
                try
                {
                    return base[board];
                }
                catch
                {
                    return DateTime.MinValue;
                }
            }
            set
            {
                base[board] = value;
            }
        }
        #endregion

        #region IXmlSerializable Members

        public void ReadXml( XmlReader reader )
        {
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }

            reader.ReadStartElement();
            while (reader.IsStartElement())
            {
                // A name that BoardList cannot match is logged, and its element content is read
                // and dropped, so the loop still moves on to the next element.
                Board b = BoardList.FindName(reader.GetAttribute("name"));
                if (b != null)
                    Add(b, reader.ReadElementContentAsDateTime());
                else
                {
                    Log.Warn("Unknown board {0}", reader.GetAttribute("name"));
                    reader.ReadElementContentAsString();
                }
            }
            reader.ReadEndElement();
        }

        public void WriteXml( XmlWriter writer )
        {
            if (Count == 0)
                return;

            foreach (KeyValuePair<Board, DateTime> kvp in this)
            {
                writer.WriteStartElement("Board");
                writer.WriteAttributeString("name", kvp.Key.Name);
                writer.WriteValue(kvp.Value);
                writer.WriteEndElement();
            }
        }

        #endregion
    }
}
