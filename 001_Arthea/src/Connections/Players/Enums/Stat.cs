/*
 * Names the six character attributes, Strength through Charisma.
 */
namespace Arthea.Connections.Players.Enums
{
    public enum Stat
    {
        Strength,
        Intelligence,
        Wisdom,
        Dexterity,
        Constitution,
        Charisma,
    }
}
