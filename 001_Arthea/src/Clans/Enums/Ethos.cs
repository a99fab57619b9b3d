/*
 * Declares the lawful-to-chaotic ethos and good-to-evil alignment scales.
 */
namespace Arthea.Clans.Enums
{
    public enum Ethos
    {
        Lawful,
        Neutral,
        Chaotic,
    }

    public enum Alignment
    {
        Good,
        Neutral,
        Evil
    }
}
