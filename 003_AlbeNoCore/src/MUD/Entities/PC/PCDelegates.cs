/*
 * Three void delegate signatures, taking a cClass, a cPlayerCharacter and a cRace respectively.
 */
using AlbeNo.Core.MUD.Text;

namespace AlbeNo.Core.MUD.Entities.PC
{
    public delegate void PCClassNameChangeEventHandler( cClass vClass );
    public delegate void PCNameChangeEventHandler( cPlayerCharacter vPC );
    public delegate void PCRaceNameChangeEventHandler( cRace vRace );
}
