/*
 * Declares the NPC character, race and class types with empty bodies, so all their behavior comes
 * from their base class and interfaces.
 */
using AlbeNo.Core.MUD.Entities.Common;

namespace AlbeNo.Core.MUD.Entities.NPC
{
	public class cNonPlayerCharacter : cCharacterBase
	{
	}

	public class cNPC_Race : ICharacterRace
	{
	}

	public class cNPC_Class : ICharacterClass
	{
	}
}
