/*
 * Money kind of item, holding an unsigned gold amount, 0 or more.
 */
namespace Arthea.Continents.Areas.Items.ItemTypes
{
    public class MoneyItem : ItemType
    {
        private uint gold;

        public uint Gold
        {
            get { return gold; }
            set { gold = value; }
        }
    }
}
