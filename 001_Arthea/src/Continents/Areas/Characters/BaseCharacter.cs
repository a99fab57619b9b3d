/*
 * Holds the state every kind of character shares, and the rules for copying and saving it. The
 * copy constructor builds a character from a template by reading its raw fields, filling current
 * points up to the maxima and cloning each affect. Race lives in memory as an object but reaches
 * XmlSerializer only as a name through XmlRace. The description getters make text from the name
 * when none is set, and the Specified flags decide whether XmlSerializer writes them. Subclasses
 * supply Area and Flags and may override the empty Attach and Release.
 */
using System;
using System.Xml.Serialization;

using Arthea.Affects;
using Arthea.Continents.Areas.Characters.Enums;
using Arthea.Creation.Attributes;
using Arthea.Races;
using Arthea.Scripts;
using Arthea.Scripts.Interfaces;

namespace Arthea.Continents.Areas.Characters
{
    /// <summary>
    /// What creature templates, creatures and players share: names, descriptions, level, points,
    /// position, race and affects.
    /// </summary>
    public abstract class BaseCharacter : IScriptable
    {
        protected BaseCharacter()
        { }

        /// <summary>
        /// Sets only level and name; the points keep their field defaults of 100, with Position
        /// Standing and Size Medium.
        /// </summary>
        protected BaseCharacter(Byte level, string name)
        {
            this.level = level;
            this.name = name;
        }

        /// <summary>
        /// Copies a template's values; affects are copied one by one so durations are not shared.
        /// </summary>
        protected BaseCharacter(BaseCharacter from)
        {
            // Reads the fields, not the properties, so an unset short or room description stays
            // null on the copy and later falls back to the copy's own name.
            name = from.name;
            shortDescr = from.shortDescr;
            roomDescr = from.roomDescr;
            description = from.description;
            level = from.level;
            armor = from.armor;
            // Current points start full at the template's maxima, not at its current values: a
            // template with MaxHit 50 and Hit 20 gives a copy with Hit 50 and MaxHit 50.
            hit = maxHit = from.maxHit;
            mana = maxMana = from.maxMana;
            move = maxMove = from.maxMove;
            position = from.position;
            sex = from.sex;
            size = from.size;
            race = from.race;
            // The field initializer has already given this instance its own empty list, so the
            // cloned affects never land in the template's list.
            foreach (Affect af in from.affects)
            {
                affects.Add(new Affect(af.Flag, af.Source, af.What, af.Modifier, af.Duration));
            }
        }

        public abstract Area Area { get; }

        public abstract CharFlags Flags { get; set; }

        public AffectList Affects
        {
            get { return affects; }
            set { affects = value; }
        }
        private AffectList affects = new AffectList();

        public Int32 Armor
        {
            get { return armor; }
            set { armor = value; }
        }
        private Int32 armor;

        public string Description
        {
            get { return description; }
            set { description = value; }
        }
        private string description = string.Empty;

        public Int32 Hit
        {
            get { return hit; }
            set { hit = value; }
        }
        private Int32 hit = 100;

        public Byte Level
        {
            get { return level; }
            set { level = value; }
        }
        private Byte level;

        public Int32 Mana
        {
            get { return mana; }
            set { mana = value; }
        }
        private Int32 mana = 100;

        public Int32 MaxHit
        {
            get { return maxHit; }
            set { maxHit = value; }
        }
        private Int32 maxHit = 100;

        public Int32 MaxMana
        {
            get { return maxMana; }
            set { maxMana = value; }
        }
        private Int32 maxMana = 100;

        public Int32 MaxMove
        {
            get { return maxMove; }
            set { maxMove = value; }
        }
        private Int32 maxMove = 100;

        public Int32 Move
        {
            get { return move; }
            set { move = value; }
        }
        private Int32 move = 100;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        private string name;

        /// <summary>
        /// Position 0 (Dead) takes no damage, so everyone starts standing.
        /// </summary>
        public Position Position
        {
            get { return position; }
            set { position = value; }
        }
        private Position position = Position.Standing;

        /// <summary>
        /// XmlIgnore keeps the object out of the XML; XmlRace writes and reads it instead.
        /// </summary>
        [XmlIgnore]
        [EditShow]
        public Race Race
        {
            get { return race; }
            set { race = value; }
        }
        private Race race;

        /// <summary>
        /// Falls back to "Name is here." when none is set, as for players, who don't save one.
        /// </summary>
        public string RoomDescr
        {
            // For a name of "guard" with no room description this returns "guard is here."; the
            // fallback is never stored, so setting null brings it back.
            get { return roomDescr ?? string.Format("{0} is here.", name); }
            set { roomDescr = value; }
        }
        private string roomDescr;

        /// <summary>
        /// XmlSerializer writes RoomDescr only while this is true.
        /// </summary>
        [XmlIgnore]
        public bool RoomDescrSpecified
        {
            get { return roomDescrSpecified; }
            set { roomDescrSpecified = value; }
        }
        /// <summary>
        /// Because RoomDescr's getter returns the fallback, writing while this is true saves the
        /// generated text as if it had been set.
        /// </summary>
        private bool roomDescrSpecified = true;

        public Sex Sex
        {
            get { return sex; }
            set { sex = value; }
        }
        private Sex sex;

        /// <summary>
        /// Falls back to the name when none is set.
        /// </summary>
        public string ShortDescr
        {
            // Returns the name unchanged, null included, when no short description is set.
            get { return shortDescr ?? name; }
            set { shortDescr = value; }
        }
        private string shortDescr;

        [XmlIgnore]
        public bool ShortDescrSpecified
        {
            get { return shortDescrSpecified; }
            set { shortDescrSpecified = value; }
        }
        private bool shortDescrSpecified = true;

        public Size Size
        {
            get { return size; }
            set { size = value; }
        }
        private Size size = Size.Medium;

        /// <summary>
        /// The race is saved by name and looked up again on load.
        /// </summary>
        [XmlElement("Race")]
        public string XmlRace
        {
            // A character with no race is written as an empty string.
            get { return race != null ? race.Name : string.Empty; }
            set { race = RaceList.FindName(value); }
        }

        /// <summary>
        /// Does nothing here; subclasses override it and Release to add behaviour.
        /// </summary>
        public virtual void Attach()
        { }

        public Script CreateScript(ScriptCode code, String trigger)
        {
            // Every character, template or live, gets a CharScript, with the code and trigger
            // passed through unchanged.
            return new CharScript(code, trigger);
        }

        public virtual void Release()
        { }
    }
}
