/*
 * Keeps one area of the world: its rooms, character and item prototypes, resets, id range and
 * owning clan and continent, saved to XML through Persistance. Attach puts an area in its
 * continent's list and in the global Lists.Areas, and Release, which the finalizer also runs,
 * takes it out again. Create and CreateDefaultArea build a new area with a first room, and the
 * GetNext*Id methods hand out ids inside the BaseId to MaxId range. Update is called repeatedly
 * and counts Age, running the resets once the area is old enough and then starting over at zero.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

using Arthea.Clans;
using Arthea.Connections;
using Arthea.Connections.Players;
using Arthea.Continents.Areas.Characters;
using Arthea.Continents.Areas.Items;
using Arthea.Continents.Areas.Resets;
using Arthea.Continents.Areas.Rooms;
using Arthea.Continents.Areas.Rooms.Enums;
using Arthea.Creation;
using Arthea.Creation.Attributes;
using Arthea.Globals;
using Arthea.Util;

namespace Arthea.Continents.Areas
{
    public class Area
    {
        public Area(Continent continent, string name)
        {
            this.Continent = continent;
            this.name = name;
        }

        public Area() { }

        /// <summary>
        /// Finalization calls Release, so the area is removed from its continent's list and from
        /// Lists.Areas.
        /// </summary>
        ~Area()
        {
            Release();
        }

        /// <summary>
        /// Age of the area. Turns at 30. Not saved.
        /// </summary>
        [XmlIgnore]
        public Int16 Age
        {
            get { return age; }
            set { age = value; }
        }
        private Int16 age;

        /// <summary>
        /// Lowest id of the area's range; Id returns it, and the first room made by Create takes
        /// it.
        /// </summary>
        public UInt32 BaseId
        {
            get { return baseId; }
            set { baseId = value; }
        }
        private UInt32 baseId;

        /// <summary>
        /// Highest id of the range, inclusive: the GetNext*Id methods treat MaxId - BaseId + 1 ids
        /// as the capacity.
        /// </summary>
        public UInt32 MaxId
        {
            get { return maxId; }
            set { maxId = value; }
        }
        private UInt32 maxId;

        /// <summary>
        /// List of rooms in this area.
        /// </summary>
        [EditIgnore]
        public RoomList Rooms
        {
            get { return rooms; }
            set { rooms = value; }
        }
        private RoomList rooms = new RoomList();

        /// <summary>
        /// List of mobs in this area.
        /// </summary>
        [EditIgnore]
        public CharIndexList Characters
        {
            get { return characters; }
            set { characters = value; }
        }
        private CharIndexList characters = new CharIndexList();

        /// <summary>
        /// Clan owning the area.
        /// </summary>
        [CustomEdit("EditClan")]
        [XmlIgnore]
        public Clan Clan
        {
            get { return clan; }
            set { clan = value; }
        }
        private Clan clan;

        /// <summary>
        /// Continent area is in.
        /// </summary>
        [CustomEdit("EditContinent")]
        [XmlIgnore]
        public Continent Continent
        {
            get { return continent; }
            set
            {
                // Assigning a non-null continent also replaces DefaultRoomType with that
                // continent's DefaultAreaType; null leaves the room type as it was.
                continent = value;
                if (continent != null)
                {
                    defaultRoomType = continent.DefaultAreaType;
                }
            }
        }
        private Continent continent;

        /// <summary>
        /// Credits for builder/author of area.
        /// </summary>
        public string Credits
        {
            get { return credits; }
            set { credits = value; }
        }
        private string credits;

        /// <summary>
        /// Default Area type.
        /// </summary>
        public RoomType DefaultRoomType
        {
            get { return defaultRoomType; }
            set { defaultRoomType = value; }
        }
        private RoomType defaultRoomType;

        /// <summary>
        /// Description for area.
        /// </summary>
        public string Description
        {
            get { return description; }
            set { description = value; }
        }
        private string description;

        /// <summary>
        /// File name off of the main area path for the area.
        /// </summary>
        [XmlIgnore]
        public string FileName
        {
            // The stored name is relative; the getter prepends Paths.AreaDir, so "void.xml" reads
            // back as AreaDir followed by "void.xml".
            get { return Paths.AreaDir + fileName; }
            set
            {
                // Null and empty are rejected with an exception, so once set the area always keeps
                // some file name.
                if (string.IsNullOrEmpty(value))
                {
                    throw new Exception("File name cannot be empty.");
                }
                // FileName here still reads the old name, so an existing saved file is moved to
                // the new name before the field changes; before the first assignment the old name
                // is null and the getter yields just the directory.
                if (Persistance.XmlFileExists(FileName) && fileName != value)
                {
                    File.Move(Persistance.XmlFileName(FileName),
                        Persistance.XmlFileName(Paths.AreaDir + value));
                }
                fileName = value;
            }
        }
        private string fileName;

        /// <summary>
        /// Flags of the area.
        /// </summary>
        public AreaFlags Flags
        {
            get { return flags; }
            set { flags = value; }
        }
        private AreaFlags flags = new AreaFlags();

        /// <summary>
        /// Gets the ID of the 99 range the area belongs to.
        /// </summary>
        public UInt32 Id
        {
            // Read-only alias of BaseId; having no setter, XmlSerializer does not write it back on
            // load.
            get { return baseId; }
        }

        /// <summary>
        /// Items in this area.
        /// </summary>
        [EditIgnore]
        public ItemIndexList Items
        {
            get { return items; }
            set { items = value; }
        }
        private ItemIndexList items = new ItemIndexList();

        /// <summary>
        /// Name of the area.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        private string name;

        /// <summary>
        /// How many players are in this area now.
        /// </summary>
        [XmlIgnore]
        public Int16 Players
        {
            get { return players; }
            set { players = value; }
        }
        private Int16 players;

        /// <summary>
        /// List of resets for this area.
        /// </summary>
        [EditIgnore]
        public ResetList Resets
        {
            get { return resets; }
            set { resets = value; }
        }
        private ResetList resets = new ResetList();

        /// <summary>
        /// How long this area goes between resets.
        /// </summary>
        public Int16 ResetTime
        {
            get { return resetTime; }
            set { resetTime = value; }
        }
        /// <summary>
        /// Updates between resets for an empty area; with players present Update resets at half
        /// this, integer-divided, so 30 gives 15.
        /// </summary>
        private Int16 resetTime = 30;

        [XmlElement("Clan")]
        public string XmlClan
        {
            get
            {
                // Saved as the clan's name, or as an empty string when the area has no clan.
                if (clan == null)
                {
                    return string.Empty;
                }
                return clan.Name;
            }
            // On load the name is looked up through ClanList.FindName and the result stored as the
            // clan.
            set { clan = ClanList.FindName(value); }
        }

        [XmlElement("Continent")]
        public string XmlContinent
        {
            get
            {
                if (continent != null)
                {
                    return continent.Name;
                }
                return string.Empty;
            }
            // Writes the field directly instead of going through Continent, so loading neither
            // overwrites the saved DefaultRoomType nor adds the area to the continent's list;
            // Attach does the latter.
            set { continent = Lists.Continents.FindName(value); }
        }

        /// <summary>
        /// Creates an area for a player.
        /// </summary>
        /// <param name="player">Player to create area for.</param>
        /// <param name="argument">Name of area.</param>
        public static void Create(Player player, String argument)
        {
            // The new area goes on the continent of the player's current area.
            Area area = new Area(player.Room.Area.Continent, argument);
            // The file is named after the area count before this area is attached, so with four
            // areas loaded it becomes area4.
            area.FileName = string.Format("area{0}",
                Lists.Areas.Count);
            area.Credits = player.Name;
            // Asks the global list for a free range of 99 ids and takes its two ends as BaseId and
            // MaxId.
            KeyValuePair<UInt32, UInt32> range = Lists.Areas.FindFreeIdRange(99);
            area.BaseId = range.Key;
            area.MaxId = range.Value;
            if (area.Continent != null)
            {
                area.DefaultRoomType = area.Continent.DefaultAreaType;
            }
            // Registered with its continent and Lists.Areas before the first room is made.
            area.Attach();
            Room room = new Room();
            room.Name = area.Name;
            // The room takes BaseId, the first id of the range, and the area's default room type.
            room.Id = area.baseId;
            room.Type = area.defaultRoomType;
            room.Attach();
            // The creator is moved into the new room and then put straight into the editor for the
            // area.
            player.Room = room;
            player.WriteLine("Area created.");
            player.Connection.Edit(area);
        }

        public static void CreateDefaultArea()
        {
            Area theVoid = new Area(null, "The Void");
            // The default area holds ids 1 to 99; its room, character prototype and item prototype
            // all use id 1.
            theVoid.baseId = 1;
            theVoid.MaxId = 99;
            theVoid.Attach();
            // Set after Attach; the setter only moves a file when one already exists under the old
            // name.
            theVoid.FileName = "void.xml";

            Room room = new Room(1, "Limbo", "You are floating in darkness.");
            room.Attach();

            CharIndex charIndex = new CharIndex(1, 1, "soul lost", "a lost soul", "Another soul is here looking lost.");
            charIndex.Attach();

            ItemIndex itemIndex = new ItemIndex(1, 1, "book", "the arthea history book", "A thick leather book floats here.");
            itemIndex.Attach();

            // The resets tie the book and the lost soul to Limbo; they run the next time Update
            // triggers resets.
            theVoid.Resets.Add(new ItemReset(room, itemIndex, 1));
            theVoid.Resets.Add(new CharReset(room, charIndex, 1));
        }

        public static void EditClan(Player player, OlcField editor, String argument)
        {
            Clan clan = ClanList.FindName(argument);
            if (clan == null)
            {
                player.WriteLine("No such clan.");
                return;
            }
            // The value goes through the editor's field rather than straight into the area's Clan.
            editor.Value = clan;
            player.WriteLine("Clan set to {0}.", clan.Name);
        }

        public static void EditContinent(Player player, OlcField editor, String argument)
        {
            Continent continent = Lists.Continents.FindName(argument);
            if (continent == null)
            {
                player.WriteLine("No such continent.");
                return;
            }
            // The area moves to the new continent's list, as Attach puts it there at boot.
            Area area = (Area)editor.BaseObj;
            // Leaves the old continent's list first so the area is listed under only one
            // continent.
            if (area.Continent != null)
                area.Continent.Areas.Remove(area);
            editor.Value = continent;
            continent.Areas.Add(area);
            player.WriteLine("Continent set to {0}.", continent.Name);
        }

        public void Attach()
        {
            if (continent != null)
            {
                // Without a continent the area is only in the global list.
                continent.Areas.Add(this);
            }
            Lists.Areas.Add(this);
        }

        public UInt32 GetNextCharId()
        {
            // Full once the count fills the range BaseId to MaxId; with BaseId 100 and five
            // creatures the next id is 105.
            if (characters.Count == maxId - baseId + 1)
            {
                return 0;
            }
            return baseId + (UInt32)characters.Count;
        }

        /// <summary>
        /// Same capacity rule as GetNextCharId, counted over item prototypes; 0 means the range is
        /// full.
        /// </summary>
        public UInt32 GetNextItemId()
        {
            if (items.Count == maxId - baseId + 1)
            {
                return 0;
            }
            return baseId + (UInt32)items.Count;
        }

        public UInt32 GetNextRoomId()
        {
            // Same rule counted over rooms: 0 once the rooms fill the range.
            if (rooms.Count == maxId - baseId + 1)
            {
                return 0;
            }
            return baseId + (UInt32)rooms.Count;
        }

        public void Release()
        {
            if (continent != null)
            {
                continent.Areas.Remove(this);
            }
            // Removed from the global list whether or not a continent was set.
            Lists.Areas.Remove(this);
        }

        public void Save()
        {
            // Writes the area through Persistance under the directory-qualified FileName.
            Persistance.Save(FileName, this);
        }

        public override string ToString()
        {
            return name;
        }

        /// <summary>
        /// Updates the area.
        /// </summary>
        public void Update(bool force)
        {
            // Resets always run during boot or when forced; otherwise Age advances on every
            // update, and an area with players resets at half its reset time.
            if ((Server.State == ServerState.Booting)
                || force
                || (((++age >= resetTime/2)
                && (players > 0))
                || (age >= resetTime)))
            {
                // Runs every reset in the list, then restarts Age. Because of short-circuit
                // evaluation Age is not incremented on a boot or forced call. Example with
                // ResetTime 30: an occupied area resets when Age reaches 15, an empty one at 30.
                resets.Update();
                age = 0;
            }
        }
    }
}
