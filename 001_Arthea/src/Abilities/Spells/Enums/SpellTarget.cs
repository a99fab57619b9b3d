/*
 * Lists the kinds of target a spell can be aimed at.
 */
namespace Arthea.Abilities.Spells.Enums
{
    public enum SpellTarget
    {
        Ignore,
        Defensive,
        Offensive,
        Self,
        Item,
        ItemOffensive,
        ItemDefensive,
        Direction,
    }
}
