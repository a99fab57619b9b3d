/*
 * Saves the caller's own character, unless the caller has the Save admin power and gave an
 * argument; then "world" saves the server and anything else shows syntax.
 */
using System;
using Arthea.Connections.Players;

namespace Arthea.Commands {
	
	public class SaveCommand : Command {
		public SaveCommand()
			: base( "save", "saves your character", 1 ) {
		}

		public override void Process( Player player, String argument ) {
			// Players without the Save power always save only themselves, whatever argument they
			// give.
			if (!argument || !player.AdminPowers[Powers.Save] ) {
				player.Save();
				player.WriteLine( "{0} saved.", player.Name );
				return;
			}

			if ( argument == "world" ) {
				Server.Save();
				player.WriteLine( "World saved." );
				return;
			}

			Syntax( player, "world", "saves the world" );
		}
	}
}
