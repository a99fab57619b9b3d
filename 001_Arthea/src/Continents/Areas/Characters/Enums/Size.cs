namespace Arthea.Continents.Areas.Characters.Enums
{
	///Size of a character
	public enum Size
	{
		Minuscule,
		Tiny,
		Small,
		Medium,
		Large,
		Huge,
		Giant
	};
}
