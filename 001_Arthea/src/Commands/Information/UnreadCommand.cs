/*
 * Singleton command, reached through Instance, that reports how many notes the player has not read
 * on their current board.
 */
using System;

namespace Arthea.Commands.Information
{
	public class UnreadCommand : Command
	{
		private static readonly UnreadCommand instance = new UnreadCommand();
		public static UnreadCommand Instance
		{
			get { return instance; }
		}

		private UnreadCommand()
			: base("unread", "Displays how many unread notes you have.")
		{

		}

		public override void Process(Connections.Players.Player player, String argument)
		{
			player.WriteLine("You have {0} unread notes on the {1} board.", player.Board.CountUnreadNotes(player), player.Board);
		}
	}
}
