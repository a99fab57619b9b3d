using Arthea.Globals;

namespace Arthea.Updates {
	/// <summary>
	/// Counts down the affects on items.
	/// </summary>
	public class ItemUpdate : TimerAction {
		public ItemUpdate() {
			interval = UpdateManager.PulseItems;
		}

		public override void Execute() {
			Lists.Items.Update();
		}
	}
}
