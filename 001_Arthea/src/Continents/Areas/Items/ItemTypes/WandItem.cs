/*
 * Wand kind; its level, charges and spell come from BaseWandOrStaff.
 */
namespace Arthea.Continents.Areas.Items.ItemTypes
{
    public class WandItem : BaseWandOrStaff
    {
    }
}
