/*
 * A player character bound to a network connection and stored as XML in the player directory.
 * References to a board, clan and class are saved as name strings through Xml shadow properties
 * and looked up again in their lists on load, and played time is saved in hours. All output
 * methods forward to the connection, so most members need a non-null connection. DisplayPrompt
 * picks a paging notice, editor prompt, default prompt or a custom one with % codes, then sends a
 * telnet end marker. Attach and Release keep Lists.Players in step with the player's presence in
 * the game.
 */
using Arthea.Abilities.Skills;
using Arthea.Boards;
using Arthea.Clans;
using Arthea.Collections;
using Arthea.Connections.Colors;
using Arthea.Continents.Areas;
using Arthea.Continents.Areas.Characters;
using Arthea.Creation.Attributes;
using Arthea.Globals;
using Arthea.Util;
using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Paths = Arthea.Globals.Paths;
using Telnet = Arthea.Connections.Telopt;
using ConFlags = Arthea.Connections.ConnectionFlags;

namespace Arthea.Connections.Players {
	
	public class Player : Character {
		Clan clan;
		Connection connection;
		int experience;
		Classes.Class mClass;
		string password;
		string prompt;
		string title;
		AdminPowers adminPowers = new AdminPowers();
		Board board = BoardList.DefaultBoard();
		PlayerColor colors = new PlayerColor( true );
		StringList disabledChannels = new StringList();
		Color lastColor = new Color();
		LastNote lastNote = new LastNote();
		SkillValues learned = new SkillValues();
		DateTime login = DateTime.Now;
		TimeSpan played = default( TimeSpan );
		PlayerStats stats = new PlayerStats();
		/// <summary>
		/// Backs Flags; it is readonly, so the Flags setter copies bits into it and never swaps the
		/// object.
		/// </summary>
		readonly PlayerConfig config = new PlayerConfig( 10UL );
		
		public Player(Connection conn, String name) : base(0, name) {
			connection = conn;
			initialize();
		}

		/// <summary>
		/// For deserialization.
		/// </summary>
		public Player() {
			initialize();
		}

		/// <summary>
		/// Release also removes the player from Lists.Players, but while that list holds the player
		/// the object stays reachable and this finalizer cannot run.
		/// </summary>
		~Player() {
			Release();
		}

		public AdminPowers AdminPowers {
			get { return adminPowers; }
			set { adminPowers = value; }
		}

		/// <summary>
		/// Taken from the current room, so reading it with a null Room throws.
		/// </summary>
		public override Area Area {
			get { return this.Room.Area; }
		}

		[EditIgnore]
		[XmlIgnore]
		public Board Board {
			get { return board; }
			set { board = value; }
		}

		[XmlIgnore]
		public Clan Clan {
			get { return clan; }
			// The player leaves the old clan's Members and joins the new clan's.
			set {
				if ( clan != null ) {
					clan.Members.Remove( this );
				}

				clan = value;

				if ( value != null ) {
					clan.Members.Add( this );
				}
			}
		}

		[XmlIgnore]
		public Classes.Class Class {
			get { return mClass; }
			set { mClass = value; }
		}
		[EditIgnore]
		public PlayerColor Colors {
			get { return colors; }
			set { colors = value; }
		}
		[XmlIgnore]
		[EditShow]
		public Connection Connection {
			get { return connection; }
			set { connection = value; }
		}
		public StringList DisabledChannels {
			get { return disabledChannels; }
			set { disabledChannels = value; }
		}

