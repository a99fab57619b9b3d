/*
 * Lists the body slots an item can be worn in, with None first.
 */
namespace Arthea.Continents.Areas.Items.Enums
{
    public enum WearLocation
    {
        None,
        Feet,
        Legs,
        Waist,
        Chest,
        Neck,
        Arms,
        Hands,
        Finger,
        Head,
        Hold,
    }
}
