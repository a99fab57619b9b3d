/*
 * Lists the sexes a character can have, including None.
 */
namespace Arthea.Continents.Areas.Characters.Enums
{
    public enum Sex
    {
        Male, Female, Hermaphrodite, None
    }
}
