/*
 * Checks note boards, unread counts, socials and helps over telnet against one shared BoardServer.
 * The fixture's constructor sets up everything before any test runs: it writes a help and social
 * area file and two board files, creates five characters, edits their player files on disk,
 * restarts and has the admin import the area file. The tests then log in as those characters by
 * name, and their notes, socials and helps all live on the same running server. The last test
 * saves the world and restarts, so what earlier tests wrote is carried into it.
 */
using System.IO;
using System.Xml.Linq;
using Xunit;

namespace Tests.Arthea
{
	/// <summary>
	/// A server with an admin-only and a personal board, and socials and helps imported by an admin
	/// from a ROM file.
	/// </summary>
	public sealed class BoardServer : ArtheaServer
	{
		/// <summary>
		/// Each character is quit right after it is created, so its player file exists on disk
		/// before SetBoard rewrites it. Restart comes after every disk edit, and the import runs
		/// last, on the restarted server.
		/// </summary>
		public BoardServer() : base(4410)
		{
			// The area text keeps the layout the importer reads. Under #HELPS each entry is a
			// level and keywords ending in a tilde, then its text ending in a tilde, and "0 $~"
			// closes the section. Under #SOCIALS, smile has all eight messages and nod has only
			// its first one; "#" ends a social.
			File.WriteAllText(Path.Combine(Folder, "social.are"), string.Join("\n",
				"#HELPS", "0 COLOR COLOUR~", "Colour codes: use a tilde before a letter.~",
				"60 WIZHELP~", "Admin commands: import, list, peace.~", "0 $~", "",
				"#SOCIALS", "smile 0 0", "You smile happily.", "$n smiles happily.", "You smile at $N.",
				"$n beams a smile at $N.", "$n smiles at you.", "There's no one by that name around.",
				"You smile at yourself.", "$n smiles at $mself.", "nod 0 0", "You nod.", "#", "#0", "", "#$", ""));
			// Staff needs Admin to read and write. Mail is Personal, so a note there is seen only
			// by the player it is addressed to.
			File.WriteAllText(Path.Combine(Folder, "lib", "notes", "staff.xml"),
				"<Board><Name>Staff</Name><ReadPermission>Admin</ReadPermission><WritePermission>Admin</WritePermission></Board>");
			File.WriteAllText(Path.Combine(Folder, "lib", "notes", "mail.xml"),
				"<Board><Name>Mail</Name><ReadPermission>Personal</ReadPermission></Board>");
			foreach (string name in new[] { "Imp", "Ann", "Cid", "Eve", "Dag" })
				Quit(NewCharacter(name));
			// Imp gets the import power, needed for the import below, and the save power, which
			// the restart test uses for "save world".
			MakeAdmin("Imp", "import", "save");
			SetBoard("Ann", "Mail");
			SetBoard("Cid", "Mail");
			SetBoard("Dag", "Mail");
			// Eve is an ordinary player put on Staff, so she meets both admin refusals in
			// AdminAndPersonalBoardsKeepTheirNotesFromOthers.
			SetBoard("Eve", "Staff");
			Restart();
			using (var imp = Login("imp"))
				Assert.Contains("imported 2 socials", imp.Send("import " + Path.Combine(Folder, "social.are"), "> "));
		}

		/// <summary>
		/// Waits for the server to close the link before disposing, so the logout is finished when
		/// the next step edits that player's file.
		/// </summary>
		public static void Quit(TelnetClient client)
		{
			client.Send("quit", "Good-bye!");
			client.WaitForClose();
			client.Dispose();
		}

		/// <summary>
		/// Only replaces the text of the player's existing Board element. Element returns null when
		/// the element is missing, and then reading Value throws NullReferenceException.
		/// </summary>
		void SetBoard(string name, string board)
		{
			var doc = XDocument.Load(PlayerFile(name));
			doc.Root.Element("Board").Value = board;
			doc.Save(PlayerFile(name));
		}
	}

	/// <summary>
	/// Notes, unread, socials and help over telnet.
	/// </summary>
	public class BoardTests : IClassFixture<BoardServer>
	{
		readonly BoardServer server;

		public BoardTests(BoardServer server)
		{
			this.server = server;
		}

		/// <summary>
		/// Walks the note prompts in order: recipient, subject, one line in the text editor, "@" to
		/// leave the editor, then the Y/N answer. Confirming with "n" discards the note, as the
		/// first test shows.
		/// </summary>
		static void WriteNote(TelnetClient client, string to, string subject, string confirm)
		{
			client.Send("note write", "To: ");
			client.Send(to, "Subject: ");
			client.Send(subject, "TextEdit> ");
			client.Send("first line", "TextEdit> ");
			client.Send("@", "(Y/N)");
			client.Send(confirm, "> ");
		}

