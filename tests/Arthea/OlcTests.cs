/*
 * Drives the online editor and its scripts over telnet as an admin on a shared OlcServer. Admin
 * creates a character, quits, grants it the edit and save powers and logs back in. Script writes
 * one trigger's code through the text editor and leaves the editor. The tests edit rooms, areas,
 * characters and players, fill an area's id range, and build a scripted area that must survive a
 * world save and restart.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Tests.Arthea
{
	public sealed class OlcServer : ArtheaServer
	{
		public OlcServer() : base(4510) { }
	}

	/// <summary>
	/// The online editor and scripts, over telnet as an admin.
	/// </summary>
	public class OlcTests : IClassFixture<OlcServer>
	{
		readonly OlcServer server;

		public OlcTests(OlcServer server)
		{
			this.server = server;
		}

		TelnetClient Admin(string name)
		{
			using (var client = server.NewCharacter(name))
				client.Send("quit", "Good-bye!");
			// MakeAdmin works on the saved player, so the character must be logged out first.
			server.MakeAdmin(name, "edit", "save");
			return server.Login(name);
		}

		/// <summary>
		/// Writes a script through the text editor from the editor of its owner.
		/// </summary>
		static void Script(TelnetClient client, string trigger, params string[] lines)
		{
			// The script is attached to whatever is being edited at that moment. The final "done"
			// leaves that editor, so the next edit command starts fresh.
			client.Send("scripts create " + trigger, "> ");
			client.Send("code", "TextEdit> ");
			foreach (string line in lines)
				client.Send(line, "TextEdit> ");
			Assert.Contains("Script code", client.Send("@", "> "));
			client.Send("done", "> ");
		}

		[Fact]
		public void EditsPlainHookedSelfEditingAndUnknownFieldsUntilDone()
		{
			using (var client = Admin("Shaper"))
			{
				// A bare "edit" prints usage, the last line of which ends with "edits an online
				// player"; the ReadUntil then takes the prompt.
				client.Send("edit", "edits an online player");
				client.ReadUntil("> ");
				// While editing a room, the prompt ends with its id, here 1.
				Assert.EndsWith("1> ", client.Send("edit room", "> "));
				Assert.Contains("Name set to Hall of Tests.", client.Send("name Hall of Tests", "> "));
				// Movement still works inside the editor, and unknown field names answer Huh?.
				Assert.Contains("You can't go in that direction.", client.Send("n", "> "));
				Assert.Contains("No room has that id.", client.Send("exits east 99999", "> "));
				Assert.Contains("Hall of Tests", client.Send("show", "> "));
				Assert.Contains("Huh?", client.Send("xyzzy 5", "> "));
				client.Send("done", "> ");
				// After done, editor fields such as show are ordinary commands again, so "show" is
				// not found.
				Assert.Contains("Huh?", client.Send("show", "> "));

				client.Send("edit area", "> ");
				Assert.Contains("No such clan.", client.Send("clan nobody", "> "));
				client.Send("edit char 1", "> ");
				// Flag fields take names and report the resulting numeric value, while a bad Level
				// value is refused by name.
				Assert.Contains("Flags set to 8.", client.Send("flags wimpy", "> "));
				Assert.Contains("That is not a valid value for Level.", client.Send("level high", "> "));
				Assert.Contains("ProfitBuy set to 5.", client.Send("shop profitbuy 5", "> "));
				client.Send("edit player shaper", "> ");
				Assert.Contains("AdminPowers: Save set.", client.Send("adminpowers save", "> "));
				Assert.Contains("Title set to the Maker.", client.Send("title the Maker", "> "));
				Assert.DoesNotContain("Shaper", client.Send("done", "> "));
			}
		}

		[Fact]
		public void CreatesCreaturesUntilTheAreasIdRangeIsFull()
		{
			using (var client = Admin("Breeder"))
			{
				client.Send("edit area create Kennel", "> ");
				// Ninety-nine creations succeed and the hundredth is refused, which pins how many
				// character ids a newly created area holds.
				for (int i = 0; i < 99; i++)
					Assert.Contains("Character created.", client.Send("edit char create hound", "> "));
				Assert.Contains("No more characters available in this area.", client.Send("edit char create hound", "> "));
			}
		}

		[Fact]
		public void BuildsAndScriptsAnAreaThatComesBackAfterARestart()
		{
			using (var client = Admin("Builder"))
			{
				Assert.Contains("Area created.", client.Send("edit area create Testland", "> "));
				client.Send("done", "> ");
				client.Send("edit room", "> ");
				client.Send("description A quiet test room.", "> ");
				Script(client, "hello", "echo The walls whisper back to $n.");
				string created = client.Send("edit char create goblin", "> ");
				Assert.Contains("Character created.", created);
				// The new character's id is read from the trailing digits of the editor prompt.
				string id = Regex.Match(created, @"(\d+)> $").Groups[1].Value;
				client.Send("shortdescr a small goblin", "> ");
				// The goblin's hello script greets Builder by name and snarls at anyone else, so
				// only the bow may appear.
				Script(client, "hello", "if $n.Name == Builder", "echo $I bows to $n.", "else", "echo $I snarls.", "endif");
				client.Send("edit char " + id, "> ");
				// The goblin template loads a copy of itself on "friend", and the room loads one
				// on "summon".
				Script(client, "friend", "cload " + id);
				client.Send("edit room", "> ");
				Script(client, "summon", "cload " + id);

				client.Send("say summon", "> ");
				string said = client.Send("say hello", "> ");
				Assert.Contains("The walls whisper back to Builder.", said);
				Assert.Contains("A small goblin bows to Builder.", said);
				Assert.DoesNotContain("snarls", said);
				// Each goblin hearing it loads one more, while the message still goes round the room.
				client.Send("say summon", "> ");
				client.Send("say friend", "> ");
				// Trace: the first summon gives 1 goblin and the second gives 2. Each of those 2
				// hears "friend" and loads one more, for 4.
				Assert.Equal(4, Regex.Matches(client.Send("look", "> "), "goblin is here").Count);
				Assert.Contains("World saved.", client.Send("save world", "> "));
				client.Send("quit", "Good-bye!");
			}
			// The area, the room's script and the goblin template were saved with the world, so
			// after the restart summon and hello behave as before.
			server.Restart();
			using (var client = server.Login("Builder"))
			{
				client.Send("say summon", "> ");
				string said = client.Send("say hello", "> ");
				Assert.Contains("The walls whisper back to Builder.", said);
				Assert.Contains("A small goblin bows to Builder.", said);
			}
		}
	}
}
