using Arthea.Globals;

namespace Arthea.Continents.Areas.Resets {
	/// <summary>
	/// A reset that keeps up to Count of something in one room, by room id.
	/// </summary>
	public class RoomReset : Reset {
		uint room;
		byte count;

		public RoomReset( uint roomId, byte count ) {
			room = roomId;
			this.count = count;
		}

		/// <summary>
		/// Deserialization.
		/// </summary>
		public RoomReset() {
		}

		public uint Room { get { return room; } set { room = value; } }

		public byte Count { get { return count; } set { count = value; } }

		public override string ToString() {
			var roomName = Lists.Rooms.ContainsKey( room ) ? Lists.Rooms[room].Name : "(none)";
			return string.Format( "Room: [{0}] {1} - Count: {2}", room, roomName, count );
		}
	}
}
