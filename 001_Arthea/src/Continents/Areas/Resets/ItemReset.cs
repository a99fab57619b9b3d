using System.Text;
using Arthea.Continents.Areas.Items;
using Arthea.Continents.Areas.Rooms;
using Arthea.Globals;

namespace Arthea.Continents.Areas.Resets {
	/// <summary>
	/// A room reset that refers to an item template by id.
	/// </summary>
	public class ItemReset : RoomReset {
		uint item;

		public ItemReset( Room room, ItemIndex item, byte count )
			: base( room.Id, count ) {
			this.item = item.Id;
		}

		/// <summary>
		/// Deserialization.
		/// </summary>
		public ItemReset() {
		}

		public uint Item { get { return item; } set { item = value; } }

		public override string ToString() {
			StringBuilder b = new StringBuilder( base.ToString() );
			b.Append( " - Item: " ).Append( Lists.ItemIndexes[item].ShortDescr );
			return b.ToString();
		}
	}
}
