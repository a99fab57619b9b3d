/*
 * Dictionary of rooms keyed by each room's own Id, serialized as a sequence of Room elements. Each
 * room is written with XmlSerializer through Persistance and read back one child element at a time
 * until the end tag.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Arthea.Util;

namespace Arthea.Continents.Areas.Rooms
{
    public class RoomList : Dictionary<UInt32, Room>, IXmlSerializable
    {
        #region IAdd Members

        public void Add( uint id, Room room )
        {
            // The key comes from room.Id, and Dictionary.Add throws if a room with that id is
            // already present.
            base.Add(room.Id, room);
        }

        public void Add( Room room )
        {
            base.Add(room.Id, room);
        }

        public bool Remove( Room room )
        {
            return Remove(room.Id);
        }

        #endregion

        #region IXmlSerializable Members

        public void WriteXml( XmlWriter writer )
        {
            // An empty list writes no children, which ReadXml then meets as an empty element.
            if (Count == 0)
                return;

            foreach (Room room in Values)
                Persistance.Save(writer, room);
        }

        public void ReadXml( XmlReader reader )
        {
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }

            reader.ReadStartElement();
            while (reader.IsStartElement())
                Add(Persistance.Load<Room>(reader));
            reader.ReadEndElement();
        }

        public XmlSchema GetSchema( )
        {
            return null;
        }

        #endregion
    }
}
