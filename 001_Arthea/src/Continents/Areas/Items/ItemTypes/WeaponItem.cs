namespace Arthea.Continents.Areas.Items.ItemTypes
{
    using Enums;

    /// <summary>
    /// Weapon item.
    /// </summary>
    public class WeaponItem : ItemType
    {
        /// <summary>
        /// These fields store whatever is assigned. Flags stays null until it is set.
        /// </summary>
        private WeaponClass weaponClass;
        private string attackType;
        private int dice;
        private int diceSides;
        private WeaponFlags flags;

        public WeaponClass WeaponClass
        {
            get { return weaponClass; }
            set { weaponClass = value; }
        }

        /// <summary>
        /// The attack type is free text and is not checked against any list.
        /// </summary>
        public string AttackType
        {
            get { return attackType; }
            set { attackType = value; }
        }

        /// <summary>
        /// Dice and DiceSides are kept as separate ints and are not checked against each other.
        /// </summary>
        public int Dice
        {
            get { return dice; }
            set { dice = value; }
        }

        public int DiceSides
        {
            get { return diceSides; }
            set { diceSides = value; }
        }

        /// <summary>
        /// The constants in WeaponFlags are single bits (Flaming = 1, Frost = 2, ... Poison = 128),
        /// so they can be combined in one value.
        /// </summary>
        public WeaponFlags Flags
        {
            get { return flags; }
            set { flags = value; }
        }
    }

    /// <summary>
    /// Represents weapon flags.
    /// </summary>
    public class WeaponFlags : Flag
    {
        /// <summary>
        /// Weapon inflicts fire.
        /// </summary>
        public const ulong Flaming = 1 << 0;

        /// <summary>
        /// Weapon inflicts frost.
        /// </summary>
        public const ulong Frost = 1 << 1;

        /// <summary>
        /// Weapon is vampiric.
        /// </summary>
        public const ulong Vampiric = 1 << 2;

        /// <summary>
        /// Weapon is sharp.
        /// </summary>
        public const ulong Sharp = 1 << 3;

        /// <summary>
        /// Weapon is vorpral.
        /// </summary>
        public const ulong Vorpal = 1 << 4;

        /// <summary>
        /// Weapon cannot be wielded and held.
        /// </summary>
        public const ulong TwoHands = 1 << 5;

        /// <summary>
        /// Weapon inflicts shock.
        /// </summary>
        public const ulong Shocking = 1 << 6;

        /// <summary>
        /// Weapon is poisoned.
        /// </summary>
        public const ulong Poison = 1 << 7;
        /// <summary>
        /// Constructor.
        /// </summary>
        public WeaponFlags()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="bits">The bits of the flag.</param>
        public WeaponFlags(ulong bits)
            : base(bits)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="flag">The flag to copy.</param>
        public WeaponFlags(Flag flag)
            : base(flag)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="str">The flags to convert.</param>
        public WeaponFlags(string str)
            : base(str)
        {
        }
    }
}
