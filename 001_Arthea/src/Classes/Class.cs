namespace Arthea.Classes
{
    /// <summary>
    /// Base class of player classes.
    /// </summary>
    public abstract class Class
    {
        /// <summary>
        /// Stores the name.
        /// </summary>
        private string name;

        /// <summary>
        /// Stores the description.
        /// </summary>
        private string description;

        /// <summary>
        /// Stores a modifier that affects the character's
        /// attack rolls.
        /// </summary>
        private int baseAttackMod;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">The name of the class.</param>
        /// <param name="baseAttackMod">The attack roll modifier.</param>
        public Class(string name, int baseAttackMod)
        {
            // ClassList.FindName matches against this name, and ToString returns it.
            this.name = name;
            this.baseAttackMod = baseAttackMod;
        }

        public int BaseAttackMod
        {
            get { return baseAttackMod; }
            set { baseAttackMod = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// To string overridde.
        /// </summary>
        /// <returns>The name of the class.</returns>
        public override string ToString()
        {
            // Formatting a Class in a message prints its name. The result is null if no name was
            // set.
            return name;
        }
    }
}
