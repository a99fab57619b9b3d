/*
 * Carries the cScript that a scripting error relates to, so handlers can reach its source and
 * compiler output. The compile results are not stored; they are read from the script when asked
 * for.
 */
namespace AlbeNo.Core.Dynamics.Scripting
{
	using System;

	/// <summary>
	/// Exception type to report scripting errors
	/// </summary>
	public class ScriptException : System.ApplicationException
	{
		#region Internal data

		/// <summary>
		/// May be null; only the third constructor allows omitting a message.
		/// </summary>
		protected AlbeNo.Core.Dynamics.Scripting.cScript pvScript;
		
		#endregion
		
		#region Constructors

		public ScriptException(AlbeNo.Core.Dynamics.Scripting.cScript vScript, string message) : base(message)
		{
			pvScript = vScript;
		}

		public ScriptException(AlbeNo.Core.Dynamics.Scripting.cScript vScript, string message, System.Exception innerException) : base(message, innerException)
		{
			pvScript = vScript;
		}

		public ScriptException(AlbeNo.Core.Dynamics.Scripting.cScript vScript) : base()
		{
			pvScript = vScript;
		}
		#endregion

		#region Publically accessible properties and related methods

		public AlbeNo.Core.Dynamics.Scripting.cScript SourceScript
		{
			get
			{
				return this.pvScript;
			}
		}

		/// <summary>
		/// Reads the script's CompileResults, which recompiles first when the script's content has
		/// changed since its last successful build.
		/// </summary>
		public System.CodeDom.Compiler.CompilerResults ScriptCompileResults
		{
			get
			{
				return this.SourceScript.CompileResults;
			}
		}

		#endregion

	}
}
