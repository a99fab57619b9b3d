using Arthea.Globals;

namespace Arthea.Updates {
	/// <summary>
	/// Regenerates the characters and counts down their affects.
	/// </summary>
	public class CharacterUpdate : TimerAction {
		public CharacterUpdate() {
			interval = UpdateManager.PulseCharacters;
		}

		public override void Execute() {
			Lists.Characters.Update();
		}
	}
}
