namespace Arthea.Updates {
	/// <summary>
	/// Runs a combat round.
	/// </summary>
	public class CombatUpdate : TimerAction {
		public CombatUpdate() {
			interval = UpdateManager.PulseCombat;
		}

		public override void Execute() {
			Combat.Update();
		}
	}
}
