/*
 * A room reset that also records a character template by its id.
 */
using System.Text;
using Arthea.Continents.Areas.Rooms;
using Arthea.Continents.Areas.Characters;
using Arthea.Globals;

namespace Arthea.Continents.Areas.Resets {
	public class CharReset : RoomReset {
		uint character;

		public CharReset( Room room, CharIndex ch, byte count )
			: base( room.Id, count ) {
			// Only the id is kept; ToString looks it up in Lists.CharIndexes, so the template must
			// still be registered there.
			character = ch.Id;
		}

		/// <summary>
		/// Deserialization.
		/// </summary>
		public CharReset() {
		}

		public uint Character { get { return character; } set { character = value; } }

		public override string ToString() {
			StringBuilder b = new StringBuilder( base.ToString() );
			b.Append( " - Character: " ).AppendLine( Lists.CharIndexes[character].ShortDescr );
			return b.ToString();
		}
	}
}
