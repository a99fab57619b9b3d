using System;
using System.Xml.Serialization;

using Arthea.Connections.Players;
using Arthea.Continents.Areas.Characters;
using Arthea.Continents.Areas.Items;
using Arthea.Continents.Areas.Rooms.Enums;
using Arthea.Continents.Areas.Rooms.Exits;
using Arthea.Creation.Attributes;
using Arthea.Globals;
using Arthea.Scripts;
using Arthea.Scripts.Interfaces;

namespace Arthea.Continents.Areas.Rooms
{
    /// <summary>
    /// A place in the world, saved inside its area; who and what is in it is not saved.
    /// </summary>
    public class Room : IScriptable
    {
        public Room(UInt32 id, string name, string description)
        {
            this.id = id;
            this.name = name;
            this.description = description;
        }

        public Room()
        { }

        /// <summary>
        /// The area whose id range holds the room, found on first use and then cached.
        /// </summary>
        [XmlIgnore]
        public Area Area
        {
            get
            {
                if (area == null)
                {
                    area = Lists.Areas.FindById(id);
                }
                return area;
            }
        }
        private Area area;

        [XmlIgnore]
        public CharList Characters
        {
            get { return characters; }
        }
        private readonly CharList characters = new CharList();

        /// <summary>
        /// Empty, not null, until a builder writes one, so a new room can be looked at.
        /// </summary>
        public string Description
        {
            get { return description; }
            set { description = value; }
        }
        private string description = string.Empty;

        public ExitList Exits
        {
            get { return exits; }
            set { exits = value; }
        }
        private ExitList exits = new ExitList();

        public RoomFlags Flags
        {
            get { return flags; }
            set { flags = value; }
        }
        private RoomFlags flags = new RoomFlags();

        [EditShow]
        public UInt32 Id
        {
            get { return id; }
            set { id = value; }
        }
        private UInt32 id;

        [XmlIgnore]
        public ItemList Items
        {
            get { return items; }
        }
        private readonly ItemList items = new ItemList();

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        private string name;

        public ScriptList Scripts
        {
            get { return scripts; }
            set { scripts = value; }
        }
        private ScriptList scripts = new ScriptList();

        /// <summary>
        /// The name again, for scripts.
        /// </summary>
        [XmlIgnore]
        [EditIgnore]
        public string ShortDescr
        {
            get { return name; }
            set { name = value; }
        }

        public RoomType Type
        {
            get { return type; }
            set { type = value; }
        }
        private RoomType type;

        /// <summary>
        /// Registers the room globally and in its area, and attaches its scripts' code.
        /// </summary>
        public void Attach()
        {
            Lists.Rooms.Add(this);
            if (Area != null && !Area.Rooms.ContainsKey(id))
            {
                Area.Rooms.Add(this);
            }
            foreach (Script script in scripts)
            {
                script.Code.Attach();
            }
        }

        public Script CreateScript(ScriptCode code, String trigger)
        {
            return new RoomScript(code, trigger);
        }

        public override string ToString()
        {
            return id.ToString();
        }

        /// <summary>
        /// The room as the prompt shows it: its name, with the id for admins.
        /// </summary>
        public string ToString(Player player)
        {
            return player.IsAdmin() ? string.Format("{0} [{1}]", name, id) : name;
        }

        public void WriteLine(string value)
        {
            characters.WriteLine(value);
        }
    }
}
