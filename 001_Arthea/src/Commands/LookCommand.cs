/*
 * Shows a player what they see. With no argument it shows the room's name, its description (as a
 * map when the map flag is set), exits, items and other characters. With an argument it looks for
 * a matching character, then an item in the room, then one the player carries.
 */
using System;
using System.Text;
using Arthea.Connections.Colors;
using Arthea.Continents.Areas.Characters;
using Arthea.Continents.Areas.Items;
using Arthea.Continents.Areas.Rooms;
using Arthea.Continents.Areas.Rooms.Exits;
using Arthea.Connections.Players;
using Arthea.Flags;
using Arthea.Util;

namespace Arthea.Commands
{
	public class LookCommand : Command
	{
		/// <summary>
		/// One shared instance, reached through Instance since the constructor is private, lets
		/// auto-look and movement call Process directly.
		/// </summary>
		private static readonly LookCommand instance = new LookCommand();
		
		private LookCommand() : base("look", "looks at a room, character or item") { }

		public static LookCommand Instance
		{
			get
			{
				return instance;
			}
		}

		public override void Process(Player player, String argument)
		{
			if(String.IsNullOrEmpty(argument))
			{
				if(player.Room.Name != null)
				{
					player.WriteLine(CustomColor.RoomName + "{0}~x", player.Room.Name);
				}

				if(player.Flags.Has(FlagsConstants.Map))
				{
					new Map(player.Room.Description).Show(player);
				}
				else
				{
					player.WriteLine(player.Room.Description);
				}
				
				if(player.Room.Exits.Count > 0)
				{
					player.WriteLine();
					StringBuilder sb = new StringBuilder("Exits: [");
					foreach(Exit exit in player.Room.Exits.Values)
					{
						// Exits with a keyword are listed by it; others are listed by direction
						// name.
						if(!String.IsNullOrEmpty(exit.Keyword))
							sb.Append(exit.Keyword);
						else
							sb.Append(exit.Direction.ToString());
						sb.Append(" ");
					}
					// Count is above zero, so the loop appended at least one trailing space to
					// drop; "Exits: [north south " becomes "Exits: [north south]".
					sb.Remove(sb.Length - 1, 1);
					sb.Append("]");
					player.WriteLine(sb.ToString());
				}
				
				player.Room.Items.ShowToPlayer(player, false);

				foreach(Character character in player.Room.Characters)
				{
					if(character != player)
					{
						player.WriteLine(character.RoomDescr);
					}
				}
			}
			else
			{
				BaseCharacter character = player.Room.Characters.FindName(argument);
				
				if(character != null)
				{
					if(character.Description.Length == 0)
					{
						player.WriteLine("You don't see anything special about {0}.", character.ShortDescr);						
					}
					else
					{
						player.WriteLine(character.Description);
					}
					// Returning here means a character match wins over an item with the same name.
					return;
				}

				Item item = player.Room.Items.FindName(argument);

				// Items in the room are searched before the player's inventory.
				if(item == null)
				{
					item = player.Carrying.FindName(argument);
				}

				if(item != null)
				{
					player.WriteLine(item.RoomDescr);
				}
				else
				{
					player.WriteLine("You can't seem to find {0}.", argument);
				}
			}
		}
	}
}