		[Fact]
		public void NoteWrittenThroughTheNannyIsCountedUnreadAndReadOnce()
		{
			using (var writer = server.NewCharacter("Scribe"))
			using (var reader = server.NewCharacter("Reader"))
			{
				WriteNote(writer, "all", "Kept", "y");
				WriteNote(writer, "all", "Dropped", "n");
				// The writer's own note never counts as unread for the writer, and the discarded
				// "Dropped" note counts for nobody.
				Assert.Contains("You have 0 unread notes on the General board.", writer.Send("unread", "> "));
				Assert.Contains("You have 1 unread notes on the General board.", reader.Send("unread", "> "));
				Assert.DoesNotContain("Dropped", reader.Send("note list", "> "));
				// A bare "note" shows the next unread note; after that, "note read" with no number
				// finds none left.
				string note = reader.Send("note", "> ");
				Assert.Contains("From   : Scribe", note);
				Assert.Contains("Subject: Kept", note);
				Assert.Contains("first line", note);
				Assert.Contains("You have no unread notes on the General board.", reader.Send("note read", "> "));
				// Notes are numbered from 0, and reading one by number works even after it has
				// been read.
				Assert.Contains("Subject: Kept", reader.Send("note read 0", "> "));
				WriteNote(writer, "all", "Later", "y");
				// After "Later" arrives it is note 1. Reading 1 and then 0 again leaves 0 unread.
				reader.Send("note read 1", "> ");
				reader.Send("note read 0", "> ");
				Assert.Contains("You have 0 unread notes on the General board.", reader.Send("unread", "> "));
				// Each bad form gets its own reply: a number past the end, text that is not a
				// number, and an unknown subcommand that shows the syntax.
				Assert.Contains("No such note.", reader.Send("note read 7", "> "));
				Assert.Contains("Invalid note number.", reader.Send("note read x", "> "));
				Assert.Contains("Syntax: note", reader.Send("note burn", "> "));
			}
		}

		[Fact]
		public void AdminAndPersonalBoardsKeepTheirNotesFromOthers()
		{
			using (var eve = server.Login("eve"))
			{
				Assert.Contains("You have to be an administrator to write notes on the Staff board.", eve.Send("note write", "> "));
				Assert.Contains("You must have administrator privledges to read notes on the Staff board.", eve.Send("note", "> "));
			}
			using (var ann = server.Login("ann"))
				WriteNote(ann, "Cid", "For Cid only", "y");
			using (var dag = server.Login("dag"))
			{
				// Dag is on Mail but is not the addressee, so the note is neither counted nor
				// readable for him, even as number 0.
				Assert.Contains("You have 0 unread notes on the Mail board.", dag.Send("unread", "> "));
				Assert.Contains("No such note.", dag.Send("note read 0", "> "));
			}
			using (var cid = server.Login("cid"))
			{
				Assert.Contains("You have 1 unread notes on the Mail board.", cid.Send("unread", "> "));
				Assert.Contains("For Cid only", cid.Send("note", "> "));
			}
		}

		[Fact]
		public void SocialsReachThePlayerTheTargetAndTheRoom()
		{
			using (var sue = server.NewCharacter("Sue"))
			using (var tom = server.NewCharacter("Tom"))
			{
				// Clears the pending login and arrival output so the later reads see only the
				// socials.
				sue.ReadAll();
				tom.ReadAll();
				Assert.Contains("You smile happily.", sue.Send("smile", "> "));
				Assert.Contains("Sue smiles happily.", tom.ReadUntil("smiles happily."));
				Assert.Contains("You smile at Tom.", sue.Send("smile tom", "> "));
				Assert.Contains("Sue smiles at you.", tom.ReadUntil("at you."));
				Assert.Contains("There's no one by that name around.", sue.Send("smile zed", "> "));
				Assert.Contains("You smile at yourself.", sue.Send("smile sue", "> "));
				// Tom gets the room's self-target message, and $mself depends on Sue's sex, so the
				// pattern takes either form with only punctuation or the prompt around it.
				Assert.Matches("^\\W*Sue smiles at h(im|er)self\\W*$", tom.ReadAll());
				// nod has no message for a target, so the targeted form prints nothing but the
				// prompt.
				Assert.Matches("^\\W*$", sue.Send("nod sue", "> "));
				Assert.Contains("smile", sue.Send("socials", "> "));
			}
		}

		[Fact]
		public void HelpShowsTheFirstMatchAndAdminHelpOnlyToAdmins()
		{
			using (var ann = server.Login("ann"))
			{
				// "col" is a prefix of the built-in colour help, shown first, whose text runs to
				// "for red." The ReadUntil after it drains the rest up to the prompt.
				Assert.Contains("Syntax: color", ann.Send("help col", "for red."));
				ann.ReadUntil("> ");
				// WIZHELP has a higher level than Ann's, so even its prefix finds nothing for her,
				// while Imp sees it below.
				Assert.Contains("No help on that word.", ann.Send("help wiz", "> "));
				Assert.Contains("Syntax: help", ann.Send("help", "> "));
			}
			using (var imp = server.Login("imp"))
				Assert.Contains("Admin commands", imp.Send("help wizhelp", "> "));
		}

		[Fact]
		public void NotesSocialsAndHelpsComeBackAfterARestart()
		{
			// Ann writes the note to herself on Mail, so after the restart only she can list it.
			using (var ann = server.Login("ann"))
				WriteNote(ann, "Ann", "Survivor", "y");
			using (var imp = server.Login("imp"))
				Assert.Contains("World saved.", imp.Send("save world", "> "));
			server.Restart();
			using (var ann = server.Login("ann"))
			{
				Assert.Contains("Survivor", ann.Send("note list", "> "));
				Assert.Contains("You nod.", ann.Send("nod", "> "));
				// "colour" matches only the imported entry, while "color" still reaches the
				// built-in help first, so both help sources survive the restart.
				Assert.Contains("Colour codes", ann.Send("help colour", "> "));
				Assert.Contains("Syntax: color", ann.Send("help color", "for red."));
			}
		}
	}
}
