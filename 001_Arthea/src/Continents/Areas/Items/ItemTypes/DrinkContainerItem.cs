/*
 * Drink container kind: total capacity, amount left and the liquid's name.
 */
namespace Arthea.Continents.Areas.Items.ItemTypes
{
    public class DrinkContainerItem : ItemType
    {
        private int liquidTotal;
        /// <summary>
        /// The setters accept any value, so LiquidLeft is not bounded by LiquidTotal here.
        /// </summary>
        private int liquidLeft;
        private string liquid;

        public int LiquidTotal
        {
            get { return liquidTotal; }
            set { liquidTotal = value; }
        }

        public int LiquidLeft
        {
            get { return liquidLeft; }
            set { liquidLeft = value; }
        }

        public string Liquid
        {
            get { return liquid; }
            set { liquid = value; }
        }
    }
}
