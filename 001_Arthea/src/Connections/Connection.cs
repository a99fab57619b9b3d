using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Arthea.Boards;
using Arthea.Classes;
using Arthea.Commands;
using Arthea.Connections.Colors;
using Arthea.Connections.Enums;
using Arthea.Connections.Players;
using Arthea.Creation;
using Arthea.Globals;
using Arthea.Races;

namespace Arthea.Connections {
	/// <summary>
	/// One telnet link: negotiation, input lines, coloured and paged output, the prompt, and the
	/// login and note-writing states. The server calls Process once per loop pass.
	/// </summary>
	public class Connection {
		/// <summary>
		/// Milliseconds in one pulse of Wait.
		/// </summary>
		const int PulseWait = 250;

		/// <summary>
		/// What is asked in each state that waits for a line (ConnectionState order); {0} is the name.
		/// </summary>
		static readonly string[] questions = {
			"By what name do you wish to be known? ", "Did I get that right, {0} (Y/N)? ", "Password: ",
			"Give me a password for {0}: ", "Please retype password: ", "Keep these stats? (Y/N) ",
			"Choose a class: ", "Choose a race: ", "That character is already playing. Reconnect? (Y/N) ",
			"[Hit enter to continue]", "To: ", "Subject: ", "", "Post this note? (Y/N) "
		};

		/// <summary>
		/// ANSI sequences for the colour codes after ~: lower case dark, upper case bright, x resets.
		/// </summary>
		static readonly Dictionary<char, string> ansi = new Dictionary<char, string>();

		static Connection() {
			const string codes = "drgybmcw";
			for ( int i = 0; i < codes.Length; ++i ) {
				ansi[codes[i]] = "\x1b[0;3" + i + "m";
				ansi[char.ToUpper( codes[i] )] = "\x1b[1;3" + i + "m";
			}
			ansi['x'] = "\x1b[0m";
		}

		readonly Socket socket;
		readonly ConnectionFlags flags = new ConnectionFlags();
		readonly Encoding encoding = Encoding.GetEncoding( 28591 );
		readonly MemoryStream output = new MemoryStream();
		readonly Queue<string> lines = new Queue<string>();
		readonly StringBuilder line = new StringBuilder();
		readonly List<byte> subneg = new List<byte>();
		readonly Queue<string> page = new Queue<string>();
		ConnectionState state = ConnectionState.EnterName;
		Player player;
		string name;
		Note note;
		StringBuilder composing;
		Action<string> composed;
		object editing;
		ushort screenWidth = 80;
		ushort screenHeight = 24;
		DateTime waitUntil = DateTime.MinValue;
		bool sentPrompt, handling, closed, lastCR;
		int telnet;
		byte command;

		/// <summary>
		/// A new link: asks for the window size, greets and asks for a name.
		/// </summary>
		public Connection( Socket socket ) {
			this.socket = socket;
			WriteToSocket( new byte[] { Telopt.IAC, Telopt.Do, Telopt.NAWS } );
			if ( File.Exists( Paths.GreetingFile ) ) {
				WriteLine( File.ReadAllText( Paths.GreetingFile ) );
			}
			prompt();
		}

		/// <summary>
		/// A link kept over a reboot: the player goes straight back into the game.
		/// </summary>
		public Connection( Socket socket, Player player ) {
			this.socket = socket;
			this.player = player;
			player.Connection = this;
			enterGame();
		}

		#region Properties
		public bool Closed {
			get { return closed; }
		}

		/// <summary>
		/// The text being written in the text editor, null when not composing.
		/// </summary>
		public StringBuilder Composing {
			get { return composing; }
		}

		/// <summary>
		/// The object being edited online, null when not editing.
		/// </summary>
		public object Editing {
			get { return editing; }
		}

		public ConnectionFlags Flags {
			get { return flags; }
		}

		public Player Player {
			get { return player; }
		}

		public ushort ScreenHeight {
			get { return screenHeight; }
			set { screenHeight = value; }
		}

		public ushort ScreenWidth {
			get { return screenWidth; }
			set { screenWidth = value; }
		}

		public bool SentPrompt {
			set { sentPrompt = value; }
		}

		public Socket Socket {
			get { return socket; }
		}