		public int Experience {
			get { return experience; }
			set { experience = value; }
		}
		[XmlIgnore]
		[EditIgnore]
		public Color LastColor {
			get { return lastColor; }
			set { lastColor = value; }
		}
		[EditIgnore]
		public LastNote LastNote {
			get { return lastNote; }
			set { lastNote = value; }
		}
		public SkillValues Learned {
			get { return learned; }
			set { learned = value; }
		}
		public DateTime Login {
			get { return login; }
			set { login = value; }
		}
		[EditIgnore]
		public string Password {
			get { return password; }
			set { password = value; }
		}
		[XmlIgnore]
		[EditIgnore]
		public TimeSpan Played {
			get { return played; }
			set { played = value; }
		}
		/// <summary>
		/// XmlSerializer writes a TimeSpan as an empty element, so the played time is saved in hours;
		/// the empty element of a file saved before reads as none.
		/// </summary>
		[XmlElement( "Played" )]
		[EditIgnore]
		public string XmlPlayed {
			get { return XmlConvert.ToString( played.TotalHours ); }
			set { played = value.Length == 0 ? TimeSpan.Zero : TimeSpan.FromHours( XmlConvert.ToDouble( value ) ); }
		}
		public string Prompt {
			get { return prompt; }
			set { prompt = value; }
		}

		/// <summary>
		/// The getter reads the connection directly and throws without one; the setter drops the
		/// value when there is no connection or the client auto-detects its size, so a saved height
		/// never overrides a detected one.
		/// </summary>
		[XmlElement( "ScreenHeight", typeof( ushort ) )]
		public ushort ScreenHeight {
			get { return connection.ScreenHeight; }
			set {
				if ( this.connection != null && !this.connection.Flags.Has( ConFlags.AutoDetect ) ) {
					this.connection.ScreenHeight = value;
				}
			}
		}
		[XmlElement( "ScreenWidth", typeof( ushort ) )]
		public ushort ScreenWidth {
			get { return connection.ScreenWidth; }
			set {
				if ( this.connection != null && !this.connection.Flags.Has( ConFlags.AutoDetect ) ) {
					this.connection.ScreenWidth = value;
				}
			}
		}
		public PlayerStats Stats { get { return stats; } set { stats = value; } }
		public string Title {
			get { return title; }
			set { title = value; }
		}
		[XmlElement( "Board" )]
		public string XmlBoard {
			// An empty string is written when there is no board; on load the name is resolved
			// through BoardList.FindName.
			get { return board != null ? this.board.Name : ""; }
			set { this.board = BoardList.FindName( value ); }
		}
		[XmlElement( "Clan" )]
		public string XmlClan {
			get { return clan != null ? this.clan.Name : ""; }
			set { clan = ClanList.FindName( value ); }
		}
		[XmlElement( "Class" )]
		public string XmlClass {
			// Saved via the class's ToString and read back via ClassList.FindName, so that
			// ToString must yield a name FindName accepts.
			get { return mClass != null ? mClass.ToString() : ""; }
			set { mClass = Classes.ClassList.FindName( value ); }
		}

		public override CharFlags Flags {
			get { return config; }
			set { this.config.Bits = value.Bits; }
		}

