/*
 * Contract for named objects that can build scripts from code and a trigger.
 */
using System;

namespace Arthea.Scripts.Interfaces
{
    public interface IScriptable
    {
        string Name { get; set; }
        string ShortDescr { get; set; }

        Script CreateScript(ScriptCode code, String trigger);
    }
}
