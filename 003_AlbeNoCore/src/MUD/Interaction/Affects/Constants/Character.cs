/*
 * Declares an empty class named Character that has no members.
 */
namespace AlbeNo.Core.MUD.Interaction.Affects.Constants
{
    public class Character
    {
    }
}
