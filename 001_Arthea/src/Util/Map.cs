/*
 * Draws a text map of the rooms around a player, with a block of text wrapped beside and below it.
 * Show flattens the text, fills a grid by following horizontal exits outward from the player's
 * room, then prints each grid row followed by the next slice of text. GetTextDisplay consumes the
 * text field one slice at a time, so a single Show uses up an instance's text.
 */
using Arthea.Connections.Players;
using Arthea.Continents.Areas.Characters;
using Arthea.Continents.Areas.Rooms;
using Arthea.Continents.Areas.Rooms.Enums;
using Arthea.Continents.Areas.Rooms.Exits;

namespace Arthea.Util {
	public class Map {
		/// <summary>
		/// The grid covers cells 0..20 by 0..16. Rooms sit two cells apart with an exit symbol
		/// between them, and the player is at the centre, (10, 8).
		/// </summary>
		private const int MAPX = 20;
		private const int MAPY = 16;
		private const int MAXDEPTH = 4;
		private static readonly string[] exitSymbols = { "|", "|", "-", "-" };
		private static readonly String bar = Connections.Colors.CustomColor.MapBorder + "+-----------+ ~x";
		/// <summary>
		/// The visible width of the border, not counting colour codes. Text beside the map gets the
		/// screen width minus this.
		/// </summary>
		private static readonly int mapWidth = bar.DisplayLength;
		private readonly MapType[,] map = new MapType[MAPX + 1, MAPY + 1];
		private string text;

		public Map(string text) {
			this.text = text;
		}

		private static bool Boundary(int x, int y) {
			return x < 0 || y < 0 || x > MAPX || y > MAPY;
		}

		/// <summary>
		/// Moves one cell, with y growing southward. Any direction other than the four compass
		/// points gives (-1, -1), which Boundary rejects.
		/// </summary>
		private static void GetExitDir(Direction dir, ref int x, ref int y, int xorig, int yorig) {
			switch (dir) {
				case Direction.North:
					x = xorig;
					y = yorig - 1;
					break;
				case Direction.East:
					x = xorig + 1;
					y = yorig;
					break;
				case Direction.South:
					x = xorig;
					y = yorig + 1;
					break;
				case Direction.West:
					x = xorig - 1;
					y = yorig;
					break;
				default:
					x = y = -1;
					break;
			}
		}

		private static string GetMapRoomSymbol(Room room) {
			if (room == null) {
				return " ";
			}
			switch (room.Type) {
				case RoomType.Field: return "~~";
				case RoomType.Forest: return "*";
				case RoomType.Hills: return "o";
				case RoomType.Mountain: return "o";
				case RoomType.Water: return "o";
				case RoomType.Air: return "o";
				case RoomType.Desert: return "&";
				case RoomType.Jungle: return "#";
				case RoomType.Road: return "=";
				case RoomType.Path: return "o";
				case RoomType.Cave: return "@";
			}
			return "o";
		}

		private void Clear() {
			for (int y = 0; y <= MAPY; y++) {
				for (int x = 0; x <= MAPX; x++) {
					map[x, y].Clear();
				}
			}
		}

		private string GetTextDisplay(int maxLength) {
			if (string.IsNullOrEmpty(text)) {
				return text;
			}
			string result;
			int length = 0;
			// How many characters of text the visible ones take, colour codes included.
			int index = 0;
			System.CharEnumerator chars = text.GetEnumerator();
			while (chars.MoveNext()) {
				index++;
				if (chars.Current == '~') {
					if (!chars.MoveNext()) {
						break;
					}
					index++;
					if (chars.Current == '~') {
						if (++length >= maxLength) {
							break;
						}
					}
				}
				else if (chars.Current == '\u0096') {
					while (chars.MoveNext()) {
						index++;
						if (chars.Current == '\u0097') {
							break;
						}
					}
				}
				else if (++length >= maxLength) {
					break;
				}
			}
			// Everything fits, so the whole remainder is returned and text is emptied, which ends
			// the loop in Show.
			if (length < maxLength) {
				result = text.Trim();
				text = string.Empty;
				return result;
			}
			// Cut off the string at the last space.
			int spaceIndex = text.LastIndexOf(' ', System.Math.Min(index, text.Length - 1));
			if (spaceIndex != -1) {
				index = spaceIndex;
			}
			result = text.Substring(0, index).Trim();
			text = text.Substring(index).Trim();
			return result;
		}

