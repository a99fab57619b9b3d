/*
 * Declares the At, On and In placements for furniture.
 */
namespace Arthea.Continents.Areas.Items.ItemTypes
{
	public enum FurnitureType
	{
		At,
		On,
		In
	}
}
