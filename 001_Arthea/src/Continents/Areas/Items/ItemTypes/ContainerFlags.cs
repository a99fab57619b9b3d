namespace Arthea.Continents.Areas.Items.ItemTypes {
	
	/// <summary>
	/// Flags of a container, as the importer converts ROM's container bits.
	/// </summary>
	public class ContainerFlags : Flag {
		public ContainerFlags() { }
		public ContainerFlags( ulong bits )
			: base( bits ) { }
		public ContainerFlags( Flag flag )
			: base( flag ) { }
	}
}
