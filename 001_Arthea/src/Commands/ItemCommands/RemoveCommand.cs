namespace Arthea.Commands.ItemCommands
{
    /// <summary>
    /// Remove command.
    /// </summary>
    public class RemoveCommand : Command
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public RemoveCommand()
            : base("remove", "removes an item you are wearing")
        {
        }

        /// <summary>
        /// Process the command.
        /// </summary>
        /// <param name="player">The player object.</param>
        /// <param name="argument">The arguments passed to the command.</param>
        public override void Process(Connections.Players.Player player, String argument)
        {
            // With no argument the player is prompted and nothing is searched.
            if (!argument)
            {
                player.WriteLine("Remove what?");
                return;
            }

            // GetEquip only finds worn items, so an item that is carried but not worn reports "not
            // wearing".
            Continents.Areas.Items.Item item = player.GetEquip(argument);

            if (item == null)
            {
                player.WriteLine("You are not wearing a {0}.", argument);
                return;
            }

            // The item is unequipped before the message, which formats it with its ToString.
            player.UnEquip(item);
            player.WriteLine("You remove {0}.", item);
        }
    }
}
