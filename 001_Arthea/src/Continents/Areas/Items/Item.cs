using System;
using System.Xml.Serialization;

using Arthea.Affects;
using Arthea.Continents.Areas.Characters;
using Arthea.Continents.Areas.Items.Enums;
using Arthea.Continents.Areas.Items.ItemTypes;
using Arthea.Continents.Areas.Rooms;
using Arthea.Globals;
using Arthea.Scripts;
using Arthea.Scripts.Interfaces;

namespace Arthea.Continents.Areas.Items
{
    /// <summary>
    /// An item in the world, made from an ItemIndex whose values it copies, so a carried item is
    /// saved whole with its player.
    /// </summary>
    public class Item : IScriptable
    {
        public Item(ItemIndex index)
        {
            this.index = index;
            name = index.Name;
            shortDescr = index.ShortDescr;
            roomDescr = index.RoomDescr;
            type = index.Type;
            defaultWearLocation = index.DefaultWearLocation;
            foreach (Affect af in index.Affects)
            {
                affects.Add(new Affect(af.Flag, af.Source, af.What, af.Modifier, af.Duration));
            }
        }

        public Item()
        { }

        public AffectList Affects
        {
            get { return affects; }
            set { affects = value; }
        }
        private AffectList affects = new AffectList();

        /// <summary>
        /// The character carrying the item, when known; not saved.
        /// </summary>
        [XmlIgnore]
        public Character CarriedBy
        {
            get { return carriedBy; }
            set { carriedBy = value; }
        }
        private Character carriedBy;

        public WearLocation DefaultWearLocation
        {
            get { return defaultWearLocation; }
            set { defaultWearLocation = value; }
        }
        private WearLocation defaultWearLocation;

        /// <summary>
        /// The template the item was made from.
        /// </summary>
        [XmlIgnore]
        public ItemIndex Index
        {
            get { return index; }
        }
        private ItemIndex index;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        private string name;

        /// <summary>
        /// The room the item lies in; setting it moves the item between the rooms' lists.
        /// </summary>
        [XmlIgnore]
        public Room Room
        {
            get { return room; }
            set
            {
                if (room != null)
                {
                    room.Items.Remove(this);
                }
                room = value;
                if (room != null && !room.Items.Contains(this))
                {
                    room.Items.Add(this);
                }
            }
        }
        private Room room;

        public string RoomDescr
        {
            get { return roomDescr; }
            set { roomDescr = value; }
        }
        private string roomDescr;

        public string ShortDescr
        {
            get { return shortDescr; }
            set { shortDescr = value; }
        }
        private string shortDescr;

        public ItemType Type
        {
            get { return type; }
            set { type = value; }
        }
        private ItemType type;

        public WearLocation WearLocation
        {
            get { return wearLocation; }
            set { wearLocation = value; }
        }
        private WearLocation wearLocation;

        public void Attach()
        {
            Lists.Items.Add(this);
        }

        /// <summary>
        /// Takes the item out of the world: the global list, its room and its holder's Carrying
        /// (the holder is looked for among the characters and players when it isn't known).
        /// </summary>
        public void Release()
        {
            Lists.Items.Remove(this);
            Room = null;
            if (carriedBy == null)
            {
                carriedBy = Lists.Characters.Find(ch => ch.Carrying.Contains(this))
                    ?? Lists.Players.Find(ch => ch.Carrying.Contains(this));
            }
            if (carriedBy != null)
            {
                carriedBy.Carrying.Remove(this);
                carriedBy = null;
            }
        }

        public Script CreateScript(ScriptCode code, String trigger)
        {
            return new ItemScript(code, trigger);
        }

        public override string ToString()
        {
            return shortDescr;
        }

        /// <summary>
        /// The template is saved by id and looked up again on load.
        /// </summary>
        [XmlElement("Index")]
        public UInt32 XmlIndex
        {
            get { return index != null ? index.Id : 0; }
            set { index = Lists.ItemIndexes[value]; }
        }
    }
}
