/*
 * A player list that returns the first member whose name starts with the given text, and passes
 * Save and WriteLine on to every member in list order.
 */
using System;
using System.Collections.Generic;
using Arthea.Globals;

namespace Arthea.Connections.Players {
	public class PlayerList : List<Player> {
		public Player FindName(String name) {
			return name ? Find(delegate(Player player) { return name.IsPrefixOf(player.Name); }) : null;
		}

		public void Save() {
			foreach (Player player in this) {
				player.Save();
			}
		}

		public void WriteLine(string value, params object[] args) {
			foreach (Player player in this) {
				player.WriteLine(value, args);
			}
		}
	}
}
