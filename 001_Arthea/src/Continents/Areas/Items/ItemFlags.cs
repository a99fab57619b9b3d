namespace Arthea.Continents.Areas.Items {
	
	/// <summary>
	/// Flags of an item index; the importer gives 1 to items that can't be taken and 2 to those worn on the hold slot (ROM wear bit P).
	/// </summary>
	public class ItemFlags : Flag {
		public ItemFlags() { }
		public ItemFlags( ulong bits )
			: base( bits ) { }
		public ItemFlags( Flag flag )
			: base( flag ) { }
	}
}
