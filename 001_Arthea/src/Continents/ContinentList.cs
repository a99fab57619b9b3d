using System;
using System.Collections.Generic;
using System.IO;
using Arthea.Globals;
using Arthea.Util;

namespace Arthea.Continents
{
    /// <summary>
    /// All continents, one file each in the continent directory.
    /// </summary>
    public class ContinentList : List<Continent>
    {
        /// <summary>
        /// The continent of that name, else the first whose name starts with it; null for an empty
        /// name.
        /// </summary>
        public Continent FindName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            return Find(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase))
                ?? Find(c => new String(name).IsPrefixOf(c.Name));
        }

        public void Load()
        {
            foreach (FileInfo file in Persistance.GetDirectoryXmlFiles(Paths.ContinentDir))
            {
                Add(Persistance.Load<Continent>(file.FullName));
            }
            Log.Info("Loaded {0} continents.", Count);
        }

        public void Save()
        {
            foreach (Continent continent in this)
            {
                Persistance.Save(Paths.ContinentDir + Persistance.MakeFileName(continent.Name), continent);
            }
        }
    }
}
