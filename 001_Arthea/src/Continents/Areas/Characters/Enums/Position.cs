/*
 * Lists character positions in declared order from Dead to Standing.
 */
namespace Arthea.Continents.Areas.Characters.Enums
{
    public enum Position
    {
        Dead,
        Dying,
        Stunned,
        Sleeping,
        Resting,
        Fighting,
        Standing,
    }
}
