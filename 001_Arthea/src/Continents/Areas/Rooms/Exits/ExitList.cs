using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Arthea.Continents.Areas.Rooms.Enums;
using Arthea.Util;

namespace Arthea.Continents.Areas.Rooms.Exits
{
    /// <summary>
    /// A room's exits, at most one per direction.
    /// </summary>
    public class ExitList : Dictionary<Direction, Exit>, IXmlSerializable
    {
        /// <summary>
        /// Null when there is no exit that way.
        /// </summary>
        public new Exit this[ Direction dir ]
        {
            get
            {
                Exit exit;
                TryGetValue(dir, out exit);
                return exit;
            }
        }

        /// <summary>
        /// A second exit in the same direction replaces the first.
        /// </summary>
        public void Add( Exit exit )
        {
            base[exit.Direction] = exit;
        }

        /// <summary>
        /// The exit whose direction is named, ignoring case ("north"), or null.
        /// </summary>
        public Exit FindExit( string name )
        {
            foreach (Exit exit in Values)
                if (string.Equals(exit.Direction.ToString(), name, StringComparison.OrdinalIgnoreCase))
                    return exit;

            return null;
        }

        #region IXmlSerializable Members

        public void WriteXml( XmlWriter writer )
        {
            foreach (Exit exit in Values)
                Persistance.Save(writer, exit);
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
                Add(Persistance.Load<Exit>(reader));
            reader.ReadEndElement();
        }

        public XmlSchema GetSchema( )
        {
            return null;
        }

        #endregion
    }
}
