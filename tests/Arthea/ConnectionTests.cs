/*
 * Drives the telnet side of a running server: negotiation, colour codes, the pager, prompts, every
 * login branch, reconnecting, and everyday commands. Some tests use raw TcpClient streams, read
 * and written as Latin-1 so each byte maps to one char and telnet commands and ANSI escapes can be
 * compared directly. The rest use the TelnetClient helpers from the fixture. Several tests create
 * a character, quit, change its player XML on disk or make it an admin, then log back in to see
 * the change take effect.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace Tests.Arthea
{
	public sealed class ConnectionServer : ArtheaServer
	{
		public ConnectionServer() : base(4210) { }
	}

	/// <summary>
	/// The telnet link over a running server: negotiation, colour, pager, prompt, the login's
	/// branches, reconnecting, and the player's everyday commands.
	/// </summary>
	public class ConnectionTests : IClassFixture<ConnectionServer>
	{
		readonly ConnectionServer server;

		public ConnectionTests(ConnectionServer server)
		{
			this.server = server;
		}

		/// <summary>
		/// Reads raw text (telnet bytes and colour codes kept) until wanted comes.
		/// </summary>
		static string RawUntil(NetworkStream stream, string wanted)
		{
			// Rescans the whole text after every read, so a wanted string split across two reads
			// is still found.
			var text = new StringBuilder();
			var buffer = new byte[4096];
			stream.ReadTimeout = 10000;
			while (!text.ToString().Contains(wanted))
			{
				int count;
				try
				{
					// Once the 10 second ReadTimeout runs out, the read throws an IOException.
					// That case is treated like a closed stream, so a missing string ends in an
					// error that shows everything received.
					count = stream.Read(buffer, 0, buffer.Length);
				}
				catch (IOException)
				{
					count = 0;
				}
				if (count == 0)
					throw new IOException("No \"" + wanted + "\" in:\n" + text);
				// Code page 28591 is ISO-8859-1, which maps bytes 0 to 255 to the same char codes,
				// so "\xff" and ESC survive the decoding unchanged.
				text.Append(Encoding.GetEncoding(28591).GetString(buffer, 0, count));
			}
			return text.ToString();
		}

		static void RawSend(NetworkStream stream, string text)
		{
			byte[] bytes = Encoding.GetEncoding(28591).GetBytes(text);
			stream.Write(bytes, 0, bytes.Length);
		}

		[Fact]
		public void NegotiationAsksForTheWindowSizeRefusesTheRestAndPagesByTheReportedHeight()
		{
			using (var tcp = new TcpClient("127.0.0.1", server.Port))
			{
				var stream = tcp.GetStream();
				// The server opens with IAC DO NAWS, asking for the window size, before the name
				// prompt.
				Assert.StartsWith("\xff\xfd\x1f", RawUntil(stream, "name"));
				// The client offers IAC WILL TERMINAL-TYPE, and the server must refuse it with IAC
				// DONT TERMINAL-TYPE.
				RawSend(stream, "\xff\xfb\x18");
				Assert.Contains("\xff\xfe\x18", RawUntil(stream, "\xff\xfe\x18"));
				// The NAWS subnegotiation reports width 0x0050 = 80 and height 0x000a = 10, ending
				// with IAC SE. All the new-character answers follow in the same write: name, yes,
				// password twice, keep stats, class, race and Enter.
				RawSend(stream, "\xff\xfa\x1f\x00\x50\x00\x0a\xff\xf0Pager\r\ny\r\npw\r\npw\r\ny\r\nMagician\r\nhuman\r\n\r\n");
				RawUntil(stream, "Welcome to Arthea, Pager.");
				RawSend(stream, "commands\r\n");
				string page = RawUntil(stream, "[Hit enter to continue]");
				// Drops the login text and the echo, so only the command list up to the pager
				// prompt is counted.
				page = page.Substring(page.IndexOf("Commands available:"));
				// Ten pieces after splitting on '\n' ties the page length to the reported height
				// of 10 rows.
				Assert.Equal(8 + 2, page.Split('\n').Length);
				RawSend(stream, "\r\n");
				// Enter shows the next page, which starts with the "areas" entry in bold white.
				Assert.StartsWith("\x1b[1;37mareas     :", RawUntil(stream, "[Hit enter to continue]"));
			}
		}

		[Fact]
		public void ColourCodesFollowThePlayersColoursAndGoWhenColourIsOff()
		{
			using (var tcp = new TcpClient("127.0.0.1", server.Port))
			{
				var stream = tcp.GetStream();
				RawSend(stream, "Painter\r\ny\r\npw\r\npw\r\ny\r\nMagician\r\nhuman\r\n\r\n");
				// The new player's first look ends with the book's line, so the room text is
				// consumed before the say.
				RawUntil(stream, "floats here.");
				RawSend(stream, "say hi\r\n");
				// The say colour is yellow (0;33), the spoken words are bright yellow (1;33), and
				// the line ends with a reset.
				RawUntil(stream, "\x1b[0;33mYou say '\x1b[1;33mhi\x1b[0;33m'\x1b[0m");
				// Setting the say colour to red changes only the frame of the line; the spoken
				// words stay bright yellow.
				RawSend(stream, "color say r\r\nsay again\r\n");
				RawUntil(stream, "\x1b[0;31mYou say '\x1b[1;33magain");
				// "color" with no argument turns colour off, and "~~" shows as a single tilde in
				// "plain ~'".
				RawSend(stream, "color\r\nsay plain ~~\r\n");
				string off = RawUntil(stream, "plain ~'");
				Assert.DoesNotContain("\x1b", off.Substring(off.IndexOf("Color disabled.")));
			}
		}

		[Fact]
		public void OthersOutputComesOnAFreshLineFollowedByThePrompt()
		{
			using (var listener = server.NewCharacter("Listener"))
			using (var speaker = server.NewCharacter("Speaker"))
			{
				listener.ReadAll();
				speaker.Send("say hello there", "> ");
				// The exact match requires a newline before another player's output and the prompt
				// right after it.
				Assert.Equal("\nSpeaker says 'hello there'\n> ", listener.ReadUntil("> "));
			}
		}

		[Fact]
		public void LookShowsTheMapACharacterAnItemOrNothing()
		{
			using (var client = server.NewCharacter("Looker"))
			{
				Assert.Contains("+-----------+ You are floating in darkness.", client.Send("look", "> "));
				Assert.Contains("You don't see anything special about a lost soul.", client.Send("look soul", "> "));
				Assert.Contains("A thick leather book floats here.", client.Send("look book", "> "));
				Assert.Contains("You can't seem to find unicorn.", client.Send("look unicorn", "> "));
			}
		}

		[Fact]
		public void MovingTellsTheRoomAndNeedsEnergy()
		{
			using (var client = server.NewCharacter("Walker"))
				client.Send("quit", "Good-bye!");
			server.MakeAdmin("Walker", "edit");
			using (var watcher = server.NewCharacter("Watcher"))
			using (var walker = server.Login("Walker"))
			{
				Assert.Contains("You can't go in that direction.", walker.Send("down", "> "));
				// Adds an up exit to room 1 from inside the room editor, so the walker can move
				// without leaving the start room's area.
				walker.Send("edit room", "> ");
				walker.Send("exits up 1", "> ");
				walker.Send("done", "> ");
				watcher.ReadAll();
				Assert.Contains("Limbo", walker.Send("up", "> "));
				// The watcher never moves, so seeing the arrival shows that up leads back into the
				// room they share.
				Assert.Contains("Walker arrives from the Down", watcher.ReadUntil("> "));
				walker.Send("edit player walker", "> ");
				// With movement set to 0, the same move is refused for lack of energy.
				walker.Send("move 0", "> ");
				walker.Send("done", "> ");
				Assert.Contains("You don't have the energy.", walker.Send("up", "> "));
			}
		}

		[Fact]
		public void InformationCommandsAnswer()
		{
			using (var client = server.NewCharacter("Scholar"))
			{
				Assert.Contains("You are not affected by anything.", client.Send("affects", "> "));
				Assert.Contains("The Void", client.Send("areas", "> "));
				Assert.Contains("You know no skills.", client.Send("skills", "> "));
				Assert.Contains("MapBorder Items RoomName Say SayText", client.Send("color help", "(see help color)."));
				Assert.Contains("Valid customizable types:", client.Send("color say", "(see help color)."));
				// Waits until the Hold slot line reads Nothing, which shows no item is held.
				client.Send("equipment", "<Hold        > Nothing");
			}
		}

		[Fact]
		public void WearAndRemoveUseTheCarriedItemsAndTheirSlot()
		{
			using (var client = server.NewCharacter("Dresser"))
				client.Send("quit", "Good-bye!");
			var doc = XDocument.Load(server.PlayerFile("Dresser"));
			// Each added item defaults to Hold and carries a permanent AC affect whose modifier is
			// its name's length: torch 5, lantern 7.
			foreach (string name in new[] { "torch", "lantern" })
				doc.Root.Element("Carrying").Add(new XElement("Item",
					new XElement("Name", name), new XElement("ShortDescr", "a " + name),
					new XElement("RoomDescr", "A " + name + " lies here."),
					new XElement("DefaultWearLocation", "Hold"), new XElement("Index", 1), new XElement("Affects",
					new XElement("Affect", new XElement("Duration", -1), new XElement("Modifier", name.Length), new XElement("What", "AC")))));
			doc.Save(server.PlayerFile("Dresser"));
			using (var client = server.Login("Dresser"))
			{
				Assert.Contains("Wear what?", client.Send("wear", "> "));
				Assert.Contains("You aren't carrying that.", client.Send("wear sword", "> "));
				Assert.Contains("You hold a torch.", client.Send("wear torch", "> "));
				Assert.Contains("You are already wearing a torch.", client.Send("wear torch", "> "));
				// Wearing the lantern in the occupied Hold slot removes the torch first.
				string swap = client.Send("wear lantern", "> ");
				Assert.Contains("You remove a torch.", swap);
				Assert.Contains("You hold a lantern.", swap);
				client.Send("equipment", "<Hold        > a lantern");
				client.ReadAll();
				// With the torch removed, its AC affect of 5 is gone from the affects list.
				Assert.DoesNotContain("by 5", client.Send("affects", "> "));
				Assert.Contains("You remove a lantern.", client.Send("remove lantern", "> "));
				Assert.Contains("You are not wearing a lantern.", client.Send("remove lantern", "> "));
				// The torch is worn when the player quits, so the next login restores it with its
				// affect. Removing it then must leave no affect behind.
				client.Send("wear torch", "> ");
				client.Send("quit", "Good-bye!");
			}
			using (var client = server.Login("Dresser"))
			{
				client.Send("remove torch", "> ");
				Assert.Contains("You are not affected by anything.", client.Send("affects", "> "));
			}
		}

		[Fact]
		public void ASkillsWaitHoldsTheNextCommand()
		{
			using (var client = server.NewCharacter("Kicker"))
				client.Send("quit", "Good-bye!");
			var doc = XDocument.Load(server.PlayerFile("Kicker"));
			doc.Root.Element("Level").Value = "10";
			doc.Root.Element("Class").Value = "Thief";
			doc.Root.Element("Learned").Add(new XElement("Skill", new XAttribute("name", "kick"), new XAttribute("value", 75)));
			doc.Save(server.PlayerFile("Kicker"));
			using (var client = server.Login("Kicker"))
			{
				var started = DateTime.Now;
				// Both lines are sent without waiting, so "say done" sits queued behind the kick's
				// wait. The elapsed time of at least 700 ms shows the queued command was held.
				client.SendLine("kick nobody");
				client.SendLine("say done");
				Assert.Contains("They aren't here.", client.ReadUntil("You say 'done'"));
				Assert.True(DateTime.Now - started >= TimeSpan.FromMilliseconds(700));
			}
		}

		[Fact]
		public void LoginAsksAgainOnBadAnswers()
		{
			using (var client = server.Connect())
			{
				client.ReadUntil("name");
				// "x1" fails the name rule and the name is asked again; then "n" declines
				// "Chooser" and the name prompt comes back.
				Assert.Contains("Names are 3 to 12 letters.", client.Send("x1", "name"));
				client.Send("Chooser", "(Y/N)");
				client.Send("n", "name");
				client.Send("Chooser", "(Y/N)");
				client.SendLine("y");
				client.SendLine("pw");
				client.Send("pw", "Keep these stats?");
				// Refusing the stats rolls again and asks the same question.
				Assert.Contains("Keep these stats?", client.Send("n", "Keep these stats?"));
				client.Send("y", "Choose a class");
				Assert.Contains("That is not a class.", client.Send("Bard", "Choose a class"));
				client.Send("thief", "Choose a race");
				Assert.Contains("That is not a race.", client.Send("elf", "Choose a race"));
				client.Send("Human", "[Hit enter to continue]");
				Assert.Contains("Welcome to Arthea, Chooser.", client.Send("", "> "));
			}
		}

		[Fact]
		public void ASecondLoginTakesTheLinkOver()
		{
			using (var first = server.NewCharacter("Twin"))
			using (var second = server.Connect())
			{
				second.ReadUntil("name");
				second.SendLine("twin");
				// Giving the right password for a character already online leads to the Reconnect
				// question, not a second login.
				second.Send(ArtheaServer.Password, "Reconnect? (Y/N)");
				Assert.Contains("Reconnecting.", second.Send("y", "> "));
				// The first link is told it was taken over and then closed, while the character
				// keeps going on the second link.
				Assert.Contains("This link has been taken over.", first.ReadAll());
				Assert.True(first.WaitForClose());
				Assert.Contains("You say 'still here'", second.Send("say still here", "> "));
			}
		}

		[Fact]
		public void AReconnectToAPlayerWhoQuitMeanwhileLogsTheSavedPlayerIn()
		{
			using (var first = server.NewCharacter("Leaver"))
			using (var second = server.Connect())
			{
				second.ReadUntil("name");
				second.SendLine("leaver");
				second.Send(ArtheaServer.Password, "Reconnect? (Y/N)");
				// The first player quits while the second is still at the Reconnect prompt. The
				// "y" then finds no one online, so the saved player goes through the normal login
				// and its message of the day.
				first.Send("quit", "Good-bye!");
				Assert.True(first.WaitForClose());
				second.Send("y", "[Hit enter to continue]");
				Assert.Contains("Limbo", second.Send("", "> "));
			}
		}

		[Fact]
		public void SaveQuitAndALostLinkKeepThePlayer()
		{
			using (var client = server.NewCharacter("Keepsake"))
			{
				// Autolook starts off, so this turns it on, and the explicit save keeps it.
				client.Send("autolook", "> ");
				Assert.Contains("Keepsake saved.", client.Send("save", "> "));
			}
			Assert.True(File.Exists(server.PlayerFile("Keepsake")));
			Thread.Sleep(500);
			// Ending the using without quit drops the link. This login shows the saved autolook
			// on, since an empty line shows the room, and then turns it off before dropping the
			// link again.
			using (var client = server.Login("Keepsake"))
			{
				Assert.Contains("Limbo", client.Send("", "> "));
				client.Send("autolook", "> ");
			}
			Thread.Sleep(500);
			using (var client = server.Login("Keepsake"))
				Assert.Contains("Autolook enabled.", client.Send("autolook", "> "));
		}
	}
}