		public ConnectionState State {
			get { return state; }
			set { state = value; }
		}

		/// <summary>
		/// Holds the player's next lines for this many pulses (a quarter second each).
		/// </summary>
		public int Wait {
			set { waitUntil = DateTime.Now.AddMilliseconds( value * PulseWait ); }
		}
		#endregion

		#region Polling
		/// <summary>
		/// Reads what has arrived, handles one complete line unless waiting, prompts and sends the
		/// output; a disconnected link is closed after its output has gone.
		/// </summary>
		public void Process() {
			if ( closed ) {
				return;
			}
			if ( state != ConnectionState.Disconnected ) {
				read();
			}
			if ( state != ConnectionState.Disconnected && lines.Count > 0 && DateTime.Now >= waitUntil ) {
				handling = true;
				sentPrompt = false;
				try {
					handle( lines.Dequeue() );
				} catch ( Exception ex ) {
					Log.Bug( "{0}: {1}", player != null ? player.Name : "Connection", ex );
				}
				if ( state != ConnectionState.Disconnected && !sentPrompt ) {
					prompt();
				}
				handling = false;
			} else if ( state == ConnectionState.Playing && !sentPrompt && output.Length > 0 ) {
				player.DisplayPrompt();
			}
			flush();
			if ( state == ConnectionState.Disconnected ) {
				Close();
			}
		}

		/// <summary>
		/// Sends what is pending and closes the link; the player, if any, leaves the game.
		/// </summary>
		public void Close() {
			if ( closed ) {
				return;
			}
			flush();
			closed = true;
			state = ConnectionState.Disconnected;
			try {
				socket.Shutdown( SocketShutdown.Both );
			} catch ( SocketException ) {
			}
			socket.Close();
			if ( player != null ) {
				player.Release();
			}
		}

		void read() {
			try {
				if ( !socket.Poll( 0, SelectMode.SelectRead ) ) {
					return;
				}
				var buf = new byte[Math.Max( socket.Available, 1 )];
				int count = socket.Receive( buf );
				if ( count > 0 ) {
					for ( int i = 0; i < count; ++i ) {
						receive( buf[i] );
					}
					return;
				}
			} catch ( SocketException ) {
			}
			Log.Info( "Lost link: {0}.", player != null ? player.Name : "(no name)" );
			output.SetLength( 0 );
			state = ConnectionState.Disconnected;
			if ( player != null && Lists.Players.Contains( player ) ) {
				player.Save();
			}
		}

		/// <summary>
		/// Takes one byte from the client: telnet commands are answered or dropped, the rest builds
		/// lines.
		/// </summary>
		void receive( byte b ) {
			switch ( telnet ) {
				case 1:
					if ( b >= Telopt.Will && b <= Telopt.Dont ) {
						command = b;
						telnet = 2;
					} else if ( b == Telopt.SB ) {
						subneg.Clear();
						telnet = 3;
					} else {
						telnet = 0;
					}
					return;
				case 2:
					// Only NAWS is wanted; every other option the client offers or asks for is refused.
					if ( b == Telopt.NAWS ) {
						if ( command == Telopt.Will ) {
							flags.Add( ConnectionFlags.NAWS );
						}
					} else if ( command == Telopt.Will ) {
						WriteToSocket( new byte[] { Telopt.IAC, Telopt.Dont, b } );
					} else if ( command == Telopt.Do ) {
						WriteToSocket( new byte[] { Telopt.IAC, Telopt.Wont, b } );
					}
					telnet = 0;
					return;
				case 3:
					if ( b == Telopt.IAC ) {
						telnet = 4;
					} else {
						subneg.Add( b );
					}
					return;
				case 4:
					if ( b != Telopt.SE ) {
						subneg.Add( b );
						telnet = 3;
						return;
					}
					if ( subneg.Count >= 5 && subneg[0] == Telopt.NAWS ) {
						int width = subneg[1] << 8 | subneg[2], height = subneg[3] << 8 | subneg[4];
						if ( width > 0 && height > 0 ) {
							screenWidth = (ushort) width;
							screenHeight = (ushort) height;
							flags.Add( ConnectionFlags.AutoDetect );
						}
					}
					telnet = 0;
					return;
			}
			bool cr = lastCR;
			lastCR = b == '\r';
			if ( b == Telopt.IAC ) {
				telnet = 1;
			} else if ( b == '\r' || b == '\n' ) {
				if ( b == '\r' || !cr ) {
					lines.Enqueue( line.ToString() );
					line.Length = 0;
				}
			} else if ( b == Telopt.Backspace || b == 127 ) {
				if ( line.Length > 0 ) {
					line.Length--;
				}
			} else if ( b >= 32 ) {
				line.Append( (char) b );
			}
		}

