/*
 * Tests the Genesis map editor's forms without showing them. Each test writes a fixed map of three
 * rooms and two exits to its own temp folder, loads it through formMain's private LoadMap, and
 * reaches private fields, methods and click handlers by reflection. formSetter rules pair a
 * condition string with property assignments. The tests build rules through the menus and the set
 * dialog, check MatchesConditions case by case, and run Start on selected or all rooms. Saving and
 * reloading a map, and keyed list entries read by GetMultiHash, are checked too.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Genesis;
using Xunit;

namespace Tests.Genesis
{
	public class GenesisTests
	{
		/// <summary>
		/// Room 3 has no properties and loads as not valid. Room 2's custom entry holds the key
		/// zone with value 1. The second exit is invisible at room 3's north end (invto true).
		/// </summary>
		const string Map = @"<map>
  <room id=""1"" x=""0"" y=""0""><property name=""short"">Hall</property></room>
  <room id=""2"" x=""1"" y=""0""><property name=""short"">Kitchen</property><property name=""custom"">zone^1</property></room>
  <room id=""3"" x=""1"" y=""1"" />
  <exit from=""1"" dirfrom=""e"" to=""2"" dirto=""w"" invfrom=""false"" invto=""false"" />
  <exit from=""2"" dirfrom=""s"" to=""3"" dirto=""n"" invfrom=""false"" invto=""true"" />
</map>";

		// xunit runs a shadow copy of Genesis.exe: put the GetKeyState stand-in beside it, as the
		// build does beside the real one.
		static GenesisTests() =>
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "libuser32.so"),
				Path.Combine(Path.GetDirectoryName(typeof(formSetter).Assembly.Location), "libuser32.so"), true);

		/// <summary>
		/// A private instance field by name. A wrong name makes GetField return null, and GetValue
		/// then throws.
		/// </summary>
		static object Get(object o, string name) =>
			o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

		/// <summary>
		/// Invokes a private instance method; exceptions it throws arrive wrapped in
		/// TargetInvocationException.
		/// </summary>
		static object Call(object o, string name, params object[] args) =>
			o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);

		/// <summary>
		/// Calls Control.OnClick on the named control field, which raises its Click handlers with
		/// no form shown.
		/// </summary>
		static void Click(object o, string name) =>
			typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Get(o, name), new object[] { EventArgs.Empty });

		static string Temp(string file)
		{
			// A new GUID folder per call keeps files from clashing and keeps the plain file name
			// that the window title checks expect.
			string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			Directory.CreateDirectory(dir);
			return Path.Combine(dir, file);
		}

		static formMain Open()
		{
			string f = Temp("map.xml");
			File.WriteAllText(f, Map);
			formMain main = new formMain();
			Call(main, "LoadMap", f);
			return main;
		}

		/// <summary>
		/// First throws when no room has the id.
		/// </summary>
		static Room RoomOf(formMain main, int id) => main.rooms.Cast<Room>().First(r => r.id == id);

		/// <summary>
		/// Sorted ids, so comparisons don't depend on list or selection order.
		/// </summary>
		static int[] Ids(ArrayList rooms) => rooms.Cast<Room>().Select(r => r.id).OrderBy(i => i).ToArray();

		static void AddRule(formSetter setter, string condition, string value)
		{
			((TextBox)Get(setter, "textCondition")).Text = condition;
			((TextBox)Get(setter, "textContents")).Text = value;
			// Saves the condition and contents as one rule, as the save button does.
			Click(setter, "buttonSaveText");
		}

		[Fact]
		public void OpenedMapIsDrawnAndSelectedByClickAndMenu()
		{
			using (formMain main = Open())
			{
				Assert.Equal("Genesis - map.xml", main.Text);
				Assert.Equal(new[] { 1, 2, 3 }, Ids(main.rooms));
				Assert.Equal(2, main.exits.Count);
				Assert.False(RoomOf(main, 3).valid);
				// A left press at (140, 30) lands on room 2 and selects it alone.
				Call(main, "panelMap_MouseDown", null, new MouseEventArgs(MouseButtons.Left, 1, 140, 30, 0));
				Assert.Equal(new[] { 2 }, Ids(main.Selected));
				((MenuItem)Get(main, "menuEditSelectAll")).PerformClick();
				Assert.Equal(new[] { 1, 2, 3 }, Ids(main.Selected));
				((MenuItem)Get(main, "menuEditClearSelection")).PerformClick();
				Assert.Empty(main.Selected);
			}
		}

		[Fact]
		public void SetterBuildsRuleFromMenuAndSetDialog()
		{
			using (formMain main = Open())
			using (formSetter setter = new formSetter(main))
			{
				TextBox condition = (TextBox)Get(setter, "textCondition");
				// Each menu item appends its template, joined by ";". Any starts at any[1].
				foreach (string item in new[] { "menuConditionExit", "menuConditionExitInvisible", "menuConditionProperty", "menuConditionAny", "menuConditionRandom" })
					((MenuItem)Get(setter, item)).PerformClick();
				Assert.Equal("has_exit[];has_exit[:invis];has_property[];any[1];random[]", condition.Text);

				condition.Text = "has_exit[e]";
				string[] offered = null;
				foreach (string[] set in new[] { new[] { "short", "Corridor" }, new[] { "custom", "zone^2" } })
				{
					EventHandler answer = null;
					// formSetProperty is opened as a modal dialog, so Click does not return until
					// it closes. This handler waits on Application.Idle until the dialog exists,
					// then answers it once.
					answer = (s, e) =>
					{
						formSetProperty sp = Application.OpenForms.OfType<formSetProperty>().FirstOrDefault();
						if (sp == null)
							return;
						// Unhooked first, so the answer is given only once per dialog.
						Application.Idle -= answer;
						offered = sp.comboName.Items.Cast<string>().ToArray();
						sp.comboName.Text = set[0];
						sp.textValue.Text = set[1];
						// Setting DialogResult closes the dialog and lets Click return.
						sp.DialogResult = DialogResult.OK;
					};
					Application.Idle += answer;
					Click(setter, "buttonSet");
				}
				// The names the dialog offers; the second pair is joined to the first with "|".
				Assert.Equal(new[] { "short", "long", "template", "custom" }, offered);
				Assert.Equal("short:Corridor|custom:zone^2", ((TextBox)Get(setter, "textContents")).Text);
				Click(setter, "buttonSaveText");
				AddRule(setter, "any[1]", "long:Old.");

				// The rule list shows any[1] first, though it was saved second.
				Click(setter, "buttonNew");
				ListBox conditions = (ListBox)Get(setter, "listConditions");
				Assert.Equal(new[] { "any[1]", "has_exit[e]" }, conditions.Items.Cast<string>());
				((MenuItem)Get(setter, "menuConditionAny")).PerformClick();
				// A rule for any[1] exists already, so the menu offers any[2].
				Assert.Equal("any[2]", condition.Text);
				// Selecting a rule loads its condition and its contents back into the form.
				conditions.SelectedIndex = 1;
				Assert.Equal("has_exit[e]", condition.Text);
				Assert.Equal(new[] { "short:Corridor|custom:zone^2" }, ((ListBox)Get(setter, "listTexts")).Items.Cast<string>());
			}
		}

		[Fact]
		public void StartAppliesRulesToSelectedOrAllRooms()
		{
			using (formMain main = Open())
			using (formSetter setter = new formSetter(main))
			{
				// Condition and contents are saved as three rules.
				AddRule(setter, "any[1]", "long:Old.");
				AddRule(setter, "has_exit[e]", "short:Corridor|custom:zone^2|long:Dusty.");
				AddRule(setter, "has_exit[n:invis]", "template:hidden|long:Dim.");

				// Only room 2 is selected. Of the three rules, only any[1] fits it, since room 2
				// has no east exit and no invisible north exit.
				main.Selected.Add(RoomOf(main, 2));
				Click(setter, "buttonStart");
				Assert.Equal("Old.", RoomOf(main, 2).getProperty("long"));
				Assert.Equal("", RoomOf(main, 1).getProperty("long"));
				Assert.Equal(new[] { 2 }, Ids(main.Selected));

				main.Selected.Clear();
				// With nothing selected, Start runs over every room. Short and custom are
				// replaced, while long values append with a space: the hall gets "Old. Dusty.".
				Click(setter, "buttonStart");
				Room hall = RoomOf(main, 1), cellar = RoomOf(main, 3);
				Assert.Equal("Corridor", hall.getProperty("short"));
				Assert.Equal("zone^2", hall.getProperty("custom"));
				Assert.Equal("Old. Dusty.", hall.getProperty("long"));
				Assert.Equal("hidden", cellar.getProperty("template"));
				Assert.Equal("Old. Dim.", cellar.getProperty("long"));
				Assert.Empty(main.Selected);
				// The changes mark the map unsaved and add " *" to the title.
				Assert.False(main.Saved);
				Assert.EndsWith(" *", main.Text);
			}
		}

		[Fact]
		public void SavedMapReadsBack()
		{
			string f = Temp("saved.xml");
			using (formMain main = Open())
			{
				// Room 3 gains a short name and a custom entry, so it should load back as valid.
				RoomOf(main, 3).setProperty("short", "Cellar");
				RoomOf(main, 3).AddItemToList("custom", "zone", "3");
				main.Saved = false;
				// SaveMap is expected to retitle the window with the new file name.
				Call(main, "SaveMap", f);
				Assert.Equal("Genesis - saved.xml", main.Text);
			}
			using (formMain main = new formMain())
			{
				Call(main, "LoadMap", f);
				Room cellar = RoomOf(main, 3);
				Assert.Equal(new[] { 1, 2, 3 }, Ids(main.rooms));
				Assert.Equal(new[] { "Cellar", "zone^3", "1", "1" }, new[] { cellar.getProperty("short"), cellar.getProperty("custom"), cellar.x.ToString(), cellar.y.ToString() });
				Assert.True(cellar.valid);
				Exit down = main.exits.Cast<Exit>().Last();
				// The last exit keeps both directions and both invisibility flags through the
				// round trip.
				Assert.Equal(new object[] { 2, "s", 3, "n", false, true }, new object[] { down.idFrom, down.dirFrom, down.idTo, down.dirTo, down.invFrom, down.invTo });
			}
		}

		/// <summary>
		/// Rules shown by these cases: has_exit[d] matches a direction at either end of an exit
		/// (room 2 has w from exit 1's dirto), and ":invis" also needs that end hidden.
		/// has_property[key:value] needs both parts, and a key alone fails. "!" negates, and ";"
		/// requires every part to pass.
		/// </summary>
		[Theory]
		[InlineData(1, "has_exit[e]", true)]
		[InlineData(2, "has_exit[w]", true)]
		[InlineData(1, "has_exit[s]", false)]
		[InlineData(3, "has_exit[n:invis]", true)]
		[InlineData(2, "has_exit[w:invis]", false)]
		[InlineData(1, "has_exit[e:invis]", false)]
		[InlineData(2, "has_property[zone:1]", true)]
		[InlineData(2, "has_property[zone:2]", false)]
		[InlineData(1, "has_property[zone:1]", false)]
		[InlineData(2, "has_property[zone]", false)]
		[InlineData(1, "any[1]", true)]
		[InlineData(1, "random[1]", true)]
		[InlineData(1, "!any[1]", false)]
		[InlineData(1, "!random[2147483647]", true)]
		[InlineData(1, "!has_exit[s:invis]", true)]
		[InlineData(2, "has_exit[w];has_property[zone:1]", true)]
		[InlineData(2, "has_exit[w];!has_property[zone:1]", false)]
		public void MatchesConditionsRules(int id, string conditions, bool expected)
		{
			// A new form and setter for each case, so rooms start as the fixed map.
			using (formMain main = Open())
			using (formSetter setter = new formSetter(main))
				Assert.Equal(expected, (bool)Call(setter, "MatchesConditions", RoomOf(main, id), conditions));
		}

		[Fact]
		public void ListEntriesAreAddedReplacedAndRead()
		{
			Room r = new Room();
			// An empty custom property gives an empty table.
			Assert.Empty(classMain.GetMultiHash(r.getProperty("custom")));
			r.AddItemToList("custom", "zone", "1");
			r.AddItemToList("custom", "area", "north");
			// Adding zone again replaces its value rather than adding a second entry, so two keys
			// remain: zone 2 and area north.
			r.AddItemToList("custom", "zone", "2");
			Hashtable h = classMain.GetMultiHash(r.getProperty("custom"));
			Assert.Equal(2, h.Count);
			Assert.Equal("2", h["zone"]);
			Assert.Equal("north", h["area"]);
		}
	}
}
