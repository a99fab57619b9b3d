namespace AlbeNo.Core.MUD.Entities.Common
{
	/// <summary>
	/// Marks a type that can stand as the class of a character.
	/// </summary>
	public interface ICharacterClass
	{
	}
}
