/*
 * Tests building plugin instances from C# and VB scripts, inline or in a file, and from compiled
 * assemblies. Each source yields an object cast to ITextBody, whose Value proves that the code
 * ran. Handlers on the build events count how often a script is compiled, and CompileResults is
 * checked for warnings and errors.
 */
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Reflection;
using AlbeNo.Core.Dynamics.Plugging;
using AlbeNo.Core.Dynamics.Scripting;
using AlbeNo.Core.MUD.Text;
using Xunit;

namespace Tests.AlbeNoCore
{
	public class PluginTests
	{
		/// <summary>
		/// Implements ITextBody with a Value of 5; other tests derive variants from it by text
		/// replacement.
		/// </summary>
		const string CSharpSum = "public class Sum : AlbeNo.Core.MUD.Text.ITextBody { public string Value { get { return (2 + 3).ToString(); } } }";

		static string Value(cPluginSource vSource) => ((ITextBody)vSource.GenerateInstance()).Value;

		[Fact]
		public void InlineCSharpScriptIsBuiltOnceUntilItChanges()
		{
			cScript vScript = new cScript(eScriptingLanguages.CSharp, CSharpSum);
			int vBuilds = 0;
			vScript.EAfterBuildSuccess += (s, a) => vBuilds++;
			cPluginSource vSource = cPluginSource.FromInlineScript(PluginConformanceType.Interface, "ITextBody", "sum", vScript);
			Assert.Equal("5", Value(vSource));
			Assert.Equal(1, vBuilds);
			// Changing ScriptContent makes the next instance come from a fresh build, giving 6 and
			// a second build event.
			vScript.ScriptContent = CSharpSum.Replace("2 + 3", "2 * 3");
			Assert.Equal("6", Value(vSource));
			Assert.Equal(2, vBuilds);
		}

		[Fact]
		public void ScriptWithOnlyWarningsIsBuiltOnceAsASuccess()
		{
			cScript vScript = new cScript(eScriptingLanguages.CSharp, "public class Warned { void F() { int x; } }");
			int vBuilds = 0;
			vScript.EAfterBuildSuccess += (s, a) => vBuilds++;
			Assert.Contains(vScript.CompileResults.Errors.Cast<CompilerError>(), e => e.IsWarning);
			// Reading CompileResults twice returns the same object with only one build event, so a
			// warnings-only result counts as a success and is not rebuilt.
			Assert.Same(vScript.CompileResults, vScript.CompileResults);
			Assert.Equal(1, vBuilds);
		}

		[Fact]
		public void VBScriptFileGivesAnInstance()
		{
			string vFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".vb");
			File.WriteAllText(vFile, "Public Class Product\n Implements AlbeNo.Core.MUD.Text.ITextBody\n Public ReadOnly Property Value As String Implements AlbeNo.Core.MUD.Text.ITextBody.Value\n  Get\n   Return (6 * 7).ToString()\n  End Get\n End Property\nEnd Class\n");
			Assert.Equal("42", Value(cPluginSource.FromeScriptFile(PluginConformanceType.Interface, "ITextBody", "Product", vFile, eScriptingLanguages.VB)));
			File.Delete(vFile);
		}

		[Fact]
		public void AssemblyFileAndInlineAssemblyGiveInstances()
		{
			string vFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".dll");
			// Compiles CSharpSum straight to a dll with the standard CodeDom provider, referencing
			// the assembly that defines ITextBody, so the loaders have a real file to open.
			CompilerParameters vParams = new CompilerParameters(new[] { "System.dll", typeof(ITextBody).Assembly.Location }, vFile);
			Assert.Empty(new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(vParams, CSharpSum).Errors);
			// With Class conformance the conforming name is the class Sum itself rather than an
			// interface.
			Assert.Equal("5", Value(cPluginSource.FromeAssemblyFile(PluginConformanceType.Class, "Sum", "Sum", vFile)));
			Assert.Equal("5", Value(cPluginSource.FromeInlineAssembly(PluginConformanceType.Class, "Sum", "Sum", Assembly.LoadFile(vFile))));
		}

		[Fact]
		public void FailingScriptReportsItsErrors()
		{
			cScript vScript = new cScript(eScriptingLanguages.CSharp, "public class Broken { int x = y; }");
			bool vFailed = false;
			vScript.EAfterBuildFailure += (s, a) => vFailed = true;
			// CS0103 is the C# compiler's unknown-name error, here for y on the source's only
			// line.
			Assert.Contains(vScript.CompileResults.Errors.Cast<CompilerError>(), e => e.ErrorNumber == "CS0103" && e.Line == 1);
			Assert.True(vFailed);
			// Generating an instance from a script that failed to build must throw; the exception
			// type is left open.
			Assert.ThrowsAny<System.Exception>(() => cPluginSource.FromInlineScript(PluginConformanceType.Class, "Broken", "Broken", vScript).GenerateInstance());
		}
	}
}
