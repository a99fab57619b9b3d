namespace Arthea.Continents.Areas.Items.ItemTypes
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using Abilities;
    using Abilities.Spells;

    /// <summary>
    /// An item that casts its spells at a level once used.
    /// </summary>
    public abstract class BaseScrollPotionOrPill : ItemType
    {
        private byte level;
        private readonly List<Spell> spells = new List<Spell>();

        public byte Level
        {
            get { return level; }
            set { level = value; }
        }

        [XmlIgnore]
        public List<Spell> Spells
        {
            get { return spells; }
        }

        /// <summary>
        /// The spells are saved by name and looked up again on load.
        /// </summary>
        [XmlArray("Spells"), XmlArrayItem("Spell")]
        public string[] XmlSpells
        {
            get { return spells.ConvertAll(s => s.Name).ToArray(); }
            set
            {
                spells.Clear();
                foreach (string name in value)
                {
                    Spell spell = AbilityList.FindSpell(name);
                    if (spell != null)
                        spells.Add(spell);
                }
            }
        }
    }
}
