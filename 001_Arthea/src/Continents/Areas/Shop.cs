/*
 * Holds a shop's buy and sell profit values and its opening and closing hours, and lets the online
 * editor change any of them by name through CustomEdit.
 */
namespace Arthea.Continents.Areas
{
    using Connections.Players;
    using Creation;
    using Creation.Interfaces;

    /// <summary>
    /// Stores the settings of a shop.
    /// </summary>
    public class Shop : ICustomEdit
    {
        private short profitBuy;
        private short profitSell;
        private short openHour;
        private short closeHour;

        public short ProfitBuy
        {
            get { return profitBuy; }
            set { profitBuy = value; }
        }

        public short ProfitSell
        {
            get { return profitSell; }
            set { profitSell = value; }
        }

        public short OpenHour
        {
            get { return openHour; }
            set { openHour = value; }
        }

        public short CloseHour
        {
            get { return closeHour; }
            set { closeHour = value; }
        }

        public void CustomEdit(Player player, OlcField editor, String argument)
        {
            // With no argument, prints the member names Olc reports for Shop as the syntax and
            // edits nothing.
            if (!argument)
            {
                player.WriteLine("Syntax: ");

                foreach (var mi in Olc.GetAllMembers(typeof(Shop), false))
                {
                    player.WriteLine("\t{0} <value>", mi.Name);
                }

                return;
            }

            // FirstArg takes the member name off the argument, so Edit gets only the rest; for
            // example, "OpenHour 8" selects OpenHour and passes "8".
            var field = new OlcField(editor.Value, Olc.GetMember(typeof(Shop), argument.FirstArg()));

            field.Edit(player, argument);
        }
    }
}
