using System.Text;
using Arthea.Connections.Players;
using Arthea.Continents.Areas.Characters;
using Arthea.Continents.Areas.Characters.Enums;

namespace Arthea.Util {
	
	/// <summary>
	/// The target mask of an act message (Character.Act) and the expansion of its codes.
	/// </summary>
	public class Act : Flag {
		public Act( ulong type )
			: base( type ) { }

		/// <summary>
		/// Shows text to one character: $n/$N the actor's/victim's name, $e/$E he or she, $m/$M
		/// him or her, $s/$S his or her (arg2 is the victim when it is a character); "$$" is a $.
		/// </summary>
		public static void Show( Character actor, object arg1, object arg2, Character to, string text ) {
			if ( string.IsNullOrEmpty( text ) || to == null ) {
				return;
			}
			var victim = arg2 as Character;
			var sb = new StringBuilder();
			for ( int i = 0; i < text.Length; i++ ) {
				if ( text[i] != '$' || i + 1 == text.Length ) {
					sb.Append( text[i] );
					continue;
				}
				char code = text[++i];
				Character ch = char.IsUpper( code ) ? victim : actor;
				if ( ch == null && code != '$' ) {
					Log.Bug( "Act.Show: no character for ${0} in \"{1}\".", code, text );
					continue;
				}
				switch ( char.ToLower( code ) ) {
					case 'n':
						sb.Append( Name( ch ) );
						break;
					case 'e':
						sb.Append( Pronoun( ch, "he", "she", "it" ) );
						break;
					case 'm':
						sb.Append( Pronoun( ch, "him", "her", "it" ) );
						break;
					case 's':
						sb.Append( Pronoun( ch, "his", "her", "its" ) );
						break;
					case '$':
						sb.Append( '$' );
						break;
					default:
						Log.Bug( "Act.Show: bad code ${0} in \"{1}\".", code, text );
						break;
				}
			}
			if ( sb.Length > 0 ) {
				sb[0] = char.ToUpper( sb[0] );
			}
			to.WriteLine( (object) sb.ToString() );
			Scripts.ScriptList.HandleTrigger( actor, arg1, arg2, to, sb.ToString() );
		}

		/// <summary>
		/// A player's name, or a creature's short description.
		/// </summary>
		private static string Name( Character ch ) {
			return ch is Player || string.IsNullOrEmpty( ch.ShortDescr ) ? ch.Name : ch.ShortDescr;
		}

		private static string Pronoun( Character ch, string male, string female, string none ) {
			switch ( ch.Sex ) {
				case Sex.Male:
					return male;
				case Sex.Female:
					return female;
				default:
					return none;
			}
		}
	}
}
