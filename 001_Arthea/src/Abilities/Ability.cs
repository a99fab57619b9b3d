namespace Arthea.Abilities
{
    using System;

    using Arthea.Classes;
    using Continents.Areas.Characters.Enums;

    /// <summary>
    /// Base class of abilities.
    /// </summary>
    public abstract class Ability
    {
        /// <summary>
        /// Stores the ability name.
        /// </summary>
        private string name;

        /// <summary>
        /// Stores the level at which each class receives the ability.
        /// </summary>
        private ClassValues level;

        /// <summary>
        /// Stores the minimum position in which the ability can be used.
        /// </summary>
        private Position minimumPosition;

        /// <summary>
        /// Stores the amount of pulses this ability will take to wait before
        /// another one can be used.
        /// </summary>
        private byte waitTime;

        /// <summary>
        /// Stores the ability's difficulty, this is used in the calculation
        /// to determine success rate.
        /// </summary>
        private byte difficulty;

        /// <summary>
        /// Stores the word to be used when doing damage.
        /// </summary>
        private string damageNoun;

        /// <summary>
        /// Stores the ability flags.
        /// </summary>
        private AbilityFlags flags;
        
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="levels">The level each class receives the ability.</param>
        /// <param name="pos">The minimum position the ability can be used.</param>
        /// <param name="wait">The wait time.</param>
        /// <param name="difficulty">The difficulty.</param>
        /// <param name="damage">The noun all abilities should do damage with.</param>
        /// <param name="flags">The flags for the ability.</param>
        public Ability(string name, ClassValues levels, Position pos, byte wait, byte difficulty, string damage, AbilityFlags flags)
        {
            // Flags is never null after this constructor: a null argument becomes an empty
            // AbilityFlags.
            this.name = name;
            level = levels;
            minimumPosition = pos;
            waitTime = wait;
            this.difficulty = difficulty;
            damageNoun = damage;
            this.flags = flags ?? new AbilityFlags();
        }

        /// <summary>
        /// Only the name and an empty ClassValues are set here. Position and Flags keep their
        /// defaults, wait time and difficulty are 0, and the damage noun is null.
        /// </summary>
        public Ability(string name)
        {
            this.name = name;
            level = new ClassValues();
        }

        public string DamageNoun
        {
            get { return damageNoun; }
            set { damageNoun = value; }
        }

        public byte Difficulty
        {
            get { return difficulty; }
            set { difficulty = value; }
        }

        public AbilityFlags Flags
        {
            get { return flags; }
            set { flags = value; }
        }

        public ClassValues Level
        {
            get { return level; }
            set { level = value; }
        }

        public Position MinimumPosition
        {
            get { return minimumPosition; }
            set { minimumPosition = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public byte WaitTime
        {
            get { return waitTime; }
            set { waitTime = value; }
        }

        /// <summary>
        /// Create a ClassValues object.
        /// </summary>
        /// <param name="levels">A list of levels, separated by the class name and its level.</param>
        /// <returns>A ClassValues object.</returns>
        public static ClassValues CreateLevels(params object[] levels)
        {
            // Arguments must come in name/level pairs, so an odd count throws an ArgumentException
            // that has no message.
            if (levels.Length % 2 != 0)
            {
                throw new ArgumentException();
            }

            var values = new ClassValues();

            for (int i = 0; i < levels.Length; i++)
            {
                // The inner i++ reads the name and then moves to its level, and the loop's i++
                // moves on to the next pair. For example, CreateLevels("Magician", 10) sets
                // values["Magician"] = 10. A level outside 0 to 255 makes Convert.ToByte throw.
                values[levels[i++].ToString()] = Convert.ToByte(levels[i]);
            }

            return values;
        }
    }
}