		void flush() {
			if ( output.Length == 0 || closed ) {
				return;
			}
			try {
				socket.Send( output.GetBuffer(), (int) output.Length, SocketFlags.None );
			} catch ( SocketException ) {
				state = ConnectionState.Disconnected;
			}
			output.SetLength( 0 );
		}
		#endregion

		#region Input
		void handle( string text ) {
			if ( page.Count > 0 ) {
				if ( text.Trim().Length == 0 ) {
					showPage();
					return;
				}
				page.Clear();
			}
			if ( composing != null ) {
				compose( text );
				return;
			}
			String arg = new String( text.Trim() );
			switch ( state ) {
				case ConnectionState.Playing:
					if ( editing == null || !edit( new String( arg ) ) ) {
						CommandList.Interpret( player, arg );
					}
					break;
				case ConnectionState.EnterName:
					enterName( arg );
					break;
				case ConnectionState.EnterPassword:
					enterPassword( arg );
					break;
				case ConnectionState.ConfirmReconnect:
					if ( !yes( arg ) ) {
						player = null;
						state = ConnectionState.EnterName;
						break;
					}
					// One who quit meanwhile is logged in again from the saved file.
					if ( !Lists.Players.Contains( player ) ) {
						player = Player.Load( name );
						player.Connection = this;
						motd();
						break;
					}
					Connection old = player.Connection;
					old.player = null;
					old.WriteLine( "This link has been taken over." );
					old.Close();
					player.Connection = this;
					state = ConnectionState.Playing;
					WriteLine( "Reconnecting." );
					LookCommand.Instance.Process( player, "" );
					Log.Info( "{0} has reconnected.", player.Name );
					break;
				case ConnectionState.ConfirmNewName:
					if ( yes( arg ) ) {
						player = new Player( this, name );
						state = ConnectionState.EnterNewPassword;
					} else {
						state = ConnectionState.EnterName;
					}
					break;
				case ConnectionState.EnterNewPassword:
					if ( !arg.IsEmpty ) {
						player.Password = hash( arg );
						state = ConnectionState.ConfirmNewPassword;
					}
					break;
				case ConnectionState.ConfirmNewPassword:
					if ( player.Password != hash( arg ) ) {
						WriteLine( "Passwords don't match." );
						state = ConnectionState.EnterNewPassword;
						break;
					}
					player.Stats.Roll();
					WriteLine( player.Stats );
					state = ConnectionState.RollStats;
					break;
				case ConnectionState.RollStats:
					if ( !yes( arg ) ) {
						player.Stats.Roll();
						WriteLine( player.Stats );
						break;
					}
					Write( ClassList.ToString() );
					state = ConnectionState.GetClass;
					break;
				case ConnectionState.GetClass:
					// Class names are capitalised and race names lower case, whatever the player types.
					player.Class = ClassList.FindName( arg.Capitalize( true ) );
					if ( player.Class == null ) {
						WriteLine( "That is not a class. Choose one of:" );
						Write( ClassList.ToString() );
						break;
					}
					Write( RaceList.ToString() );
					state = ConnectionState.GetRace;
					break;
				case ConnectionState.GetRace:
					Race race = RaceList.FindPlayerRaceName( arg.ToString().ToLower() );
					if ( race == null ) {
						WriteLine( "That is not a race. Choose one of:" );
						Write( RaceList.ToString() );
						break;
					}
					player.Race = race;
					player.Level = Levels.Start;
					Log.Info( "New player: {0}.", player.Name );
					motd();
					break;
				case ConnectionState.ReadMOTD:
					enterGame();
					break;
				case ConnectionState.NoteTo:
					if ( !arg.IsEmpty ) {
						note = new Note();
						note.To = arg;
						state = ConnectionState.NoteSubject;
					}
					break;
				case ConnectionState.NoteSubject:
					note.Subject = arg;
					state = ConnectionState.NoteText;
					Compose( null, done => {
						note.Text = done;
						state = ConnectionState.NoteConfirm;
					} );
					break;
				case ConnectionState.NoteConfirm:
					if ( yes( arg ) ) {
						player.Board.Post( player, note );
						WriteLine( "Note posted." );
					} else {
						WriteLine( "Note discarded." );
					}
					note = null;
					state = ConnectionState.Playing;
					break;
			}
		}

