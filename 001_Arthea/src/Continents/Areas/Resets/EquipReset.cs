using Arthea.Continents.Areas.Characters;
using Arthea.Continents.Areas.Items;
using Arthea.Continents.Areas.Items.Enums;
using Arthea.Globals;

namespace Arthea.Continents.Areas.Resets {
	/// <summary>
	/// A reset that gives an item to the creatures the reset before it made, worn at a location
	/// (None: only carried).
	/// </summary>
	public class EquipReset : Reset {
		uint character;
		uint item;
		WearLocation wearLocation;

		public EquipReset( CharIndex ch, ItemIndex item, WearLocation wearLocation ) {
			character = ch.Id;
			this.item = item.Id;
			this.wearLocation = wearLocation;
		}

		/// <summary>
		/// Deserialization.
		/// </summary>
		public EquipReset() {
		}

		public uint Character { get { return character; } set { character = value; } }

		public uint Item { get { return item; } set { item = value; } }

		public WearLocation WearLocation { get { return wearLocation; } set { wearLocation = value; } }

		public override string ToString() {
			return string.Format( "Equip: [{0}] {1} - Item: [{2}] {3} - Location: {4}", character,
				Lists.CharIndexes[character].ShortDescr, item, Lists.ItemIndexes[item].ShortDescr, wearLocation );
		}
	}
}
