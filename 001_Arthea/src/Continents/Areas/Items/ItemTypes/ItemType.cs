namespace Arthea.Continents.Areas.Items.ItemTypes
{
    using System.Xml.Serialization;

    /// <summary>
    /// The kind of an item with its kind's values; the XmlInclude attributes let every kind load
    /// from XML.
    /// </summary>
    [XmlInclude(typeof(ArmorItem)),
     XmlInclude(typeof(ContainerItem)),
     XmlInclude(typeof(DrinkContainerItem)),
     XmlInclude(typeof(FoodItem)),
     XmlInclude(typeof(FurnitureItem)),
     XmlInclude(typeof(MoneyItem)),
     XmlInclude(typeof(PillItem)),
     XmlInclude(typeof(PortalItem)),
     XmlInclude(typeof(PotionItem)),
     XmlInclude(typeof(ScrollItem)),
     XmlInclude(typeof(StaffItem)),
     XmlInclude(typeof(WandItem)),
     XmlInclude(typeof(WeaponItem))]
    public abstract class ItemType
    {
    }
}
