/*
 * Holds one short per Stat value in an array indexed by the enum's integer value, and adds an
 * editor, a random roll, summary text and versioned XML. The array size comes from the number of
 * Stat values, so the enum's values must run from 0 upward without gaps for the indexers, Roll,
 * ToString and WriteXml to line up. XML written now has a version attribute of 1.0 and keeps each
 * number in the element text, while data without a version is read from value attributes.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Arthea.Connections.Players.Enums;
using Arthea.Creation;
using Arthea.Creation.Interfaces;
using Arthea.Globals;
using Arthea.Util;

namespace Arthea.Connections.Players
{
    public class PlayerStats : IXmlSerializable, ICustomEdit
    {

        #region Constructors
        public PlayerStats( )
        {
            stats = new short[Enum.GetValues(typeof (Stat)).Length];
        }

        #endregion


        #region Public Properties
        public short[] Stats
        {
            get { return stats; }
            set { stats = value; }
        }
        #endregion

        #region Public Indexers

        public short this[Stat type]
        {
            get { return stats[(int) type]; }
            set { stats[(int) type] = value; }
        }

        public short this[int index]
        {
            get { return stats[index]; }
            set { stats[index] = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The stat name is the first word; the number is parsed from the rest of the argument.
        /// </summary>
        public void CustomEdit( Player player, OlcField editor, String argument )
        {
            var arg = argument.FirstArg();
            Stat stat;
            try
            {
                // Enum.Parse is called without ignoreCase, so the name must match a Stat name's
                // letter case; on failure the valid names are listed in four columns.
                stat = (Stat) Enum.Parse(typeof (Stat), arg.ToString( ));
            }
            catch
            {
                player.WriteLine( "Valid stats are:" );
                Columns.Show( player, 4, 0, Enum.GetNames( typeof (Stat) ) );
                return;
            }
            short num;
            // short.TryParse refuses anything outside -32768 to 32767.
            if (!short.TryParse(argument, out num))
            {
                player.WriteLine("That is not a valid value.");
                return;
            }
            this[stat] = num;
        }


        public void Roll( )
        {
            int count = Enum.GetValues(typeof(Stat)).Length;
            // Fills every slot from Combat.Dice(2, 6), replacing all previous values.
            for (int i = 0; i < count; ++i)
                stats[i] = (short)Combat.Dice(2, 6);
        }

        public override string ToString( )
        {
            string[] names = Enum.GetNames( typeof(Stat) );
            var sb = new StringBuilder();

            // Each name is cut to its first three letters, so a name "Strength" holding 14 becomes
            // "Str: 14 ". The last trailing space is trimmed, and a name shorter than three
            // letters would make Substring throw.
            for (int i = 0; i < names.Length; ++i)
                sb.AppendFormat( "{0}: {1} ", names[i].Substring( 0, 3 ), stats[i] );

            return sb.ToString().TrimEnd();
        }
        #endregion

        #region IXmlSerializable Members
        public XmlSchema GetSchema( ) { return null; }

        public void ReadXml( XmlReader reader )
        {
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }

            // The version attribute sits on the wrapping element, so it must be read before
            // ReadStartElement moves past it.
            string version = reader.GetAttribute( "version" );
            reader.ReadStartElement();
            while (reader.IsStartElement())
            {
                var index = (int)Enum.Parse( typeof (Stat), reader.GetAttribute( "name" ) );
                // A missing or empty version, or one below "1.0", takes the older layout: the
                // number is in a value attribute, and the element content is read and discarded.
                // Otherwise the number is the element text.
                if (string.IsNullOrEmpty( version ) || version.CompareTo( "1.0" ) < 0)
                {
                    stats[index] = Convert.ToInt16( reader.GetAttribute( "value" ) );
                    reader.ReadElementContentAsString( );
                }
                else
                    stats[index] = Convert.ToInt16( reader.ReadElementContentAsString() );
            }
            reader.ReadEndElement();
        }

        public void WriteXml( XmlWriter writer )
        {
            writer.WriteAttributeString( "version", "1.0" );
            for (int i = 0; i < stats.Length; ++i)
            {
                writer.WriteStartElement( "Stat" );
                writer.WriteAttributeString( "name", Enum.GetName( typeof(Stat), i ) );
                writer.WriteString( stats[i].ToString() );
                writer.WriteEndElement();
            }
        }
        #endregion
        #region Fields
        private short[] stats;
        #endregion
    }
}
