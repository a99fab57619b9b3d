using Arthea.Continents.Areas.Characters;

namespace Arthea.Connections.Players {
	
	/// <summary>
	/// A player's settings: colour (2), map (FlagsConstants.Map) and autolook (FlagsConstants.AutoLook).
	/// </summary>
	public class PlayerConfig : CharFlags {
		public PlayerConfig() { }
		public PlayerConfig( ulong bits )
			: base( bits ) { }
		public PlayerConfig( Flag flag )
			: base( flag ) { }
	}
}
