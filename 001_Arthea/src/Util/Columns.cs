using System.Text;
using Arthea.Connections.Players;

namespace Arthea.Util {
	
	/// <summary>
	/// Shows a list of words to a player in columns.
	/// </summary>
	public static class Columns {
		/// <summary>
		/// Writes the items, columns to a line, each padded to width (0: the widest item's shown
		/// width plus two).
		/// </summary>
		public static void Show( Player player, int columns, int width, string[] items ) {
			if ( width == 0 ) {
				foreach ( string item in items ) {
					width = System.Math.Max( width, new String( item ).DisplayLength + 2 );
				}
			}
			var sb = new StringBuilder();
			for ( int i = 0; i < items.Length; i++ ) {
				sb.Append( items[i] );
				if ( ( i + 1 ) % columns == 0 || i == items.Length - 1 ) {
					player.WriteLine( (object) sb.ToString() );
					sb.Length = 0;
				} else {
					sb.Append( ' ', width - new String( items[i] ).DisplayLength );
				}
			}
		}
	}
}
