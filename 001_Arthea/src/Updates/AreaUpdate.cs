using Arthea.Continents.Areas;
using Arthea.Globals;

namespace Arthea.Updates {
	/// <summary>
	/// Resets the areas whose time has come.
	/// </summary>
	public class AreaUpdate : TimerAction {
		public AreaUpdate() {
			interval = UpdateManager.PulseArea;
		}

		public override void Execute() {
			foreach (Area area in Lists.Areas) {
				area.Update(false);
			}
		}
	}
}
