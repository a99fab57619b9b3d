using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Arthea.Connections.Players;
using Arthea.Continents.Areas.Rooms.Enums;
using Arthea.Creation;
using Arthea.Creation.Interfaces;
using Arthea.Globals;
using Arthea.Util;

namespace Arthea.Continents.Areas.Rooms.Exits
{
    /// <summary>
    /// A room's exits, at most one per direction.
    /// </summary>
    public class ExitList : Dictionary<Direction, Exit>, IXmlSerializable, ICustomEdit
    {
        /// <summary>
        /// Null when there is no exit that way, or when it leads to a room that is not loaded (an
        /// imported area's link to an area not imported).
        /// </summary>
        public new Exit this[ Direction dir ]
        {
            get
            {
                Exit exit;
                TryGetValue(dir, out exit);
                return exit != null && Lists.Rooms.ContainsKey(exit.ToRoom.Id) ? exit : null;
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
        /// The exit whose direction is named, ignoring case ("north"), or null as the indexer gives.
        /// </summary>
        public Exit FindExit( string name )
        {
            foreach (Exit exit in Values)
                if (string.Equals(exit.Direction.ToString(), name, StringComparison.OrdinalIgnoreCase))
                    return this[exit.Direction];

            return null;
        }

        /// <summary>
        /// One line per exit, as Exit.ToString gives it.
        /// </summary>
        public override string ToString( )
        {
            return string.Join(Environment.NewLine, new List<Exit>(Values).ConvertAll(e => e.ToString()).ToArray());
        }

        #region ICustomEdit Members

        /// <summary>
        /// OLC: "&lt;direction&gt; &lt;room id&gt;" makes the exit that way lead to the room.
        /// </summary>
        public void CustomEdit( Player player, OlcField editor, String argument )
        {
            String word = argument.FirstArg();
            uint id;
            string dir = word ? Array.Find(Enum.GetNames(typeof(Direction)), d => word.IsPrefixOf(d)) : null;
            if (dir == null || !uint.TryParse(argument, out id))
            {
                player.WriteLine("Syntax: {0} <direction> <room id>", editor.Name);
                return;
            }
            if (!Lists.Rooms.ContainsKey(id))
            {
                player.WriteLine("No room has that id.");
                return;
            }

            Add(new Exit(id, (Direction)Enum.Parse(typeof(Direction), dir)));
            player.WriteLine("Exit {0} now leads to room {1}.", dir.ToLower(), id);
        }

        #endregion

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
