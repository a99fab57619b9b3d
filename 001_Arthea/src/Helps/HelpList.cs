using System.Collections.Generic;
using Arthea.Globals;
using Arthea.Util;

namespace Arthea.Helps
{
    /// <summary>
    /// The helps of the game, kept in lib/help.xml.
    /// </summary>
    public class HelpList : List<Help>
    {
        public static HelpList Load()
        {
            return Persistance.LoadIfExists<HelpList>(Paths.HelpFile);
        }

        public void Save()
        {
            Persistance.Save(Paths.HelpFile, this);
        }
    }
}
