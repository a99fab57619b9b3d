/*
 * Item template: level, names, descriptions, cost, weight, condition, wear location, flags,
 * affects, kind and scripts, each with a plain getter and setter. Attach puts the template in the
 * global template list and in the area whose id range holds its id. It then attaches each script's
 * code, so scripts must be in Scripts before it runs. ItemIndexList keys templates by Id, and
 * resets look them up by that id.
 */
using System;
using System.Xml.Serialization;

using Arthea.Affects;
using Arthea.Continents.Areas.Items.Enums;
using Arthea.Continents.Areas.Items.ItemTypes;
using Arthea.Creation.Attributes;
using Arthea.Globals;
using Arthea.Scripts;
using Arthea.Scripts.Interfaces;

namespace Arthea.Continents.Areas.Items
{
    /// <summary>
    /// Template for an item; items in the world are made from it and looked up by Id.
    /// </summary>
    public class ItemIndex : IScriptable
    {
        /// <summary>
        /// Fills only the id, level and names. The rest keep their field defaults: condition 100,
        /// cost and weight 0, empty affects, flags and scripts, and a null Type.
        /// </summary>
        public ItemIndex(UInt32 id, Byte level, string name, string shortDescr, string roomDescr)
        {
            this.id = id;
            this.level = level;
            this.name = name;
            this.shortDescr = shortDescr;
            this.roomDescr = roomDescr;
        }

        public ItemIndex()
        { }

        public AffectList Affects
        {
            get { return affects; }
            set { affects = value; }
        }
        private AffectList affects = new AffectList();

        /// <summary>
        /// Percent, 100 for perfect.
        /// </summary>
        public Int32 Condition
        {
            get { return condition; }
            set { condition = value; }
        }
        /// <summary>
        /// Starts at 100, meaning perfect; the setter does not clamp, so values outside 0..100 are
        /// kept.
        /// </summary>
        private Int32 condition = 100;

        public Int32 Cost
        {
            get { return cost; }
            set { cost = value; }
        }
        private Int32 cost;

        /// <summary>
        /// Where items made from this template are worn; None when they can't be worn.
        /// </summary>
        public WearLocation DefaultWearLocation
        {
            get { return defaultWearLocation; }
            set { defaultWearLocation = value; }
        }
        private WearLocation defaultWearLocation;

        public ItemFlags Flags
        {
            get { return flags; }
            set { flags = value; }
        }
        private ItemFlags flags = new ItemFlags();

        [EditShow]
        public UInt32 Id
        {
            get { return id; }
            set { id = value; }
        }
        /// <summary>
        /// Key under which ItemIndexList stores the template; changing it after Attach leaves the
        /// old key in place.
        /// </summary>
        private UInt32 id;

        public Byte Level
        {
            get { return level; }
            set { level = value; }
        }
        private Byte level;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        private string name;

        public string RoomDescr
        {
            get { return roomDescr; }
            set { roomDescr = value; }
        }
        private string roomDescr;

        public ScriptList Scripts
        {
            get { return scripts; }
            set { scripts = value; }
        }
        private ScriptList scripts = new ScriptList();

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

        public UInt16 Weight
        {
            get { return weight; }
            set { weight = value; }
        }
        private UInt16 weight;

        /// <summary>
        /// Registers the template globally and in the area whose id range holds it, and attaches
        /// its scripts' code.
        /// </summary>
        public void Attach()
        {
            Lists.ItemIndexes.Add(this);
            // When no area is found, the template stays only in the global list; the ContainsKey
            // check keeps a second Attach from adding it to the area twice.
            Area area = Lists.Areas.FindById(id);
            if (area != null && !area.Items.ContainsKey(id))
            {
                area.Items.Add(this);
            }
            // Only scripts present at this point get their code attached; scripts added later are
            // not.
            foreach (Script script in scripts)
            {
                script.Code.Attach();
            }
        }

        public Script CreateScript(ScriptCode code, String trigger)
        {
            // Templates make ItemScript, so scripts on an item use the item variant.
            return new ItemScript(code, trigger);
        }

        public override string ToString()
        {
            // Shows the id alone, so the template appears as its number.
            return id.ToString();
        }
    }
}
