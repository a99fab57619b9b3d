namespace Arthea.Continents.Areas.Characters {
	
	/// <summary>
	/// A creature's flags (the importer gives ROM's act bits B, F, G, H the values 1, 2, 4, 8)
	/// and the target masks of Character.Act.
	/// </summary>
	public class ActFlags : CharFlags {
		/// <summary>
		/// Flees when hurt (Combat); ROM's act bit H.
		/// </summary>
		public const ulong Wimpy = 8UL;

		/// <summary>
		/// Act target: the actor.
		/// </summary>
		public const ulong ToChar = 1UL;
		/// <summary>
		/// Act target: the actor, as the scripts name it.
		/// </summary>
		public const ulong ToCharacter = ToChar;
		/// <summary>
		/// Act target: the victim (arg2), when it is another character.
		/// </summary>
		public const ulong ToVictim = 2UL;
		/// <summary>
		/// Act target: everyone in the room but the actor and the victim.
		/// </summary>
		public const ulong ToRoom = 12UL;
		/// <summary>
		/// Act target: as ToRoom, named for the victim it leaves out.
		/// </summary>
		public const ulong ToNotVictim = ToRoom;
		/// <summary>
		/// Act target: everyone in the room, the actor included.
		/// </summary>
		public const ulong ToAll = ToChar | ToRoom;

		public ActFlags() { }
		public ActFlags( ulong bits )
			: base( bits ) { }
		public ActFlags( Flag flag )
			: base( flag ) { }
	}
}
