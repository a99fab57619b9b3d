/*
 * Names the kinds of affect, from None through AC, Hit, Mana and Move.
 */
namespace Arthea.Affects.Enums
{
    public enum AffectType
    {
        None,
        AC,
        Hit,
        Mana,
        Move,
    }
}
