/*
 * Declares the help categories, None and Admin.
 */
namespace Arthea.Helps.Enums
{
    public enum HelpCategory
    {
        None,
        Admin,
    }
}
