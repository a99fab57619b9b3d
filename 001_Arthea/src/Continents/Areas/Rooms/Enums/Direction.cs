namespace Arthea.Continents.Areas.Rooms.Enums
{
	///The different possibilities a character has for movement among rooms
	public enum Direction
	{
		North,
		South,
		East,
		West,
		Up,
		Down,
	}
}
