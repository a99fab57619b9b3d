using System;
using System.Collections.Generic;
using System.IO;

using Arthea.Continents.Areas.Characters;
using Arthea.Continents.Areas.Items;
using Arthea.Continents.Areas.Rooms;
using Arthea.Globals;
using Arthea.Util;

namespace Arthea.Continents.Areas
{
    /// <summary>
    /// All areas, one file each in the area directory.
    /// </summary>
    public class AreaList : List<Area>
    {
        /// <summary>
        /// The area whose id range holds the id, or null.
        /// </summary>
        public Area FindById(UInt32 id)
        {
            return Find(area => area.BaseId <= id && id <= area.MaxId);
        }

        /// <summary>
        /// The lowest block of size ids, from 1 up, that overlaps no area, as (first, last).
        /// </summary>
        public KeyValuePair<UInt32, UInt32> FindFreeIdRange(int size)
        {
            UInt32 first = 1;
            Area overlap;
            while ((overlap = Find(area => area.BaseId <= first + size - 1 && first <= area.MaxId)) != null)
            {
                first = overlap.MaxId + 1;
            }
            return new KeyValuePair<UInt32, UInt32>(first, first + (UInt32)size - 1);
        }

        /// <summary>
        /// Loads every area file and attaches the area with its rooms, item templates and creature
        /// templates.
        /// </summary>
        public void Load()
        {
            foreach (FileInfo file in Persistance.GetDirectoryXmlFiles(Paths.AreaDir))
            {
                Area area = Persistance.Load<Area>(file.FullName);
                area.FileName = Path.GetFileNameWithoutExtension(file.Name);
                area.Attach();
                foreach (Room room in area.Rooms.Values)
                {
                    room.Attach();
                }
                foreach (ItemIndex item in area.Items.Values)
                {
                    item.Attach();
                }
                foreach (CharIndex ch in area.Characters.Values)
                {
                    ch.Attach();
                }
            }
            Log.Info("Loaded {0} areas.", Count);
        }

        public void Save()
        {
            // A creature template joins its area's list only when its Area is first read.
            foreach (CharIndex ch in Lists.CharIndexes.Values)
            {
                if (ch.Area == null)
                {
                    Log.Bug("Creature {0} is in no area.", ch.Id);
                }
            }
            foreach (Area area in this)
            {
                area.Save();
            }
        }
    }
}
