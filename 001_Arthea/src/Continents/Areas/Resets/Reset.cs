namespace Arthea.Continents.Areas.Resets
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Reset objects are used for creating and resetting characters/items.
    /// </summary>
    [XmlInclude(typeof(ContainerReset)),
     XmlInclude(typeof(EquipReset)),
     XmlInclude(typeof(RoomReset)),
     XmlInclude(typeof(ItemReset)),
     XmlInclude(typeof(CharReset))]
    [Serializable]
    public abstract class Reset
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        protected Reset()
        {
        }
    }
}
