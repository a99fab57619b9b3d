using System;
using System.Collections.Generic;
using System.IO;
using Arthea.Globals;
using Arthea.Util;

namespace Arthea.Clans
{
    /// <summary>
    /// All clans, one file each in the clan directory.
    /// </summary>
    public static class ClanList
    {
        private static readonly List<Clan> clans = new List<Clan>();

        /// <summary>
        /// The clan of that name, else the first whose name starts with it; null for an empty name.
        /// </summary>
        public static Clan FindName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            return clans.Find(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase))
                ?? clans.Find(c => new String(name).IsPrefixOf(c.Name));
        }

        public static void Load()
        {
            foreach (FileInfo file in Persistance.GetDirectoryXmlFiles(Paths.ClanDir))
            {
                clans.Add(Persistance.Load<Clan>(file.FullName));
            }
            Log.Info("Loaded {0} clans.", clans.Count);
        }

        public static void Save()
        {
            foreach (Clan clan in clans)
            {
                Persistance.Save(Paths.ClanDir + Persistance.MakeFileName(clan.Name), clan);
            }
        }
    }
}
