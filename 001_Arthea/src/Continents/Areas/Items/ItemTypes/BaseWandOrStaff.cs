namespace Arthea.Continents.Areas.Items.ItemTypes
{
    using System.Xml.Serialization;
    using Abilities;
    using Abilities.Spells;

    /// <summary>
    /// An item that casts one spell at a level while it has charges.
    /// </summary>
    public abstract class BaseWandOrStaff : ItemType
    {
        private byte level;
        private short totalCharges;
        private short charges;
        private Spell spell;

        public byte Level
        {
            get { return level; }
            set { level = value; }
        }

        public short TotalCharges
        {
            get { return totalCharges; }
            set { totalCharges = value; }
        }

        public short Charges
        {
            get { return charges; }
            set { charges = value; }
        }

        [XmlIgnore]
        public Spell Spell
        {
            get { return spell; }
            set { spell = value; }
        }

        /// <summary>
        /// The spell is saved by name and looked up again on load.
        /// </summary>
        [XmlElement("Spell")]
        public string XmlSpell
        {
            get { return spell != null ? spell.Name : string.Empty; }
            set { spell = AbilityList.FindSpell(value); }
        }
    }
}
