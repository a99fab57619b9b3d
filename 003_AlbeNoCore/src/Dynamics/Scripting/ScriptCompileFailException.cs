/*
 * Signals a failed script compile, carrying the script involved; each constructor forwards its
 * arguments unchanged to the ScriptException base.
 */
using System;

namespace AlbeNo.Core.Dynamics.Scripting
{
    public class ScriptCompileFailException : ScriptException
    {
        public ScriptCompileFailException(cScript vScript, string message) : base(vScript, message)
        {
        }

        public ScriptCompileFailException(cScript vScript, string message, Exception innerException) : base(vScript, message, innerException)
        {
        }

        /// <summary>
        /// Supplies no message, so any default text comes from the base constructor.
        /// </summary>
        public ScriptCompileFailException(cScript vScript) : base(vScript)
        {
        }
    }
}
