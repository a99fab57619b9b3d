namespace Arthea.Commands.Admin
{
    using Connections.Players;
    using Globals;

    /// <summary>
    /// Admin command.
    /// </summary>
    public class AdminLockCommand : Command
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public AdminLockCommand()
            : base("adminlock", "Blocks player connections", Levels.Admin)
        {
        }

        /// <summary>
        /// Process the command.
        /// </summary>
        /// <param name="player">The player object.</param>
        /// <param name="argument">The arguments passed to the command.</param>
        public override void Process(Player player, String argument)
        {
            // Each use flips the lock. The message adds "de" when the lock ends up off.
            Server.Config.AdminLock = !Server.Config.AdminLock;
            player.WriteLine("Admin lock {0}activated.", Server.Config.AdminLock ? "" : "de");
        }
    }
}
