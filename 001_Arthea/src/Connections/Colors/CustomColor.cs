using System;
using System.Collections.Generic;

namespace Arthea.Connections.Colors {
	/// <summary>
	/// A kind of text each player may colour to taste. Put into text it becomes a marker the
	/// connection replaces by that player's colour for it.
	/// </summary>
	public class CustomColor {
		static readonly List<CustomColor> all = new List<CustomColor>();

		public static readonly CustomColor MapBorder = new CustomColor( "MapBorder", 'D' );
		public static readonly CustomColor Items = new CustomColor( "Items", 'g' );
		public static readonly CustomColor RoomName = new CustomColor( "RoomName", 'W' );
		public static readonly CustomColor Say = new CustomColor( "Say", 'y' );
		public static readonly CustomColor SayText = new CustomColor( "SayText", 'Y' );

		readonly string name;
		readonly char code;

		CustomColor( string name, char code ) {
			this.name = name;
			this.code = code;
			all.Add( this );
		}

		/// <summary>
		/// The colour code a new player starts with.
		/// </summary>
		public char Default {
			get { return code; }
		}

		internal static IEnumerable<CustomColor> All {
			get { return all; }
		}

		public static string[] GetNames() {
			return all.ConvertAll( c => c.name ).ToArray();
		}

		public static string GetName( CustomColor color ) {
			return color.name;
		}

		/// <summary>
		/// The exact name, else the first one the word abbreviates, case ignored; null when none.
		/// </summary>
		public static CustomColor Parse( String word ) {
			return all.Find( c => string.Equals( c.name, word, StringComparison.OrdinalIgnoreCase ) )
				?? all.Find( c => word.IsPrefixOf( c.name ) );
		}

		/// <summary>
		/// The marker \u0096name\u0097, which takes no width on screen.
		/// </summary>
		public override string ToString() {
			return "\u0096" + name + "\u0097";
		}
	}
}
