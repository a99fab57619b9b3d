/*
 * Holds C# or VB source text and compiles it with CodeDom into an in-memory assembly when
 * CompileResults is read. A dirty flag, set on construction and on every content change, decides
 * whether to rebuild; a successful build clears it and caches the results. Events let listeners
 * see content changes and each build attempt and its outcome. References come from a per-script
 * list plus two that every build adds. The Delegates class supplies general-purpose signatures for
 * passing callbacks to plugins.
 */
namespace AlbeNo.Core.Dynamics.Scripting
{
    using System;
    using System.CodeDom;
    using System.CodeDom.Compiler;
    using System.Collections.Specialized;
    using System.Reflection;
    using Microsoft.CSharp;
    using System.Web.UI;
	
	public class cScript
	{
		#region Internal (protected) fields
			protected eScriptingLanguages pvScriptLanguage = eScriptingLanguages.CSharp;
			protected string pvScriptContent = "";
			/// <summary>
			/// Starts true, so the first read of CompileResults always compiles.
			/// </summary>
			protected bool pvIsDirty = true;
			/// <summary>
			/// Holds only the last successful build; a failed build leaves the previous success
			/// here.
			/// </summary>
			protected System.CodeDom.Compiler.CompilerResults pvLastCompileResults;
			protected System.Collections.Specialized.StringCollection pvReferencedAssemblies;
		#endregion
		
		// Delegate for event handling
		public delegate void ScriptEventHandler(cScript vSourceScript, params object[] vArgs);
		
		#region Events and eventhandler referenes
			/// <summary>
			/// EBeforeScriptChange gets the new text as its argument while ScriptContent still
			/// returns the old text. EBeforeBuildAttempt gets the source text and the provider; the
			/// success and failure events get the CompilerResults.
			/// </summary>
			public event ScriptEventHandler EBeforeScriptChange;
			public event ScriptEventHandler EAfterScriptChange;
			public event ScriptEventHandler EBeforeBuildAttempt;
			public event ScriptEventHandler EAfterBuildSuccess;
			public event ScriptEventHandler EAfterBuildFailure;
		#endregion
		
		#region Protected methods
			/// <summary>
			/// The caller's references are added first, then System.dll and the location of the
			/// assembly that contains cScript. A script can therefore use this library's types
			/// without listing it.
			/// </summary>
			protected static System.CodeDom.Compiler.CompilerResults CompileScript
			(string vSource, System.Collections.Specialized.StringCollection vReferences, System.CodeDom.Compiler.CodeDomProvider vProvider)
			{
				System.CodeDom.Compiler.ICodeCompiler thisCompiler = vProvider.CreateCompiler();
				System.CodeDom.Compiler.CompilerParameters thisCompilerParams = new CompilerParameters();

				//set the options
				thisCompilerParams.GenerateExecutable = false;
				thisCompilerParams.GenerateInMemory = true;
				thisCompilerParams.IncludeDebugInformation = false;
				
				// extend the reference assemblies array
				if (vReferences != null && vReferences.Count > 0)
				{
					foreach (string vRef in vReferences)
					{thisCompilerParams.ReferencedAssemblies.Add(vRef);}
				}
				
				thisCompilerParams.ReferencedAssemblies.Add("System.dll");
				thisCompilerParams.ReferencedAssemblies.Add(Assembly.GetExecutingAssembly().Location);

				// Perform the actual compilation
				return thisCompiler.CompileAssemblyFromSource(thisCompilerParams, vSource);
			}

			/// <summary>
			/// Walks every type in the assembly and creates the first one implementing the named
			/// interface, matching the interface name case-insensitively. It returns null when no
			/// type matches.
			/// </summary>
			protected static object InstanciateInterface(System.Reflection.Assembly DLL, string InterfaceName)
			{
				System.Type[] types = DLL.GetTypes();
				foreach(System.Type t in types)
				{
					if (t.GetInterface(InterfaceName, true) != null)
					{
						return DLL.CreateInstance(t.FullName);
					}
				}
				return null;
			}
		#endregion

		#region Properties, with internal message sending
			public eScriptingLanguages ScriptLanguage
			{
				get
				{
					return pvScriptLanguage;
				}
			}

			/// <summary>
			/// Returns the live collection. Adding to it does not set the dirty flag, so a new
			/// reference takes effect only at the next build after a content change.
			/// </summary>
			public StringCollection ReferencedAssemblies
			{
				get
				{
					return pvReferencedAssemblies;
				}
			}
			
