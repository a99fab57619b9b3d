/*
 * Command that equips a carried item in its default wear location, first removing whatever already
 * occupies that location. The checks run in order: an argument is given, an item is carried under
 * that name, it is not already worn, and its default location is not None.
 */
using System;
using Arthea.Connections.Players;
using Arthea.Continents.Areas.Items.Enums;

namespace Arthea.Commands.ItemCommands
{
    public class WearCommand : Command
    {
        public WearCommand( )
            : base("wear", "equips an item you are holding")
        {
            /* empty */
        }


        #region Overwrites
        public override void Process( Player player, String argument )
        {
            if (argument.IsEmpty)
            {
                player.WriteLine("Wear what?");
                return;
            }

            var item = player.Carrying.FindName(argument);
            if (item == null)
            {
                player.WriteLine("You aren't carrying that.");
                return;
            }
            if (item.WearLocation != WearLocation.None)
            {
                player.WriteLine("You are already wearing {0}.", item);
                return;
            }
            if (item.DefaultWearLocation == WearLocation.None)
            {
                player.WriteLine("You can't wear that.");
                return;
            }

            // Only one item is kept per location: an item already in the same slot is unequipped
            // before the new one is equipped.
            var worn = player.Carrying.FindWearLoc(item.DefaultWearLocation);
            if (worn != null)
            {
                player.UnEquip(worn);
                player.WriteLine("You remove {0}.", worn);
            }

            player.Equip(item);
            // The message depends on the location Equip left on the item. Hold gets its own
            // wording, and other locations are named through Enum.GetName.
            if (item.WearLocation == WearLocation.Hold)
                player.WriteLine("You hold {0}.", item);
            else
                player.WriteLine("You wear {0} on your {1}.", item, Enum.GetName( typeof (WearLocation), item.WearLocation ));
        }

        #endregion
    }
}
