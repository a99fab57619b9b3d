/*
 * Runs the AlbeNoCore jobs in a fixed order and prints what each one gives: scripts and plugin
 * sources, an ASP.NET page evaluated in its own application domain, characters with races, classes
 * and references, dice, text builders and identity evidence. The optional "browser" argument shows
 * the plugin browser dialog instead. Files go to a folder under the system temp path, and each
 * Console line names the job and the values it got.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.Hosting;
using System.Windows.Forms;
using AlbeNo.Core.Dynamics;
using AlbeNo.Core.Dynamics.Plugging;
using AlbeNo.Core.Dynamics.Scripting;
using AlbeNo.Core.GUI;
using AlbeNo.Core.MUD.Entities.Common;
using AlbeNo.Core.MUD.Entities.PC;
using AlbeNo.Core.MUD.Interaction.Affects.Types.Character;
using AlbeNo.Core.MUD.Text;
using AlbeNo.Core.Security.Identity;
using static AlbeNo.Core.MUD.Math.Randomization;

namespace AlbeNo.Core.Example
{
	/// <summary>
	/// A plugin kept in this program's own assembly, loaded from its file and inline.
	/// </summary>
	public class cCountPlugin : ITextBody
	{
		/// <summary>
		/// Read when this type is loaded as a plugin. It counts the default races, so the output
		/// shows that the plugin runs against the same library the host uses.
		/// </summary>
		public string Value => "races by default: " + DefaultRaces.AllDefaultRaces.Count;
	}

	/// <summary>
	/// The host's part for DynamicTextBody: lives in the ASP.NET application domain and gives the
	/// page engine a current request to work in.
	/// </summary>
	public class cPageHost : MarshalByRefObject
	{
		/// <summary>
		/// Runs inside the domain that ApplicationHost.CreateApplicationHost builds. Because the
		/// class derives from MarshalByRefObject, Main calls it through a proxy, and the page is
		/// evaluated in the ASP.NET domain.
		/// </summary>
		public string Evaluate(string vPage)
		{
			// Gives the page engine a current HttpContext to run in. The worker request has an
			// empty page and query, and its output goes to TextWriter.Null, so only the string
			// returned by Evaluate carries the result.
			HttpContext.Current = new HttpContext(new SimpleWorkerRequest("", "", TextWriter.Null));
			HttpContext.Current.ApplicationInstance = new HttpApplication();
			DynamicTextBody vBody = new DynamicTextBody();
			vBody.SourceScript = vPage;
			return vBody.Evaluate();
		}
	}

	/// <summary>
	/// Runs each job of AlbeNoCore once and prints what it gave; "browser" shows the plugin browser
	/// and prints the choice made with OK.
	/// </summary>
	public static class Program
	{
		const string CSharpPlugin = "public class Sum : AlbeNo.Core.MUD.Text.ITextBody { public string Value { get { return \"2 + 3 = \" + (2 + 3); } } }";
		const string VBPlugin = "Public Class Product\n Implements AlbeNo.Core.MUD.Text.ITextBody\n Public ReadOnly Property Value As String Implements AlbeNo.Core.MUD.Text.ITextBody.Value\n  Get\n   Return \"6 * 7 = \" & (6 * 7)\n  End Get\n End Property\nEnd Class\n";

		/// <summary>
		/// The instance must implement ITextBody, or the cast throws InvalidCastException. Every
		/// plugin below, including the VB one, declares that interface.
		/// </summary>
		static string Plugin(cPluginSource vSource) => ((ITextBody)vSource.GenerateInstance()).Value;

		[STAThread]
		static void Main(string[] args)
		{
			// Any other first argument, or none at all, falls through to the full run.
			if (args.Length > 0 && args[0] == "browser")
			{
				frmPluginBrowser vBrowser = new frmPluginBrowser();
				// The chosen format, location type and file are printed only when the dialog
				// closes with OK.
				if (vBrowser.ShowDialog() == DialogResult.OK)
					Console.WriteLine("chosen: " + vBrowser.PluginSourceFormat + ", " + vBrowser.PluginSourceLocationType + ", file " + vBrowser.SourceFileLocation);
				return;
			}
			// The same folder is reused on every run. CreateDirectory does nothing when it already
			// exists, and the files written into it are overwritten.
			string vDir = Path.Combine(Path.GetTempPath(), "albeno-example");
			Directory.CreateDirectory(vDir);

			Console.WriteLine("== Scripts and plugins");
			cScript vScript = new cScript(eScriptingLanguages.CSharp, CSharpPlugin);
			// These handlers are attached before the first build so their lines appear around the
			// inline script's compilation.
			vScript.EBeforeBuildAttempt += (s, a) => Console.WriteLine("event: before build");
			vScript.EAfterBuildSuccess += (s, a) => Console.WriteLine("event: build succeeded");
			cPluginSource vSource = cPluginSource.FromInlineScript(PluginConformanceType.Interface, "ITextBody", "Sum", vScript);
			// The "cached" value shows whether two reads of CompileResults give equal results.
			Console.WriteLine("inline C# script: " + Plugin(vSource) + " (cached: " + (vScript.CompileResults == vScript.CompileResults) + ")");
			File.WriteAllText(Path.Combine(vDir, "Product.vb"), VBPlugin);
			// The VB source is written to a file first, because this source type loads the script
			// from a path.
			Console.WriteLine("VB script file: " + Plugin(cPluginSource.FromeScriptFile(PluginConformanceType.Interface, "ITextBody", "Product", Path.Combine(vDir, "Product.vb"), eScriptingLanguages.VB)));
			File.WriteAllText(Path.Combine(vDir, "Sum.cs"), CSharpPlugin);
			Console.WriteLine("C# script file: " + Plugin(cPluginSource.FromeScriptFile(PluginConformanceType.Interface, "ITextBody", "Sum", Path.Combine(vDir, "Sum.cs"), eScriptingLanguages.CSharp)));
			// The assembly file is this program itself, so cCountPlugin is loaded by type name
			// from the file. The next line passes the already loaded Assembly object instead of a
			// path.
			Console.WriteLine("assembly file: " + Plugin(cPluginSource.FromeAssemblyFile(PluginConformanceType.Class, "cCountPlugin", "AlbeNo.Core.Example.cCountPlugin", typeof(Program).Assembly.Location)));
			Console.WriteLine("inline assembly: " + Plugin(cPluginSource.FromeInlineAssembly(PluginConformanceType.Class, "cCountPlugin", "AlbeNo.Core.Example.cCountPlugin", typeof(Program).Assembly)));
			// The failure handler is added only now, so it was not subscribed while the earlier
			// scripts were built.
			vScript.EAfterBuildFailure += (s, a) => Console.WriteLine("event: build failed");
			// Once the content is replaced with code that uses an undeclared name, the errors are
			// read from CompileResults.
			vScript.ScriptContent = "public class Broken { int x = y; }";
			foreach (CompilerError vError in vScript.CompileResults.Errors)
				Console.WriteLine("failing script: " + vError.ErrorNumber + " " + vError.ErrorText);

			Console.WriteLine("== DynamicTextBody");
			// The ASP.NET application's physical directory is the parent of the folder that holds
			// this program's assembly.
			string vAppDir = Path.GetDirectoryName(Path.GetDirectoryName(typeof(Program).Assembly.Location));
			cPageHost vHost = (cPageHost)ApplicationHost.CreateApplicationHost(typeof(cPageHost), "/", vAppDir);
			// The page mixes literal text with two <%= %> expressions, and Evaluate returns the
			// text it produced.
			Console.WriteLine("page: " + vHost.Evaluate("<%@ Page Language=\"C#\" %>Hello <%= \"dwarf\".ToUpper() %>, <%= 6 * 7 %>"));

			Console.WriteLine("== Characters");
			cPlayerCharacter vChar = new cPlayerCharacter();
			ICharacter vIChar = vChar;
			vChar.SetName("Thorin");
			vChar.Password = "mithril";
			// Index i becomes the attribute whose numeric value is i, so the order of vStats must
			// follow the enum. The label printed with the races reads them as Str, Int, Wis, Dex,
			// Con, Cha, Lck.
			int[] vStats = { 15, 10, 12, 5, 14, 9, 13 };
			for (int i = 0; i < vStats.Length; i++)
				cCharacterAttributeAffect.ApplyPermanentAffect(vChar, "Roll", (eAffectableAttributes)i, vStats[i], false);
			foreach (cRaceRef vRef in DefaultRaces.RacesVisibleAtCreation)
				Console.WriteLine("race " + vRef.Name + ": " + (vRef.Obj.IsValidForChar(vChar) ? "valid" : "not valid") + " for Str 15 Int 10 Wis 12 Dex 5 Con 14 Cha 9 Lck 13");
			cRaceList vRaces = DefaultRaces.AllDefaultRaces;
			// Prints what GetMatchTo returns for a new reference named in lower case, and the
			// index IndexOfRefTo gives for Gnome.
			Console.WriteLine("race list: GetMatchTo(\"elf\") = " + vRaces.GetMatchTo(new cRaceRef("elf")).Name + ", IndexOfRefTo(Gnome) = " + vRaces.IndexOfRefTo(DefaultRaces.Gnome));
			// The modified Con, Cha, age, height and weight printed next are read through
			// ICharacter after the race is applied.
			DefaultRaces.Dwarf.ApplyToChar(vChar);
			Console.WriteLine("Dwarf applied: race " + vChar.Race.Name + ", Con " + vIChar.modCon + ", Cha " + vIChar.modCha + ", age " + vIChar.modCurAge + ", height " + vIChar.modHeight + ", weight " + vIChar.modWeight);
			cClass vClass = new cClass();
			vClass.Name = "Warrior";
			vChar.Class = vClass;
			((ICharacter)vChar).WriteToFile(Path.Combine(vDir, "Thorin.xml"));
			cPlayerCharacter vRead = new cPlayerCharacter();
			((ICharacter)vRead).ReadFromFile(Path.Combine(vDir, "Thorin.xml"));
			ICharacter vIRead = vRead;
			// The character is read into a fresh object, so every value printed here came from
			// Thorin.xml.
			Console.WriteLine("written and read back: " + vRead.Name + ", password " + vRead.Password + ", " + vRead.Race.Name + " " + vRead.Class.Name + ", Str " + vIRead.modStr + ", Con " + vIRead.modCon + ", age " + vIRead.modCurAge);
			DefaultRaces.Dwarf.RemoveFromChar(vChar);
			// Race may be null after removal, and the check prints "none" in that case.
			Console.WriteLine("Dwarf removed: race " + (vChar.Race == null ? "none" : vChar.Race.Name) + ", Con " + vIChar.modCon + ", Cha " + vIChar.modCha + ", age " + vIChar.modCurAge);
			cRace vRace = new cRace();
			vRace.Name = "Orc";
			// The reference is taken while the race is named "Orc". The race is renamed once
			// before Detach and once after, and the print shows which name the reference reports.
			cRaceRef vRaceRef = vRace.CreateReference();
			vRace.Name = "Half-Orc";
			vRaceRef.Detach();
			vRace.Name = "Goblin";
			Console.WriteLine("race reference: follows rename to " + vRaceRef.Name + ", detached keeps it while the race is " + vRace.Name);
			cClassRef vClassRef = new cClassRef("warrior");
			vClassRef.Attach(vClass);
			cClassList vClasses = new cClassList();
			vClasses.Add(vClassRef);
			// Compares by reference that Attach bound the class object, then looks up the class
			// with an upper-case name.
			Console.WriteLine("class reference: attached " + (vClassRef.Obj == vClass) + ", class list IndexOf(\"WARRIOR\") = " + vClasses.IndexOf(new cClassRef("WARRIOR")));
			cPlayerCharacterList vPlayers = new cPlayerCharacterList();
			vPlayers.Add(vChar.CreateReference());
			// The lookups use a leading space and upper case, forms that differ from the stored
			// "Thorin".
			Console.WriteLine("player list: contains \" thorin\" " + vPlayers.Contains(new cPlayerCharacterRef(" thorin")) + ", IndexOf(\"THORIN\") = " + vPlayers.IndexOf(new cPlayerCharacterRef("THORIN")));

			Console.WriteLine("== Dice");
			cDiceRoll vRoll = new cDiceRoll(0, 0, 0);
			// The cDiceRoll is built with zeros and then set from the text, so MinVal, MaxVal and
			// the five rolls all come from "2+3d6".
			vRoll.FromString("2+3d6");
			Console.Write("\"2+3d6\": " + vRoll + ", min " + vRoll.MinVal + ", max " + vRoll.MaxVal + ", rolls");
			for (int i = 0; i < 5; i++) Console.Write(" " + vRoll.GenerateValue());
			Console.WriteLine();

			Console.WriteLine("== Text");
			// Wraps the sentence at width 12 with CRLF line breaks, then splits the wrapped text
			// back into lines to join them with " | ".
			TextGrid vGrid = new TextGrid("The quick brown fox jumps over the lazy dog", Library.CRLF, 12);
			Console.WriteLine("TextGrid wrapped at 12: " + vGrid.WrappedLineCount + " lines: " + string.Join(" | ", TextGrid.TextLines(vGrid.WrappedText, Library.CRLF)));
			cMultiFmtTxtBldr vText = new cMultiFmtTxtBldr();
			vText.Set(new cPlainTextBuilder("plain"));
			vText.Set(new AlbeNo.Core.MUD.Text.Color.cColorTextBuilder("{Rred"));
			// The builder holds a plain and a colour text. The native format is set before the
			// native and ASCII texts are read.
			vText.SetNativeFormat(TextFormatType.PreANSI);
			Console.WriteLine("text builder: native " + vText.NativeText + ", ASCII " + vText.GetInFormat(TextFormatType.ASCII) + ", formats " + vText.SupportedFormatsCount);
			Console.WriteLine("Library: RepeatString(\"ab\", 3) = " + Library.RepeatString("ab", 3) + ", atoi(\"42\") = " + Library.atoi("42") + ", endpoint " + Library.IPEndPointToString(new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, 4000)));

			Console.WriteLine("== Identity");
			Guid vGuid = Guid.NewGuid();
			UserIdentityEvidence vId = new UserIdentityEvidence("thorin", vGuid, "mithril");
			// BitConverter.ToString gives pairs such as "AB-CD". The dashes are removed and the
			// result lowered, so that example prints "abcd".
			Console.WriteLine("hash of \"mithril\": " + BitConverter.ToString(Library.ToByteArray(vId.HashedPassword)).Replace("-", "").ToLower());
			// Both pairs share the name and Guid. The first compares evidence built with the same
			// password using ==, and the second uses Equals with a different password.
			Console.WriteLine("same evidence equal: " + (vId == new UserIdentityEvidence("thorin", vGuid, "mithril")) + ", other password equal: " + vId.Equals(new UserIdentityEvidence("thorin", vGuid, "gold")));
		}
	}
}
