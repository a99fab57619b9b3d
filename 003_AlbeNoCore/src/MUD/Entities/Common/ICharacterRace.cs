namespace AlbeNo.Core.MUD.Entities.Common
{
	/// <summary>
	/// Marks a type that can stand as the race of a character.
	/// </summary>
	public interface ICharacterRace
	{
	}
}
