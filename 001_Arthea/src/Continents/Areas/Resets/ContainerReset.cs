using Arthea.Continents.Areas.Items;
using Arthea.Globals;

namespace Arthea.Continents.Areas.Resets {
	/// <summary>
	/// A reset that puts an item template into a container template, both by id.
	/// </summary>
	public class ContainerReset : Reset {
		uint container;
		uint item;

		public ContainerReset( ItemIndex container, ItemIndex item ) {
			this.container = container.Id;
			this.item = item.Id;
		}

		/// <summary>
		/// Deserialization.
		/// </summary>
		public ContainerReset() {
		}

		public uint Container { get { return container; } set { container = value; } }

		public uint Item { get { return item; } set { item = value; } }

		public override string ToString() {
			return string.Format( "Container: [{0}] {1} - Item: [{2}] {3}", container,
				Lists.ItemIndexes[container].ShortDescr, item, Lists.ItemIndexes[item].ShortDescr );
		}
	}
}
