/*
 * Holds item templates by Id. The indexer returns null for a missing id rather than throwing, and
 * the XML methods write and read each template as one child element through Persistance.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Arthea.Util;

namespace Arthea.Continents.Areas.Items
{
    /// <summary>
    /// Item templates keyed by their own Id.
    /// </summary>
    public class ItemIndexList : Dictionary<UInt32, ItemIndex>, IXmlSerializable
    {
        /// <summary>
        /// Null when no template has the id.
        /// </summary>
        public new ItemIndex this[UInt32 id]
        {
            get
            {
                ItemIndex item;
                TryGetValue(id, out item);
                return item;
            }
        }

        public void Add(ItemIndex item)
        {
            // Dictionary.Add throws on a second template with the same Id.
            base.Add(item.Id, item);
        }

        #region IXmlSerializable Members

        public void WriteXml(XmlWriter writer)
        {
            foreach (ItemIndex item in Values)
            {
                Persistance.Save(writer, item);
            }
        }

        public void ReadXml(XmlReader reader)
        {
            // A self-closed element has no end tag, so it is only stepped past.
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }

            reader.ReadStartElement();
            // Runs until the end tag; each Load must consume its whole element.
            while (reader.IsStartElement())
            {
                Add(Persistance.Load<ItemIndex>(reader));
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
