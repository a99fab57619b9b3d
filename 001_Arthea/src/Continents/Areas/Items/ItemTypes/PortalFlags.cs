namespace Arthea.Continents.Areas.Items.ItemTypes {
	
	/// <summary>
	/// Flags of a portal, as the importer converts ROM's portal bits.
	/// </summary>
	public class PortalFlags : Flag {
		public PortalFlags() { }
		public PortalFlags( ulong bits )
			: base( bits ) { }
		public PortalFlags( Flag flag )
			: base( flag ) { }
	}
}
