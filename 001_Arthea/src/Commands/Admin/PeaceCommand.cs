/*
 * Admin command that ends fighting in the issuer's room: each character there with a Fighting
 * target has it cleared, other players so affected are told who imposed peace, and the issuer gets
 * a confirmation.
 */
using System;
using Arthea.Continents.Areas.Characters;
using Arthea.Connections.Players;
using Arthea.Globals;

namespace Arthea.Commands.Admin {
	
	public class PeaceCommand : Command {
		public PeaceCommand()
			: base( "peace", "stops all fighting in a room", Levels.Admin ) {
		}

		public override void Process( Player player, String argument ) {
			foreach ( Character rch in player.Room.Characters ) {
				if ( rch.Fighting != null ) {
					rch.Fighting = null;

					// The issuer is skipped here and gets only the closing line, even if they were
					// fighting too.
					if ( rch is Player && rch != player ) {
						( rch as Player ).WriteLine( "{0} imposes peace upon you.", player );
					}
				}
			}

			player.WriteLine( "You command peace in your presence." );
		}
	}
}
