namespace Arthea.Commands.ItemCommands
{
    using Arthea.Continents.Areas.Items.Enums;

    using System;
    using Connections.Players;

    /// <summary>
    /// Displays a list of the player's equipment.
    /// </summary>
    public class EquipmentCommand : Command
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public EquipmentCommand()
            : base("equipment", "displays what you are wearing")
        {
        }

        /// <summary>
        /// Process the command.
        /// </summary>
        /// <param name="player">The player object.</param>
        /// <param name="argument">The arguments passed to the command.</param>
        public override void Process(Player player, Arthea.String argument)
        {
            // Goes through every wear location in enum order. None is skipped because it is not a
            // slot.
            foreach (WearLocation wl in Enum.GetValues(typeof(WearLocation)))
            {
                if (wl == WearLocation.None)
                {
                    continue;
                }

                player.Write("~W<~Y{0,-12}~W> ", Enum.GetName(typeof(WearLocation), wl));

                var item = player.Carrying.FindWearLoc(wl);

                // An empty slot still gets a line, reading "Nothing".
                player.WriteLine(item == null ? "Nothing" : item.ShortDescr);
            }
        }
    }
}