		void enterName( String arg ) {
			string typed = arg.Capitalize( true );
			if ( typed.Length < 3 || typed.Length > 12 || !Array.TrueForAll( typed.ToCharArray(), char.IsLetter ) ) {
				WriteLine( "Names are 3 to 12 letters." );
				return;
			}
			name = typed;
			state = Lists.Players.Exists( p => p.Name == name ) || Player.Exists( name )
				? ConnectionState.EnterPassword : ConnectionState.ConfirmNewName;
			if ( state == ConnectionState.ConfirmNewName && Server.Config.AdminLock ) {
				WriteLine( "The game is locked to administrators. Try again later." );
				state = ConnectionState.Disconnected;
			}
		}

		/// <summary>
		/// A returning player: wrong password or the admin lock disconnect; one already playing may
		/// take over the link; the others read the MOTD.
		/// </summary>
		void enterPassword( String arg ) {
			Player playing = Lists.Players.Find( p => p.Name == name );
			Player loaded = playing ?? Player.Load( name );
			if ( loaded.Password != hash( arg ) ) {
				WriteLine( "Wrong password." );
				Log.Info( "Wrong password for {0}.", name );
			} else if ( Server.Config.AdminLock && !loaded.IsAdmin() ) {
				WriteLine( "The game is locked to administrators. Try again later." );
			} else {
				player = loaded;
				if ( playing != null ) {
					state = ConnectionState.ConfirmReconnect;
				} else {
					loaded.Connection = this;
					motd();
				}
				return;
			}
			if ( playing == null ) {
				loaded.Release();
			}
			state = ConnectionState.Disconnected;
		}

		void motd() {
			if ( File.Exists( Paths.MOTDFile ) ) {
				WriteLine( File.ReadAllText( Paths.MOTDFile ) );
			}
			state = ConnectionState.ReadMOTD;
		}

		/// <summary>
		/// A new player starts in room 1, a returning one in its saved room.
		/// </summary>
		void enterGame() {
			if ( player.Room == null ) {
				player.Room = Lists.Rooms[1];
			}
			player.Attach();
			player.Login = DateTime.Now;
			state = ConnectionState.Playing;
			WriteLine( "Welcome to Arthea, {0}.", player.Name );
			player.Act( null, null, Continents.Areas.Characters.ActFlags.ToRoom, "$n has entered the game." );
			LookCommand.Instance.Process( player, "" );
		}

		static bool yes( String arg ) {
			return !arg.IsEmpty && char.ToLower( arg[0] ) == 'y';
		}

		static string hash( string password ) {
			using ( var sha = SHA256.Create() ) {
				return Convert.ToBase64String( sha.ComputeHash( Encoding.UTF8.GetBytes( password ) ) );
			}
		}
		#endregion

		#region Editors
		/// <summary>
		/// Starts the text editor: oldText (if any) is shown and kept, each line is added to it, and a
		/// line holding only @ ends it, passing the text to done.
		/// </summary>
		public void Compose( string oldText, Action<string> done ) {
			composing = new StringBuilder( oldText ?? "" );
			composed = done;
			WriteLine( "Enter text; a line holding only @ ends it." );
			if ( composing.Length > 0 ) {
				WriteLine( composing );
			}
		}

		void compose( string text ) {
			if ( text.Trim() != "@" ) {
				if ( composing.Length > 0 ) {
					composing.Append( Environment.NewLine );
				}
				composing.Append( text );
				return;
			}
			string done = composing.ToString();
			composing = null;
			composed( done );
		}

		/// <summary>
		/// Edits obj online until "done"; the prompt shows it.
		/// </summary>
		public void Edit( object obj ) {
			editing = obj;
		}

