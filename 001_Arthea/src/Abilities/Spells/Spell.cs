namespace Arthea.Abilities.Spells
{
    using Classes;
    using Continents.Areas.Characters;
    using Continents.Areas.Characters.Enums;
    using Spells.Enums;

    /// <summary>
    /// Base class of spells.
    /// </summary>
    public abstract class Spell : Ability
    {
        /// <summary>
        /// Stores the mana requirement to cast a spell.
        /// </summary>
        private int mana;

        /// <summary>
        /// Stores the target required to cast a spell.
        /// </summary>
        private SpellTarget target;

        /// <summary>
        /// Stores the message dispayed when the spell is finished.
        /// </summary>
        private string msgOff;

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
        /// <param name="target">The target of the spell.</param>
        /// <param name="mana">The cost of casting the spell.</param>
        public Spell(string name, ClassValues levels, Position pos, byte wait, byte difficulty, string damage, AbilityFlags flags, SpellTarget target, int mana, string msgOff)
            : base(name, levels, pos, wait, difficulty, damage, flags)
        {
            // The shared fields go through Ability, so a null flags argument becomes an empty
            // AbilityFlags there as well.
            this.target = target;
            this.mana = mana;
            this.msgOff = msgOff;
        }

        /// <summary>
        /// This is the cost of casting, stored as given. The spell code that uses it decides how it
        /// is charged.
        /// </summary>
        public int Mana
        {
            get { return mana; }
            set { mana = value; }
        }

        /// <summary>
        /// The kind of target the spell requires in order to be cast.
        /// </summary>
        public SpellTarget Target
        {
            get { return target; }
            set { target = value; }
        }

        /// <summary>
        /// The text shown when the spell finishes. It is null if the constructor was given null.
        /// </summary>
        public string MsgOff
        {
            get { return msgOff; }
            set { msgOff = value; }
        }

        /// <summary>
        /// Process the spell.
        /// </summary>
        /// <param name="ch">The character.</param>
        /// <param name="argument">The argument.</param>
        public abstract void Process(Character ch, object argument);
    }
}
