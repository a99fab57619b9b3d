/*
 * Checks booting, the new and returning login paths, and the command interpreter over telnet
 * against a shared CoreServer. Tests use the fixture's Connect, Login and NewCharacter helpers and
 * read until a prompt text. One test edits a saved player's XML between sessions, and the login
 * that follows must load the changed file.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using Xunit;

namespace Tests.Arthea
{
	public sealed class CoreServer : ArtheaServer
	{
		public CoreServer() : base(4110) { }
	}

	/// <summary>
	/// Boot, login and the interpreter, over telnet.
	/// </summary>
	public class LoginTests : IClassFixture<CoreServer>
	{
		readonly CoreServer server;

		public LoginTests(CoreServer server)
		{
			this.server = server;
		}

		[Fact]
		public void BootBuildsTheVoidAndANewPlayerStartsInLimbo()
		{
			using (var client = server.Connect())
			{
				Assert.Contains("Welcome, traveller", client.ReadUntil("name"));
				client.SendLine("Newbie");
				client.SendLine("y");
				// The passwords "one" and "two" do not match, so the password is asked again and
				// "one" is entered twice.
				client.SendLine("one");
				client.SendLine("two");
				client.SendLine("one");
				client.Send("one", "Keep these stats?");
				client.Send("y", "Choose a class");
				client.Send("Magician", "Choose a race");
				// The message of the day comes after the race choice, and Enter leads into the
				// game with a look at Limbo.
				Assert.Contains("Message of the day", client.Send("human", "[Hit enter to continue]"));
				string look = client.Send("", "> ");
				Assert.Contains("Welcome to Arthea, Newbie.", look);
				Assert.Contains("Limbo", look);
				Assert.Contains("A thick leather book floats here.", look);
			}
		}

		[Fact]
		public void ReturningPlayerNeedsThePasswordAndFindsItsSavedState()
		{
			using (var client = server.NewCharacter("Keeper"))
			{
				// Turns colour off before quitting, so the saved file records the change.
				client.Send("color", "Color disabled.");
				client.SendLine("quit");
				client.ReadUntil("Good-bye!");
				Assert.True(client.WaitForClose());
			}
			var doc = XDocument.Load(server.PlayerFile("Keeper"));
			Assert.True(XmlConvert.ToDouble(doc.Root.Element("Played").Value) > 0);
			// Played is above zero after a session. Blanking it checks that the next login still
			// loads the file.
			doc.Root.Element("Played").Value = "";
			doc.Save(server.PlayerFile("Keeper"));
			using (var client = server.Connect())
			{
				client.ReadUntil("name");
				client.SendLine("keeper");
				// A wrong password ends the connection instead of asking again.
				client.Send("wrong", "Wrong password.");
				Assert.True(client.WaitForClose());
			}
			using (var client = server.Login("keeper"))
			{
				// "enabled" shows colour was still off when the player came back.
				Assert.Contains("Color enabled.", client.Send("color", "> "));
			}
		}

		[Fact]
		public void InterpreterFindsCommandsByPrefixOrAliasAndElseSaysHuh()
		{
			using (var client = server.NewCharacter("Talker"))
			{
				// A leading apostrophe is an alias for say, and "n" is a prefix that finds the
				// north move.
				Assert.Contains("You say 'hi there'", client.Send("'hi there", "> "));
				Assert.Contains("Say what?", client.Send("say", "> "));
				Assert.Contains("You can't go in that direction.", client.Send("n", "> "));
				Assert.Contains("Huh?", client.Send("xyzzy", "> "));
				// With autolook off, an empty line shows nothing. Once "autol" turns it on by
				// prefix, an empty line shows the room.
				Assert.DoesNotContain("Limbo", client.Send("", "> "));
				Assert.Contains("Autolook enabled.", client.Send("autol", "> "));
				Assert.Contains("+-----------+ You are floating in darkness.", client.Send("", "> "));
			}
		}

		[Fact]
		public void AdminCommandsAreNotForPlayersBelowTheirLevel()
		{
			using (var client = server.NewCharacter("Boss"))
			{
				Assert.Contains("Huh?", client.Send("adminlock", "> "));
				// The command list for a player below admin level leaves out adminlock as well as
				// refusing it.
				Assert.DoesNotContain("adminlock", client.Send("commands", "[Hit enter to continue]"));
			}
		}
	}
}
