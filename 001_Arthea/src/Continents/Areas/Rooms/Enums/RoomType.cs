/*
 * Lists the terrain kinds a room can have, from Inside to Swamp.
 */
namespace Arthea.Continents.Areas.Rooms.Enums
{
	public enum RoomType
	{
		Inside, City, Field, Forest, Hills, Mountain, Water,
		Air, Desert, Jungle, Road, Path, Cave, Swamp
	};
}
