/*
 * Admin command that logs the issuer's name, announces the shutdown through Act with flag value
 * 16UL, confirms to the issuer, and sets the server state to Stopped.
 */
using Arthea.Connections.Players;
using Arthea.Continents.Areas.Characters;
using Arthea.Globals;

namespace Arthea.Commands.Admin {
	
	public class ShutdownCommand : Command {
		public ShutdownCommand()
			: base( "shutdown", "shuts down the game", Levels.Admin ) {
		}

		public override void Process( Player player, String argument ) {
			// End the game...
			Log.Info( "Shutdown by {0}...", player.Name );
			player.Act( null, null, 16UL, "$n has initiated a shutdown." );
			player.WriteLine( "Shutdown activated." );
			// Messages are sent before this assignment, so they go out while the server is still
			// in its running state.
			Arthea.Server.State = ServerState.Stopped;
		}
	}
}
