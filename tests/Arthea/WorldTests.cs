/*
 * Drives a running WorldServer over telnet from start to finish. Each test creates characters,
 * grants admin powers, writes files into the server folder, then sends commands and checks the
 * replies. One server serves the whole class through the xunit fixture, so characters and saved
 * files stay between tests, and Restart reloads everything from disk. The cases cover ROM import
 * and its errors, save world and the next boot, continents and areas under lib, and the list,
 * resets and peace commands.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests.Arthea
{
	/// <summary>
	/// The server shared by every test in WorldTests, listening on port 4310.
	/// </summary>
	public sealed class WorldServer : ArtheaServer
	{
		public WorldServer() : base(4310) { }
	}

	/// <summary>
	/// The world over telnet: ROM import, save world and the next boot, resets, list, peace.
	/// </summary>
	public class WorldTests : IClassFixture<WorldServer>
	{
		/// <summary>
		/// A small ROM area: a mobile, an object of each kind the importer converts, two rooms
		/// joined by exits (and one to an area not imported), resets (a second guard reset that
		/// finds its guard there already, two guards in the hall), a shop, a special, a social and
		/// a help.
		/// </summary>
		const string RomArea = @"#AREADATA
Name Test Zone~
Builders None~
VNums 3000 3099
Credits {All} Tester~
Security 9
End

#MOBILES
#3000
guard cityguard~
the cityguard~
A cityguard stands here.
~
He looks strong.
~
human~
ABG 0 0 0
10 0 2d8+100 1d1+99 1d6+2 punch
-4 -4 -4 0
0 0 0 0
stand stand female 20
0 0 large 0
F aff 0
#0

#OBJECTS
#3001
sword long~
a long sword~
A long sword lies here.~
steel~
weapon 0 AN
sword 3 6 slash 0
5 10 100 P
A 17 -2
#3002
bag~
a bag~
A bag lies here.~
cloth~
container 0 A
100 A 0 5 100
1 2 10 G
#3003
flask~
a flask~
A flask lies here.~
glass~
drink 0 A
10 10 'water' 0 0
1 1 5 P
#3004
wand~
a wand~
A wand lies here.~
wood~
wand 0 A
10 5 4 'fireball' 0
5 1 50 P
#3005
staff~
a staff~
A staff lies here.~
wood~
staff 0 A
10 6 3 'lightning' 0
5 4 50 P
#3006
potion~
a potion~
A potion lies here.~
glass~
potion 0 A
12 'cure light' '' '' ''
1 1 20 P
#3007
pill~
a pill~
A pill lies here.~
herb~
pill 0 A
8 'armor' '' '' ''
1 1 20 P
#3008
scroll~
a scroll~
A scroll lies here.~
paper~
scroll 0 A
9 'bless' '' '' ''
1 1 20 P
#3009
bread~
a loaf of bread~
A loaf of bread lies here.~
bread~
food 0 A
5 0 0 0 0
1 1 5 P
#3010
helmet~
a helmet~
A helmet lies here.~
iron~
armor 0 AE
7 7 7 0 0
2 5 40 W
#3011
portal~
a portal~
A shimmering portal stands here.~
energy~
portal 0 0
3 A C 3001 0
10 0 0 P
#3012
bench~
a bench~
A bench stands here.~
wood~
furniture 0 0
0 0 BE 150 120
1 30 10 P
#3013
coins~
some coins~
Some coins lie here.~
gold~
money 0 A
50 0 0 0 0
1 0 50 P
#0

#ROOMS
#3001
Temple Square~
You stand in a square before the temple.
~
0 0 1
D0
A door to the north.
~
~
1 -1 3002
D3
The road to Midgaard, not imported.
~
~
0 -1 9999
S
#3002
Inner Hall~
A quiet hall.
~
0 0 0
D2
~
~
0 -1 3001
E
statue~
A marble statue.
~
S
#0

#RESETS
M 0 3000 1 3001 1
E 1 3001 0 16
G 1 3013 0
M 0 3000 1 3001 1
O 0 3002 0 3001
P 0 3003 0 3002 1
O 0 3012 0 3002
M 0 3000 2 3002 2
D 0 3001 0 1
S

#SHOPS
3000 0 0 0 0 0 120 80 6 22 ; the guard's shop
0

#SPECIALS
M 3000 spec_guard
S

#SOCIALS
beam 0 0
You beam.
$n beams.
You beam at $N.
$n beams at $N.
$n beams at you.
$
You beam at yourself.
$n beams at $mself.
#0

#HELPS
0 TESTHELP~
This is the test help.
~
0 $~

#$
";

		readonly WorldServer server;

		public WorldTests(WorldServer server)
		{
			this.server = server;
		}

		/// <summary>
		/// Creates the character and quits so that it exists, grants the powers, and logs in again
		/// so the returned client has them.
		/// </summary>
		TelnetClient Admin(string name, params string[] powers)
		{
			using (var client = server.NewCharacter(name))
				client.Send("quit", "Good-bye!");
			server.MakeAdmin(name, powers);
			return server.Login(name);
		}

		void WriteFile(string name, string text)
		{
			// Import is given bare file names, so input files go straight into the server folder.
			File.WriteAllText(Path.Combine(server.Folder, name), text);
		}

		[Fact]
		public void ImportedAreaIsWalkedIntoSavedByWorldSaveAndLoadedAtTheNextBoot()
		{
			WriteFile("test.are", RomArea);
			using (var client = Admin("Builder", "import", "edit", "save", "resets"))
			{
				// Send reads replies until the given text, here the help count, so the whole
				// import report is captured.
				string report = client.Send("import test.are", "imported 1 helps.");
				Assert.Contains("Importing Test Zone...", report);
				Assert.Contains("imported 1 characters.", report);
				Assert.Contains("imported 13 items.", report);
				Assert.Contains("imported 2 rooms.", report);
				Assert.Contains("imported 8 resets.", report);
				// Drains whatever is left before the next command and its reply.
				client.ReadAll();
				Assert.Contains("You beam.", client.Send("beam", "> "));
				Assert.Contains("This is the test help.", client.Send("help testhelp", "> "));

				// The admin stands in Limbo, so this edits Limbo's north exit to reach the
				// imported square, room 3001. The check after restart looks for this exit in
				// void.xml.
				client.Send("edit room", "> ");
				Assert.Contains("Exit north now leads to room 3001.", client.Send("exits north 3001", "> "));
				client.Send("done", "> ");
				string square = client.Send("north", "> ");
				Assert.Contains("Temple Square", square);
				// Exactly one guard: the second guard reset for 3001 finds its guard already
				// present.
				Assert.Single(Regex.Matches(square, "A cityguard stands here."));
				Assert.Contains("A bag lies here.", square);
				// The E reset is listed with the sword held.
				Assert.Contains("a long sword - Location: Hold", client.Send("resets", "> "));
				// The west exit points at 9999, which was not imported. It can't be walked, but
				// the room editor still shows it.
				Assert.Contains("You can't go in that direction.", client.Send("west", "> "));
				client.Send("edit room", "> ");
				Assert.Contains("West - To Room [9999]", client.Send("show", "> "));
				client.Send("done", "> ");
				Assert.Contains("World saved.", client.Send("save world", "> "));
			}
			// Save world writes the imported area to lib/area/test.xml, named after the imported
			// file.
			string saved = File.ReadAllText(Path.Combine(server.Folder, "lib", "area", "test.xml"));
			// Each ROM object kind must be saved as its own item type, for 13 kinds and 13
			// imported items.
			foreach (string kind in new[] { "Weapon", "Container", "DrinkContainer", "Wand", "Staff", "Potion", "Pill",
				"Scroll", "Food", "Armor", "Portal", "Furniture", "Money" })
				Assert.Contains("xsi:type=\"" + kind + "Item\"", saved);

			server.Restart();
			using (var client = server.Login("Builder"))
			{
				string square = client.Send("look", "> ");
				Assert.Contains("You stand in a square before the temple.", square);
				Assert.Single(Regex.Matches(square, "A cityguard stands here."));
				string hall = client.Send("north", "> ");
				Assert.Contains("Inner Hall", hall);
				// The hall reset asks for 2 guards, and both must be there after boot.
				Assert.Equal(2, Regex.Matches(hall, "A cityguard stands here.").Count);
				Assert.Contains("A bench stands here.", hall);
			}
			Assert.Contains("<ToRoom>3001</ToRoom>", File.ReadAllText(Path.Combine(server.Folder, "lib", "area", "void.xml")));
		}

		[Fact]
		public void ContinentsAndAreasUnderLibAreLoadedAtBoot()
		{
			using (var client = Admin("Keeper", "save", "edit"))
				Assert.Contains("World saved.", client.Send("save world", "> "));
			string lib = Path.Combine(server.Folder, "lib");
			// Continents and areas are plain XML files. An area joins a continent by the name in
			// its Continent element, and a Description is optional.
			File.WriteAllText(Path.Combine(lib, "continent", "northland.xml"),
				"<Continent><Name>Northland</Name><DefaultAreaType>Hills</DefaultAreaType></Continent>");
			File.WriteAllText(Path.Combine(lib, "area", "vale.xml"), "<Area><BaseId>7000</BaseId><MaxId>7099</MaxId>"
				+ "<Name>Frost Vale</Name><Description>cold</Description><Continent>Northland</Continent></Area>");
			File.WriteAllText(Path.Combine(lib, "continent", "southland.xml"), "<Continent><Name>Southland</Name></Continent>");
			File.WriteAllText(Path.Combine(lib, "area", "dunes.xml"), "<Area><BaseId>7100</BaseId><MaxId>7199</MaxId>"
				+ "<Name>Dunes</Name><Continent>Southland</Continent></Area>");
			server.Restart();
			using (var client = server.NewCharacter("Walker"))
			{
				string areas = client.Send("areas", "> ");
				// The list groups areas under "In <continent>:" headings. Each pattern ends at the
				// next heading, and The Void, with no continent, falls under "Other areas".
				Assert.Matches("In Northland:\\s+Frost Vale: cold\\s+(In|Other)", areas);
				Assert.Matches("In Southland:\\s+Dunes\\s+(In|Other)", areas);
				Assert.Matches("Other areas:\\s+The Void", areas);
			}
			using (var client = server.Login("Keeper"))
			{
				client.Send("edit area", "> ");
				// "north" is accepted for Northland, and the area edited is The Void, where Keeper
				// stands.
				Assert.Contains("Continent set to Northland.", client.Send("continent north", "> "));
				// The Void now follows Frost Vale under Northland.
				Assert.Matches("In Northland:\\s+Frost Vale: cold\\s+The Void", client.Send("areas", "> "));
			}
		}

		[Fact]
		public void ImportErrorsAreReportedAndTheServerGoesOn()
		{
			// bad.are has an unknown section, late.are a room exit with direction 9, stray.are
			// text before any section, and help.are only helps. areas.lst names two files and ends
			// at "$".
			WriteFile("bad.are", "#AREADATA\nName Bad~\nVNums 5000 5099\nEnd\n#BOGUS\n#$\n");
			WriteFile("late.are", "#AREADATA\nName Late Zone~\nVNums 5100 5199\nEnd\n#ROOMS\n#5101\nA~\nB~\n0 0 0\nD9\n~\n~\n0 -1 5101\nS\n#0\n#$\n");
			WriteFile("stray.are", "x\n#$\n");
			WriteFile("help.are", "#HELPS\n0 LISTED~\nA listed help.\n~\n0 $~\n\n#$\n");
			WriteFile("areas.lst", "late.are\nhelp.are\n$\n");
			using (var client = Admin("Mason", "import"))
			{
				// One error reply each for a missing argument, a missing file, a bad section, a
				// stray start and a failed area.
				Assert.Contains("Import what area file?", client.Send("import", "> "));
				Assert.Contains("nofile.are does not exist.", client.Send("import nofile.are", "> "));
				Assert.Contains("Bad secontion name in ROM area bad.are", client.Send("import bad.are", "> "));
				Assert.Contains("Error in ROM area file stray.are", client.Send("import stray.are", "> "));
				Assert.Contains("Unable to import area Late Zone", client.Send("import late.are", "> "));
				// The list import goes on past late.are and counts only the file that loaded.
				string list = client.Send("import areas.lst", "Imported 1 area files.");
				Assert.Contains("Unable to load late.are", list);
				Assert.Contains("Invalid direction on room 9", list);
				// The help-only file brings no area, and no leftover of the failed one.
				Assert.Contains("imported 1 helps.", list);
				Assert.DoesNotContain("Importing", list);
				client.ReadAll();
				// A failed area leaves nothing behind, and the server still answers afterwards.
				Assert.DoesNotContain("Late Zone", client.Send("areas", "> "));
				Assert.Contains("A listed help.", client.Send("help listed", "> "));
				Assert.Contains("Limbo", client.Send("look", "> "));
			}
		}

		[Fact]
		public void ListAndResetsShowTheAreaAndPeaceEndsTheFight()
		{
			using (var client = Admin("Lister", "list", "resets", "peace"))
			{
				// Limbo's default soul and book are expected at the login spot.
				string look = client.Send("look", "> ");
				Assert.Contains("Another soul is here looking lost.", look);
				Assert.Contains("A thick leather book floats here.", look);
				Assert.Contains("rooms", client.Send("list", "> "));
				// "r" is accepted for rooms.
				Assert.Contains("[1] Limbo", client.Send("list r", "> "));
				Assert.Contains("[1] the arthea history book", client.Send("list items", "> "));
				string resets = client.Send("resets", "> ");
				Assert.Contains("Room: [1] Limbo - Count: 1 - Item: the arthea history book", resets);
				Assert.Contains("Room: [1] Limbo - Count: 1 - Character: a lost soul", resets);
				// A numbered argument only gets this reply.
				Assert.Contains("Not implemented yet.", client.Send("resets 1", "> "));

				// Created and quit only so that a player file exists to edit.
				using (var fighter = server.NewCharacter("Fighter"))
				{
					fighter.Send("quit", "Good-bye!");
				}
				string file = server.PlayerFile("Fighter");
				// The replacements match the saved XML text exactly, so level 10, Thief and kick
				// at 100 take effect only if the file has these exact elements.
				File.WriteAllText(file, File.ReadAllText(file)
					.Replace("<Level>1</Level>", "<Level>10</Level>")
					.Replace("<Class>Magician</Class>", "<Class>Thief</Class>")
					.Replace("<Learned />", "<Learned><Skill name=\"kick\" value=\"100\" /></Learned>"));
				using (var fighter = server.Login("Fighter"))
				{
					Assert.Contains("kick", fighter.Send("kick soul", "> "));
					// Waits up to 10 seconds for a combat line that names the soul.
					fighter.ReadUntil("a lost soul", 10000);
					client.ReadAll();
					Assert.Contains("You command peace in your presence.", client.Send("peace", "> "));
					fighter.ReadUntil("Lister imposes peace upon you.");
					// Six seconds of output with no sign of the soul shows that no fight rounds go
					// on after peace.
					Assert.DoesNotContain("lost soul", fighter.ReadAll(6000));
				}
			}
		}
	}
}
