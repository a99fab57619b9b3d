/*
 * Lists weapon classes, with Exotic first as the zero value.
 */
namespace Arthea.Continents.Areas.Items.Enums
{
    public enum WeaponClass
    {
        Exotic,
        Sword,
        Dagger,
        Spear,
        Mace,
        Axe,
        Flail,
        Whip,
        Polearm,
    }
}
