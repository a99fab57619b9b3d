namespace Arthea.Classes
{
    /// <summary>
    /// Players who choose the magician class are adept
    /// in the art of spell casting and are quite effective
    /// spell users.
    /// </summary>
    public class MagicianClass : Class
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public MagicianClass()
            : base("Magician", 75)
        {
            // ClassList.ToString shows this text next to the class name.
            Description = "Masters of spell casting.";
        }
    }
}
