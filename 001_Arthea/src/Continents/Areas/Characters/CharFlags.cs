using System.Xml.Serialization;
using Arthea.Connections.Players;

namespace Arthea.Continents.Areas.Characters {
	
	/// <summary>
	/// Flags of a character; creatures hold ActFlags, players PlayerConfig.
	/// </summary>
	[XmlInclude( typeof( ActFlags ) ), XmlInclude( typeof( PlayerConfig ) )]
	public class CharFlags : Flag {
		public CharFlags() { }
		public CharFlags( ulong bits )
			: base( bits ) { }
		public CharFlags( Flag flag )
			: base( flag ) { }
	}
}
