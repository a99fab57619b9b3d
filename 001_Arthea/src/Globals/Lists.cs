/*
 * Global registry of the game's shared collections, exposed as static get-only properties over
 * static readonly fields, plus a Save that writes most of them in a fixed order. The fields are
 * created at type initialization; helps are loaded from storage then, while every other list
 * starts empty and is filled elsewhere.
 */
using Arthea.Connections;
using Arthea.Connections.Players;
using Arthea.Continents;
using Arthea.Continents.Areas;
using Arthea.Continents.Areas.Characters;
using Arthea.Continents.Areas.Items;
using Arthea.Continents.Areas.Rooms;
using Arthea.Helps;
using Arthea.Scripts;

namespace Arthea.Globals {
	public struct Lists {
		public static ConnectionList Connections {
			get {
				return connections;
			}
		}
		public static CharList Characters {
			get {
				return characters;
			}
		}
		public static PlayerList Players {
			get {
				return players;
			}
		}
		public static ContinentList Continents {
			get {
				return continents;
			}
		}
		public static AreaList Areas {
			get {
				return areas;
			}
		}
		public static RoomList Rooms {
			get {
				return rooms;
			}
		}
		public static ItemIndexList ItemIndexes {
			get {
				return itemIndexes;
			}
		}
		public static ItemList Items {
			get {
				return items;
			}
		}
		public static CharIndexList CharIndexes {
			get {
				return charIndexes;
			}
		}
		public static HelpList Helps {
			get {
				return helps;
			}
		}

		/// <summary>
		/// Source code strings.
		/// </summary>
		public static ScriptCodeList Scripts {
			get {
				return scripts;
			}
		}

		/// <summary>
		/// Saves most lists.
		/// </summary>
		public static void Save() {
			// Order: continents, areas, clans, helps, socials, players, boards; rooms, items,
			// characters, indexes, connections and scripts are not saved directly by this method.
			Continents.Save();
			Areas.Save();
			Clans.ClanList.Save();
			Helps.Save();
			Socials.SocialList.Save();
			Players.Save();
			Boards.BoardList.Save();
		}

		/// <summary>
		/// Readonly fixes only each reference; the list contents can change freely.
		/// </summary>
		static readonly AreaList areas = new AreaList();
		static readonly CharList characters = new CharList();
		static readonly CharIndexList charIndexes = new CharIndexList();
		static readonly ConnectionList connections = new ConnectionList();
		static readonly ContinentList continents = new ContinentList();
		/// <summary>
		/// HelpList.Load runs during type initialization, so if it throws, every later use of Lists
		/// fails with a TypeInitializationException.
		/// </summary>
		static readonly HelpList helps = HelpList.Load();
		static readonly ItemIndexList itemIndexes = new ItemIndexList();
		static readonly ItemList items = new ItemList();
		static readonly PlayerList players = new PlayerList();
		static readonly RoomList rooms = new RoomList();
		static readonly ScriptCodeList scripts = new ScriptCodeList();
	}
}