		/// <summary>
		/// A line while editing: empty or "show" lists the fields, "done" stops, "field value" edits
		/// one; false when the first word names no field.
		/// </summary>
		bool edit( String arg ) {
			if ( arg.IsEmpty || arg == "show" ) {
				foreach ( MemberInfo mi in Olc.GetAllMembers( editing.GetType(), true ) ) {
					WriteLine( "{0,-15}: {1}", mi.Name, new OlcField( editing, mi ).Value );
				}
				return true;
			}
			if ( arg == "done" ) {
				editing = null;
				return true;
			}
			MemberInfo member = Olc.GetMember( editing.GetType(), arg.FirstArg() );
			if ( member == null ) {
				return false;
			}
			new OlcField( editing, member ).Edit( player, arg );
			return true;
		}
		#endregion

		#region Output
		/// <summary>
		/// Shows the first page of text now and keeps the rest for Enter.
		/// </summary>
		public void SendPage( StringBuilder text ) {
			foreach ( string l in text.ToString().Replace( "\r", "" ).TrimEnd( '\n' ).Split( '\n' ) ) {
				page.Enqueue( l );
			}
			showPage();
		}

		public bool HasPage() {
			return page.Count > 0;
		}

		void showPage() {
			for ( int i = Math.Max( screenHeight - 2, 1 ); i > 0 && page.Count > 0; --i ) {
				WriteLine( page.Dequeue() );
			}
		}

		public void Write( object value ) {
			append( Convert.ToString( value ) );
		}

		/// <summary>
		/// Writes text, formatted when args are given.
		/// </summary>
		public void Write( string text, params object[] args ) {
			append( args.Length > 0 ? string.Format( text, args ) : text );
		}

		public void WriteLine( string text, params object[] args ) {
			Write( text, args );
			append( "\n" );
		}

		public void WriteLine( object value ) {
			append( Convert.ToString( value ) + "\n" );
		}

		public void WriteLine() {
			append( "\n" );
		}

		public void WriteToSocket( byte[] data ) {
			output.Write( data, 0, data.Length );
		}

		public void WriteToSocket( byte data ) {
			output.WriteByte( data );
		}

		/// <summary>
		/// Queues text with colour codes expanded and lines ended by CR LF; output that comes
		/// between the player's own commands starts on a fresh line below the prompt.
		/// </summary>
		void append( string text ) {
			if ( output.Length == 0 && sentPrompt && !handling ) {
				WriteToSocket( encoding.GetBytes( "\r\n" ) );
			}
			sentPrompt = false;
			text = colorize( text, player, player != null && player.Flags.Has( 2 ) );
			WriteToSocket( encoding.GetBytes( text.Replace( "\r\n", "\n" ).Replace( "\n", "\r\n" ) ) );
		}

		/// <summary>
		/// Replaces ~x colour codes by ANSI sequences, or drops them when color is off; "~~" gives
		/// "~"; a custom colour marker becomes the viewer's own code for it.
		/// </summary>
		static string colorize( string text, Player viewer, bool color ) {
			var sb = new StringBuilder( text.Length );
			for ( int i = 0; i < text.Length; ++i ) {
				char c = text[i];
				if ( c == '\u0096' ) {
					int end = text.IndexOf( '\u0097', i );
					if ( end < 0 ) {
						break;
					}
					CustomColor custom = CustomColor.Parse( text.Substring( i + 1, end - i - 1 ) );
					string code;
					if ( custom != null && color && ansi.TryGetValue( viewer.Colors[custom].Code, out code ) ) {
						sb.Append( code );
					}
					i = end;
				} else if ( c != '~' ) {
					sb.Append( c );
				} else if ( ++i < text.Length ) {
					string code;
					if ( text[i] == '~' ) {
						sb.Append( '~' );
					} else if ( color && ansi.TryGetValue( text[i], out code ) ) {
						sb.Append( code );
					}
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Asks for the line the state waits for; while playing (or writing) the player's prompt.
		/// </summary>
		void prompt() {
			if ( state == ConnectionState.Playing || state == ConnectionState.NoteText ) {
				player.DisplayPrompt();
				return;
			}
			Write( questions[(int) state], name );
			WriteToSocket( new byte[] { Telopt.IAC, Telopt.GA } );
			sentPrompt = true;
		}
		#endregion
	}
}
