/*
 * Defines the Thief class, passing its name and 90 to the base.
 */
namespace Arthea.Classes
{
    public class ThiefClass : Class
    {
        public ThiefClass()
            : base("Thief", 90)
        {
            Description = "Skilled at treachery and deception.";
        }
    }
}
