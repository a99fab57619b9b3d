/*
 * Declares the NonPlayer and Player kinds of character flag.
 */
namespace Arthea.Continents.Areas.Characters
{
    public enum CharFlagType
    {
        NonPlayer,
        Player,
    };
}
