/*
 * Moves the player through the exit matching this command's name, costing one movement point, then
 * announces the arrival and shows the new room.
 */
using System;
using Arthea.Continents.Areas.Rooms.Exits;

namespace Arthea.Commands
{
	public class MoveCommand : Command
	{
		public MoveCommand(string name) : base(name, "moves your character " + name) { }

		public override void Process(Arthea.Connections.Players.Player player, String argument)
		{
			const int moveCost = 1;

			Exit exit = player.Room.Exits.FindExit(Name);
			
			if(exit == null)
			{
				player.WriteLine("You can't go in that direction.");
			}
			else if(player.Move < moveCost)
			{
				player.WriteLine("You don't have the energy.");
			}
			else
			{
				// The room is set before the Act call and the look, so both work from the
				// destination.
				player.Room = exit.ToRoom;
				player.Move -= moveCost;
				player.Act(null, null, Continents.Areas.Characters.ActFlags.ToRoom, "$n arrives from the {0}", Exit.Reverse(exit.Direction));
				LookCommand.Instance.Process(player, "");
			}
		}
	}
}
