/*
 * Scroll kind; its level and spells come from BaseScrollPotionOrPill.
 */
namespace Arthea.Continents.Areas.Items.ItemTypes
{
    public class ScrollItem : BaseScrollPotionOrPill
    {
    }
}
