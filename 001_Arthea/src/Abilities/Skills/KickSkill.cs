using System;

namespace Arthea.Abilities.Skills
{
	///Kick is a combat skill wherein the warrior hones their knowledge of martial arts
	///to deliver a powerful blow with their feet during combat.
	public class KickSkill : Skill
	{
		/// <summary>
		/// The name "kick" must match the name ClassLevels and commands use.
		/// </summary>
		public KickSkill()
			: base("kick", Ability.CreateLevels("Warrior", 5, "Thief", 10), Continents.Areas.Characters.Enums.Position.Fighting, 3, 2, "kick", null)
		{
		}

		public override void Process(Continents.Areas.Characters.Character ch, String argument)
		{
			Continents.Areas.Characters.Character victim;

			// While fighting, the argument is ignored and the current opponent is kicked.
			if (ch.Fighting != null)
				victim = ch.Fighting;
			else if ((victim = ch.Room.Characters.FindName(argument)) == null)
			{
				ch.WriteLine("They aren't here.");
				return;
			}

			// Damage comes from Combat.Dice(3, 6) on each use.
			Combat.Damage(this, ch, victim, Combat.Dice(3, 6));
		}
	}
}