		/// <summary>
		/// Splits the name into words and counts player files whose name, ignoring case, is a word
		/// plus ".xml"; true once the count reaches the word count. Example: "bob ann" is true only
		/// if bob.xml and ann.xml both exist, and "bob bob" is false, because one file counts once.
		/// </summary>
		public static bool Exists( string name ) {
			var args = new String( name ).GetArgs();
			int count = 0;
			foreach ( var file in Persistance.GetDirectoryXmlFiles( Paths.PlayerDir ) ) {
				if ( Array.Exists( args, n => file.Name.ToLower() == n.ToLower() + ".xml" ) ) {
					if ( ++count == args.Length ) {
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Load a player.
		/// </summary>
		/// <param name="name"></param>
		/// <returns>The loaded player.</returns>
		public static Player Load( string name ) {
			// The name is appended as given, with no case change, unlike the case-insensitive
			// match in Exists.
			return Persistance.Load<Player>( Paths.PlayerDir + name );
		}

		private void initialize() {
			// XmlSerializer treats a bool named after a member plus "Specified" as a switch for
			// writing that member, so both descriptions are left out of saved player files; both
			// constructors call this.
			this.RoomDescrSpecified = false;
			this.ShortDescrSpecified = false;
		}

		public override void Attach() {
			base.Attach();
			// Release is the matching removal from Lists.Players.
			Lists.Players.Add( this );
		}

		public bool CanGainLevel() {
			// Returns false in every case, so Combat.Damage never prints its level-gain line.
			return false;
		}

		/// <summary>
		/// Chooses the first match: pending page, text composing, no prompt set (the editor name if
		/// editing), a prompt without %, or a prompt with % codes.
		/// </summary>
		public void DisplayPrompt() {
			if ( this.Connection.HasPage() ) {
				this.WriteLine();
				this.Write( "[Hit enter to continue]" );
			} else if ( this.Connection.Composing != null ) {
				this.Write( "TextEdit> " );
			} else if ( string.IsNullOrEmpty( this.prompt ) ) {
				if ( this.Connection.Editing == null ) {
					this.Write( "> " );
				} else {
					this.Write( "{0}> ", this.Connection.Editing );
				}
			} else if ( !this.prompt.Contains( "%" ) ) {
				this.Write( "{0} ", this.prompt );
			} else {
				var sb = new StringBuilder();

				var chars = this.prompt.GetEnumerator();

				while ( chars.MoveNext() ) {
					if ( chars.Current != '%' ) {
						sb.Append( chars.Current );
						continue;
					}

					// A lone % at the end of the prompt stops expansion and is not printed.
					if ( !chars.MoveNext() ) {
						break;
					}

					switch ( chars.Current ) {
						case 'E':
							// %E with no editor adds nothing; continue skips to the next
							// character. Example: "%R %A" becomes the room text, a space, the
							// area, then a trailing space.
							if ( this.Connection.Editing == null ) {
								continue;
							}

							sb.Append( this.Connection.Editing );
							break;
						case 'R':
							sb.Append( Room.ToString( this ) );
							break;
						case 'A':
							sb.Append( Room.Area );
							break;
						default:
							// Unknown codes are logged and left out of the output.
							Log.Bug( "DisplayPrompt: Bad format %{0}.", chars.Current );
							break;
					}
				}

				sb.Append( " " );

				this.Write( sb.ToString() );
			}
			
			// MXP connections get IAC followed by bytes 25 and 0; others that lack EOR get IAC GA;
			// EOR connections get nothing here.
			if ( connection.Flags.Has( ConFlags.MXP ) ) {
				connection.WriteToSocket( new byte[] { Telnet.IAC, 25, 0 } );
			} else if ( !this.Connection.Flags.Has( ConFlags.EOR ) ) {
				connection.WriteToSocket( new byte[] { Telnet.IAC, Telnet.GA } );
			}

			this.Connection.SentPrompt = true;
		}

		/// <summary>
		/// Writes one dash per column of ScreenWidth, e.g. 80 dashes for width 80, so it needs a
		/// connection.
		/// </summary>
		public void DrawLine() {
			var hr = new StringBuilder();
			for ( int i = 0; i < this.ScreenWidth; ++i ) {
				hr.Append( "-" );
			}
			this.WriteLine( hr.ToString() );
		}

		public bool IsAdmin() {
			return this.Level >= Levels.Admin;
		}

		public override void Release() {
			base.Release();
			Lists.Players.Remove( this );
		}

		public void Save() {
			Persistance.Save( Paths.PlayerDir + this.Name, this );
		}

		public override string ToString() {
			return Name;
		}

		/// <summary>
		/// Each Write and WriteLine overload forwards to the connection and returns this so calls
		/// can be chained.
		/// </summary>
		public override BaseCharacter Write( object value ) {
			this.connection.Write( value );
			return this;
		}

		public override BaseCharacter Write( string text, params object[] args ) {
			this.connection.Write( text, args );
			return this;
		}

		public override BaseCharacter WriteLine( string text, params object[] args ) {
			this.connection.WriteLine( text, args );
			return this;
		}
		public override BaseCharacter WriteLine( object obj ) {
			this.connection.WriteLine( obj );
			return this;
		}
		public override BaseCharacter WriteLine() {
			this.connection.WriteLine();
			return this;
		}
		/// <summary>
		/// Sets a page of text for the player.
		/// </summary>
		/// <param name="buf">Builder with page text.</param>
		/// <returns>This instance (for chaining).</returns>
		public Player SendPage( StringBuilder buf ) {
			connection.SendPage( buf );
			return this;
		}
	}
}
