using System;

namespace Arthea.Commands
{
	/// <summary>
	/// The quit command allows a player to safely quit the game.  The player is saved and the link
	/// is closed as the connection state is set.
	/// </summary>
	public class QuitCommand : Command
	{
		public QuitCommand()
			: base("quit", "Quits the game.")
		{

		}

		public override void Process(Connections.Players.Player player, String argument)
		{
			// The steps below use Connection, so a player without one is left untouched.
			if (player.Connection == null)
				return;

			Log.Info("{0} has quit.", player.Name);
			player.Act(null, null, 16, "$n has quit.");

			// Adds this session to Played before Save, so the saved total includes it.
			player.Played = player.Played.Add(DateTime.Now.Subtract(player.Login));

			player.Save();
			player.WriteLine("Good-bye!");
			player.Connection.Wait = 100;
			player.Connection.State = Connections.Enums.ConnectionState.Disconnected;
		}
	}
}
