/*
 * Describes where a plugin's code comes from and loads it on demand: a script or a compiled
 * assembly, either held in memory or read from a file path. Only the four static factories can
 * build an instance, and each fixes the format and location pair and fills just the fields that
 * pair reads. GetScript and GetAssembly branch on that pair. GetTargetType looks up the stored
 * type name in the resulting assembly, and GenerateInstance creates an object of that type.
 * Nothing is loaded or compiled until one of these methods is called, and each call loads again.
 */
namespace AlbeNo.Core.Dynamics.Plugging
{
	// Defines a single source file origin for a plugin.
	public sealed class cPluginSource
	{
		// What type of access are we defining?
		private PluginSourceLocationType pvLocationType;
		/// <summary>
		/// Set once by the constructor; File means pvSourceFile is the source, Inline means an
		/// in-memory script or assembly field is.
		/// </summary>
		public PluginSourceLocationType LocationType {get {return pvLocationType;}}
		
		// Interface definition
			private string pvTargetTypeName;
			/// <summary>
			/// Name of the type to find in the loaded assembly; GetTargetType matches it
			/// case-insensitively.
			/// </summary>
			public string TargetTypeName {get{return pvTargetTypeName;}}

		// The source format
		private PluginSourceFormat pvFormat;
		public PluginSourceFormat Format {get{return pvFormat;}}

		// Source file declarations
			private string pvSourceFile;
			private AlbeNo.Core.Dynamics.Scripting.eScriptingLanguages pvSourceScriptFileLanguage; // language of the sourcefile
			private System.Reflection.Assembly pvSourceInlineAssembly;
			private AlbeNo.Core.Dynamics.Scripting.cScript pvInlineScript;
		
		// Type conformance defintion
			private PluginConformanceType pvTargetConformanceType;
			private string pvTargetConformanceTypeName;

		/// <summary>
		/// Returns null when the format is Assembly. For a file source a new cScript is read from
		/// disk on every call, so later edits to the file are picked up but its compile cache
		/// starts empty each time. An inline source returns the same cScript, whose compile cache
		/// persists.
		/// </summary>
		public AlbeNo.Core.Dynamics.Scripting.cScript GetScript()
		{
			if (this.Format == PluginSourceFormat.Script)
			{
				switch (this.LocationType)
				{
					case(PluginSourceLocationType.File):
					{
						return AlbeNo.Core.Dynamics.Scripting.cScript.FromScriptFile(pvSourceScriptFileLanguage, pvSourceFile);
					}
					case(PluginSourceLocationType.Inline):{return pvInlineScript;}
				}
			}
			return null;
		}
		
		public System.Reflection.Assembly GetAssembly()
		{
			// A Script format always compiles through GetScript, whatever the location. An
			// Assembly format with an unmatched location breaks out to the final null.
			switch (this.Format)
			{
				case (PluginSourceFormat.Assembly):
				{
					switch (this.LocationType)
					{
						case(PluginSourceLocationType.File):
						{
							return System.Reflection.Assembly.LoadFile(pvSourceFile);
						}
						case(PluginSourceLocationType.Inline):
						{
							return pvSourceInlineAssembly;
						}
					}
					break;
				}
				case (PluginSourceFormat.Script):
				{
					// Reading CompileResults triggers a build if the script's content has changed
					// since its last successful build.
					return this.GetScript().CompileResults.CompiledAssembly;
				}
			}
			return null;			
		}
		
		/// <summary>
		/// The lookup passes throwOnError false and ignoreCase true, so a missing name yields null
		/// rather than an exception.
		/// </summary>
		public System.Type GetTargetType()
		{
			// First, get the assembly
			System.Reflection.Assembly thisAssembly = this.GetAssembly();

			// Get the target plugin type object

			return thisAssembly.GetType(pvTargetTypeName, false, true);
		}
		
		/// <summary>
		/// GetAssembly runs twice here, once directly and once inside GetTargetType, so a
		/// file-based script is read and compiled twice per instance.
		/// </summary>
		public object GenerateInstance()
		{
			return this.GetAssembly().CreateInstance(this.GetTargetType().FullName, true);
		}

		// Construction and initialization methods

		public static cPluginSource FromInlineScript(
			PluginConformanceType vTargetConformanceType,
			string vTargetConformanceTypeName,
			string vTargetTypeName,
			AlbeNo.Core.Dynamics.Scripting.cScript vSourceScript)
		{
			// The inline script is kept by reference, so later changes to its content affect what
			// this source compiles.
			cPluginSource retVal = new cPluginSource(PluginSourceFormat.Script, PluginSourceLocationType.Inline, vTargetConformanceType, vTargetConformanceTypeName, vTargetTypeName);
			retVal.pvInlineScript = vSourceScript;

			return retVal;
		}
		
		public static cPluginSource FromeScriptFile(
			PluginConformanceType vTargetConformanceType,
			string vTargetConformanceTypeName,
			string vTargetTypeName,
			string vSourceScriptFile,
			AlbeNo.Core.Dynamics.Scripting.eScriptingLanguages vSourceScriptFileLanguage
			)
		{
			cPluginSource retVal = new cPluginSource(PluginSourceFormat.Script, PluginSourceLocationType.File, vTargetConformanceType, vTargetConformanceTypeName, vTargetTypeName);
			retVal.pvSourceFile = vSourceScriptFile;
			retVal.pvSourceScriptFileLanguage = vSourceScriptFileLanguage;

			return retVal;
		}
		
		public static cPluginSource FromeAssemblyFile(
			PluginConformanceType vTargetConformanceType,
			string vTargetConformanceTypeName,
			string vTargetTypeName,
			string vSourceAssemblyFile
			)
		{
			cPluginSource retVal = new cPluginSource(PluginSourceFormat.Assembly, PluginSourceLocationType.File, vTargetConformanceType, vTargetConformanceTypeName, vTargetTypeName);
			retVal.pvSourceFile = vSourceAssemblyFile;

			return retVal;
		}
		
		public static cPluginSource FromeInlineAssembly(
			PluginConformanceType vTargetConformanceType,
			string vTargetConformanceTypeName,
			string vTargetTypeName,
			System.Reflection.Assembly vSourceAssembly
			)
		{
			cPluginSource retVal = new cPluginSource(PluginSourceFormat.Assembly, PluginSourceLocationType.Inline, vTargetConformanceType, vTargetConformanceTypeName, vTargetTypeName);
			retVal.pvSourceInlineAssembly = vSourceAssembly;
			
			return retVal;
		}

		// Internal construction and initialization methods
		private cPluginSource(
			PluginSourceFormat vFormat,
			PluginSourceLocationType vLocationType,
			PluginConformanceType vTargetConformanceType,
			string vTargetConformanceTypeName,
			string vTargetTypeName)
		{
			this.pvLocationType = vLocationType;
			this.pvFormat = vFormat;
			this.pvTargetConformanceType = vTargetConformanceType;
			this.pvTargetConformanceTypeName = vTargetConformanceTypeName;
			// The conformance type and name are only stored here and are not read by the methods
			// in this class.
			this.pvTargetTypeName = vTargetTypeName;
		}
		
	} // cPluginSource
	
} // AlbeNo.Core.Dynamics.Plugging
