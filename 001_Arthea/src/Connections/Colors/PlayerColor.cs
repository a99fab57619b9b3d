using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Arthea.Connections.Colors {
	/// <summary>
	/// A player's colour for each custom colour, saved as &lt;Color name="Say"&gt;y&lt;/Color&gt;.
	/// </summary>
	public class PlayerColor : IXmlSerializable {
		readonly Dictionary<CustomColor, Color> colors = new Dictionary<CustomColor, Color>();

		/// <summary>
		/// With defaults set every custom colour starts at its default code.
		/// </summary>
		public PlayerColor( bool defaults ) {
			if ( defaults ) {
				foreach ( CustomColor c in CustomColor.All ) {
					colors[c] = new Color( c.Default );
				}
			}
		}

		/// <summary>
		/// For deserialization; colours missing from the file keep their defaults.
		/// </summary>
		public PlayerColor() : this( true ) { }

		public Color this[CustomColor color] {
			get { return colors[color]; }
		}

		public XmlSchema GetSchema() { return null; }

		public void ReadXml( XmlReader reader ) {
			if ( reader.IsEmptyElement ) {
				reader.Read();
				return;
			}
			reader.ReadStartElement();
			while ( reader.IsStartElement() ) {
				CustomColor c = CustomColor.Parse( reader.GetAttribute( "name" ) );
				string code = reader.ReadElementContentAsString();
				if ( c != null && code.Length == 1 ) {
					colors[c] = new Color( code[0] );
				}
			}
			reader.ReadEndElement();
		}

		public void WriteXml( XmlWriter writer ) {
			foreach ( KeyValuePair<CustomColor, Color> kv in colors ) {
				writer.WriteStartElement( "Color" );
				writer.WriteAttributeString( "name", CustomColor.GetName( kv.Key ) );
				writer.WriteString( kv.Value.Code.ToString() );
				writer.WriteEndElement();
			}
		}
	}
}
