/*
 * Wraps a room's bits in Flag; constructors start empty, take raw bits, or copy another Flag's
 * bits.
 */
namespace Arthea.Continents.Areas.Rooms
{
    /// <summary>
    /// Flags of a room.
    /// </summary>
    public class RoomFlags : Flag
    {
        public RoomFlags()
        {
        }

        public RoomFlags(ulong bits)
            : base(bits)
        {
        }

        public RoomFlags(Flag flag)
            : base(flag)
        {
        }
    }
}
