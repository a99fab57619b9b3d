/*
 * A list of items with lookups by name prefix or wear location, a grouped display of unworn items,
 * and an update that runs each item's affects.
 */
using System.Collections.Generic;
using Arthea.Connections.Colors;
using Arthea.Connections.Players;
using Arthea.Continents.Areas.Items.Enums;

namespace Arthea.Continents.Areas.Items {
	
	public class ItemList : List<Item> {
		public Item FindName( String name ) {
			// Returns null when !name holds; otherwise the first item whose name starts with the
			// given text, or null when none does.
			if (!name ) {
				return null;
			}

			return Find( item => name.IsPrefixOf( item.Name ) );
		}

		public Item FindWearLoc( WearLocation wear ) {
			// List.Find gives null when no item has that wear location.
			return Find( item => item.WearLocation == wear );
		}

		public void ShowToPlayer( Player player, bool fShort ) {
			var itemShowList = new Dictionary<string, int>();
			foreach ( Item item in this ) {
				// Worn items are skipped, so only loose items are shown.
				if ( item.WearLocation != WearLocation.None ) {
					continue;
				}
				var name = fShort ? item.ShortDescr : item.RoomDescr;
				// Equal descriptions merge into one entry with a count; three identical items
				// print "(3) " before a single line.
				if ( itemShowList.ContainsKey( name ) ) {
					itemShowList[name]++;
				} else {
					itemShowList.Add( name, 1 );
				}
			}

			// The blank line is written only when something follows it.
			if ( itemShowList.Count > 0 ) {
				player.WriteLine();
			}
			foreach ( var kv in itemShowList ) {
				if ( kv.Value != 1 ) {
					player.Write( "({0}) ", kv.Value );
				}
				player.WriteLine( CustomColor.Items + "{0}~x", kv.Key );
			}
		}

		public override string ToString() {
			return Count.ToString();
		}

		public void Update() {
			foreach ( Item item in this ) {
				item.Affects.Update( item );
			}
		}
	}
}