			/// <summary>
			/// Marks the script dirty even when the new text equals the old, forcing a rebuild on
			/// the next CompileResults read.
			/// </summary>
			public string ScriptContent
			{
				set
				{
					if (this.EBeforeScriptChange != null)
					{this.EBeforeScriptChange(this, value);}
					pvScriptContent = value;
					pvIsDirty = true;
					if (this.EAfterScriptChange != null)
					{this.EAfterScriptChange(this);}
				}
				get
				{
					return pvScriptContent;
				}
			}


			/// <summary>
			/// Creates a new provider on each read and returns null for any language other than C#
			/// or VB.
			/// </summary>
			protected System.CodeDom.Compiler.CodeDomProvider CompilerProvider
			{
				get
				{
					switch(pvScriptLanguage)
					{
						case(eScriptingLanguages.CSharp):{return new Microsoft.CSharp.CSharpCodeProvider();}
						case(eScriptingLanguages.VB):{return new Microsoft.VisualBasic.VBCodeProvider();}
						default:{return null;}
					}
				}
			}
				
			/// <summary>
			/// A failed build does not clear the dirty flag. Every later read therefore compiles
			/// again and fires the build events again, and it returns the new failing results
			/// rather than the cached success.
			/// </summary>
			public System.CodeDom.Compiler.CompilerResults CompileResults
			{
				get
				{
					// If we're already up-to-date, return the last-build results
					if (!pvIsDirty)
					{return pvLastCompileResults;}

					// Setup the compilation process
					System.CodeDom.Compiler.CodeDomProvider thisProvider = null;
					System.CodeDom.Compiler.CompilerResults thisResults = null;
					
					thisProvider = this.CompilerProvider;

					if (this.EBeforeBuildAttempt != null)
					{this.EBeforeBuildAttempt(this, this.pvScriptContent, thisProvider);}

					// Perform the compilation, saving the program in memory
					thisResults = CompileScript(pvScriptContent, pvReferencedAssemblies, thisProvider);
					// Warnings also count in Errors, so success is a build without errors.
					if (!thisResults.Errors.HasErrors)
					{
						// On success, note build status
						pvIsDirty = false;
						pvLastCompileResults = thisResults;
						if (this.EAfterBuildSuccess != null)
						{this.EAfterBuildSuccess(this, thisResults);}
					}
					else
					{
						if (this.EAfterBuildFailure != null)
						{this.EAfterBuildFailure(this, thisResults);}
					}
				
					return thisResults;
				}
			}
			
		#endregion
		
		#region Constructors fo the cScript type
			public cScript(eScriptingLanguages vScriptLanguage)
			{
				pvScriptLanguage = vScriptLanguage;
				pvScriptContent = "";
				pvReferencedAssemblies = new StringCollection();
			}

			/// <summary>
			/// Content set here bypasses the setter, so no change events fire; the dirty flag still
			/// starts true from its initializer.
			/// </summary>
			public cScript(eScriptingLanguages vScriptLanguage, string vScriptContent)
			{
				pvScriptLanguage = vScriptLanguage;
				pvScriptContent = vScriptContent;
				pvReferencedAssemblies = new StringCollection();
			}

			/// <summary>
			/// The whole file is read through the ScriptContent setter, but the new object has no
			/// handlers attached yet, so its change events have nothing to notify.
			/// </summary>
			public static cScript FromScriptFile(eScriptingLanguages vScriptLanguage, string vScriptSourceFile)
			{
				cScript retVal = new cScript(vScriptLanguage);
				
				System.IO.FileInfo fi = new System.IO.FileInfo(vScriptSourceFile);
				System.IO.StreamReader reader = fi.OpenText();
				retVal.ScriptContent = reader.ReadToEnd();
				reader.Close();
				reader = null;

				return retVal;
			}
		#endregion
		
	} // cScript

	// used to pass parameters to plugins
	public class Delegates
	{
		/// <summary>
		/// Each stub takes any number of untyped arguments; they differ only in return type.
		/// </summary>
		public delegate bool BoolReturningStub(params object[] vParams);
		public delegate int IntReturningStub(params object[] vParams);
		public delegate string StringReturningStub(params object[] vParams);
		public delegate object ObjectReturningStub(params object[] vParams);
	}
} // AlbeNo.Core.Dynamics.Scripting
