/*
 * Declares a class with no members, fields or behavior.
 */
namespace AlbeNo.Core.MUD.Interaction.Affects.Misc
{
    public class cEnactedAffectList
    {
    }
}
