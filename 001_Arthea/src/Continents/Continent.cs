using System.Collections.Generic;
using System.Xml.Serialization;
using Arthea.Continents.Areas;
using Arthea.Continents.Areas.Rooms.Enums;

namespace Arthea.Continents
{
    /// <summary>
    /// A group of areas, saved under lib/continent/; areas join it again by name when they load.
    /// </summary>
    public class Continent
    {
        [XmlIgnore]
        public List<Area> Areas
        {
            get { return areas; }
        }
        private readonly List<Area> areas = new List<Area>();

        /// <summary>
        /// Room type given to new areas of this continent.
        /// </summary>
        public RoomType DefaultAreaType
        {
            get { return defaultAreaType; }
            set { defaultAreaType = value; }
        }
        private RoomType defaultAreaType;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        private string name;

        public override string ToString()
        {
            return name;
        }
    }
}
