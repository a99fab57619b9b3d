/*
 * Furniture flag bits, one bit per constant (1, 4, 8), with constructors that pass bits, another
 * flag or a string to the Flag base.
 */
namespace Arthea.Continents.Areas.Items.ItemTypes {
	
	public class FurnitureFlags : Flag {
		public const ulong Sleep = 1UL;
		public const ulong Stand = 4UL;
		public const ulong Sit = 8UL;

		public FurnitureFlags() { }
		public FurnitureFlags( ulong bits )
			: base( bits ) { }
		public FurnitureFlags( Flag flag )
			: base( flag ) { }
		public FurnitureFlags( string str )
			: base( str ) { }
	}
}
