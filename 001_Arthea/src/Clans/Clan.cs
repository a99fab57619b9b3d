using System.Collections.Generic;
using System.Xml.Serialization;
using Arthea.Connections.Players;

namespace Arthea.Clans
{
    /// <summary>
    /// A clan, saved under lib/clan/ by ClanList; its online members are not saved.
    /// </summary>
    public class Clan
    {
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        private string name;

        [XmlIgnore]
        public List<Player> Members
        {
            get { return members; }
        }
        private readonly List<Player> members = new List<Player>();

        public override string ToString()
        {
            return name;
        }
    }
}
