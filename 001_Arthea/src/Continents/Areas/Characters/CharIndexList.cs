using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Arthea.Util;

namespace Arthea.Continents.Areas.Characters
{
    /// <summary>
    /// Creature templates keyed by their own Id.
    /// </summary>
    public class CharIndexList : Dictionary<UInt32, CharIndex>, IXmlSerializable
    {
        /// <summary>
        /// Null when no template has the id.
        /// </summary>
        public new CharIndex this[UInt32 id]
        {
            get
            {
                CharIndex ch;
                TryGetValue(id, out ch);
                return ch;
            }
        }

        public void Add(CharIndex ch)
        {
            base.Add(ch.Id, ch);
        }

        /// <summary>
        /// Removes the template only if it is the one held under its id, so a copy with the same
        /// id (as a finalizer may release) leaves the list alone.
        /// </summary>
        public bool Remove(CharIndex ch)
        {
            return this[ch.Id] == ch && Remove(ch.Id);
        }

        #region IXmlSerializable Members

        public void WriteXml(XmlWriter writer)
        {
            foreach (CharIndex ch in Values)
            {
                Persistance.Save(writer, ch);
            }
        }

        public void ReadXml(XmlReader reader)
        {
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }

            reader.ReadStartElement();
            while (reader.IsStartElement())
            {
                Add(Persistance.Load<CharIndex>(reader));
            }
            reader.ReadEndElement();
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        #endregion
    }
}