		/// <summary>
		/// Show starts at depth 2, so the recursion reaches rooms at most two exits away, up to
		/// four cells from the centre. A room reached twice is simply drawn again, and exits whose
		/// cells would fall off the grid are skipped.
		/// </summary>
		private void MapExits(int depth, BaseCharacter ch, Room room, int x, int y) {
			map[x, y].Room = room;
			map[x, y].Symbol = GetMapRoomSymbol(room);
			if (depth >= MAXDEPTH) {
				return;
			}
			int nextx = 0, nexty = 0;
			int nnextx = 0, nnexty = 0;
			foreach (Direction dir in System.Enum.GetValues(typeof(Direction))) {
				if (dir != Direction.Up && dir != Direction.Down) {
					Exit exit = room.Exits[dir];
					if (exit == null) {
						continue;
					}
					// Get x, y after going through the exit.
					GetExitDir(dir, ref nextx, ref nexty, x, y);
					// Get x, y after moving away from the exit again.
					GetExitDir(dir, ref nnextx, ref nnexty, nextx, nexty);
					if (!Boundary(nextx, nexty) && !Boundary(nnextx, nnexty)) {
						map[nextx, nexty].Symbol = exitSymbols[(int)dir];
						MapExits(depth + 1, ch, exit.ToRoom.Value, nnextx, nnexty);
					}
				}
			}
		}

		/// <summary>
		/// Each run of \n or \r becomes one space, or no space when the previous character was
		/// already a space; a run at the end is dropped. Example: "a\r\n\r\nb" gives "a b".
		/// </summary>
		public string RemoveNewLines() {
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			char lastChar = '\0';
			System.CharEnumerator chars = text.GetEnumerator();
			while (chars.MoveNext()) {
				if (chars.Current == '\n' || chars.Current == '\r') {
					do {
						if (!chars.MoveNext()) {
							return builder.ToString().Trim();
						}
					} while (chars.Current == '\n' || chars.Current == '\r');
					if (lastChar != ' ') {
						builder.Append(' ');
					}
					builder.Append(lastChar = chars.Current);
				}
				else {
					builder.Append(lastChar = chars.Current);
				}
			}
			return builder.ToString().Trim();
		}

		public void Show(Player ch) {
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			const int mindepth = 4, minlength = 5;
			// The text must be flattened before any call to GetTextDisplay, which consumes it.
			text = RemoveNewLines();
			Clear();
			MapExits(2, ch, ch.Room, 10, 8);
			map[10, 8].Symbol = "X";
			builder.Append(bar);
			builder.AppendLine(GetTextDisplay(ch.ScreenWidth - mapWidth));
			// Rows 4..12 and columns 5..15 cover every cell that the depth limit can reach from
			// the centre.
			for (int y = mindepth; y <= MAPY - mindepth; y++) {
				builder.Append(Connections.Colors.CustomColor.MapBorder + "|~x");
				for (int x = minlength; x <= MAPX - minlength; x++) {
					builder.Append(map[x, y].Symbol);
				}
				builder.Append(Connections.Colors.CustomColor.MapBorder + "|~x ");
				builder.AppendLine(GetTextDisplay(ch.ScreenWidth - mapWidth));
			}
			builder.Append(bar);
			builder.AppendLine(GetTextDisplay(ch.ScreenWidth - mapWidth));
			while (!string.IsNullOrEmpty(text)) {
				builder.AppendLine(GetTextDisplay(ch.ScreenWidth));
			}
			ch.WriteLine(builder);
		}
	}

	/// <summary>
	/// Array elements are variables, so map[x, y].Clear() and the setters change the stored struct
	/// in place. Symbol is null until Clear runs.
	/// </summary>
	struct MapType {
		private Room room;
		private string symbol;

		public string Symbol { get { return symbol; } set { symbol = value; } }

		public Room Room { get { return room; } set { room = value; } }

		public void Clear() {
			room = null;
			symbol = " ";
		}
	}
}
