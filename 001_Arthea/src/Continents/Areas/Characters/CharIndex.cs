/*
 * Describes a character prototype: an id inside its area's range, a shop, scripts and act flags,
 * built on BaseCharacter. Attach puts it in Lists.CharIndexes and attaches each script's code;
 * Release takes it out of its area and that list, and the finalizer calls Release. The Area
 * property finds the owning area from the id the first time it is read and adds the prototype to
 * that area's character list. Create makes a new prototype under the next free id of the player's
 * area and opens it in the editor.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;

using Arthea.Connections;
using Arthea.Connections.Players;
using Arthea.Continents.Areas.Characters.Enums;
using Arthea.Continents.Areas.Items;
using Arthea.Continents.Areas.Rooms;
using Arthea.Creation.Attributes;
using Arthea.Globals;
using Arthea.Scripts;
using Arthea.Scripts.Interfaces;
using Arthea.Util;

namespace Arthea.Continents.Areas.Characters
{
    public class CharIndex : BaseCharacter, IScriptable
    {
        public CharIndex(UInt32 id, Byte level, string name, string shortDescr, string roomDescr)
            : base(level, name)
        {
            Id = id;
            ShortDescr = shortDescr;
            RoomDescr = roomDescr;
        }

        /// <summary>
        /// Copies every instance field of this class, private ones included, by reflection;
        /// reference fields such as scripts and shop end up shared with the source, while the
        /// flags get an object of their own. The copy is not finalized, so collecting it never
        /// touches the lists.
        /// </summary>
        public CharIndex(CharIndex from)
            : base(from)
        {
            // Private fields are included, so the cached area and the id are copied too.
            FieldInfo[] fields = typeof(CharIndex).GetFields(
                BindingFlags.Instance
                | BindingFlags.Public
                | BindingFlags.NonPublic);
            foreach (FieldInfo fi in fields)
            {
                fi.SetValue(this, fi.GetValue(from));
            }
            // Because only the bits are copied, setting a flag on the copy leaves the source's
            // flags unchanged.
            flags = new ActFlags { Bits = from.flags.Bits };
            GC.SuppressFinalize(this);
        }

        public CharIndex(Byte level, string name)
            : base(level, name)
        { }

        public CharIndex()
        { }

        ~CharIndex()
        {
            Release();
        }

        public override Area Area
        {
            get
            {
                // The lookup runs only while no area is cached; once found, later reads return the
                // cached area even if Id changes. A failed lookup leaves null, so the next read
                // tries again.
                if (area == null)
                {
                    Area newArea = Lists.Areas.FindById(id);
                    if (newArea != area)
                    {
                        if (area != null)
                        {
                            area.Characters.Remove(this);
                        }
                        // ContainsKey on the id keeps a second prototype with the same id out of
                        // the area's list.
                        if ((newArea != null) &&
                            !newArea.Characters.ContainsKey(id))
                        {
                            newArea.Characters.Add(this);
                        }
                    }
                    area = newArea;
                }
                return area;
            }
        }
        private Area area;

        [EditShow]
        public UInt32 Id
        {
            get { return id; }
            set { id = value; }	
        }
        private UInt32 id;

        /// <summary>
        /// Gets or sets the shop for the character.
        /// </summary>
        public Shop Shop
        {
            get { return shop; }
            set { shop = value; }
        }
        private Shop shop;

        public ScriptList Scripts
        {
            get { return scripts; }
            set { scripts = value; }
        }
        private ScriptList scripts = new ScriptList();      

        public override CharFlags Flags
        {
            get { return flags; }
            // Copies the bits into the existing ActFlags, as the field is readonly; the assigned
            // object itself is not kept.
            set { flags.Bits = value.Bits; }
        }
        private readonly ActFlags flags = new ActFlags();        

        /// <summary>
        /// Creates a new character index.
        /// </summary>
        public static void Create(Player player, String argument)
        {
            // 0 from GetNextCharId means the area's id range is full.
            UInt32 vNum = player.Room.Area.GetNextCharId();
            if (vNum == 0)
            {
                player.WriteLine("No more characters available in this area.");
            }
            else
            {
                CharIndex charIndex = new CharIndex();
                // Name and short description both start as the argument, and the room text reads
                // like "guard is here."
                charIndex.Name = charIndex.ShortDescr = argument;
                charIndex.RoomDescr = string.Format("{0} is here.", charIndex.Name);
                charIndex.Id = vNum;
                charIndex.Attach();
                // Adding to the area raises its count, so the next GetNextCharId returns the
                // following id.
                player.Room.Area.Characters.Add(charIndex);
                player.WriteLine("Character created.");
                player.Connection.Edit(charIndex);
            }
        }

        public override void Attach()
        {
            Lists.CharIndexes.Add(this);
            foreach (Script script in scripts)
            {
                script.Code.Attach();
            }
        }

        public override void Release()
        {
            // Only a cached area is touched; if Area was never read, no area list is changed.
            if (area != null)
            {
                area.Characters.Remove(this);
                area = null;
            }
            Lists.CharIndexes.Remove(this);
        }

        public override string ToString()
        {
            // Text form is the numeric id, for example 105.
            return id.ToString();
        }
    }
}
