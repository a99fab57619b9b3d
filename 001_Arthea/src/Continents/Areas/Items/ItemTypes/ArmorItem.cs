/*
 * Armor kind of item, holding one armor value with no range check.
 */
namespace Arthea.Continents.Areas.Items.ItemTypes
{
    public class ArmorItem : ItemType
    {
        private int armor;

        public int Armor
        {
            get { return armor; }
            set { armor = value; }
        }
    }
}
