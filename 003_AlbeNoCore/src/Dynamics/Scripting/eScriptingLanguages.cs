/*
 * Two scripting languages, VB and CSharp, numbered 0 and 1.
 */
namespace AlbeNo.Core.Dynamics.Scripting
{
    public enum eScriptingLanguages
    {
        VB=0,
        CSharp=1
    }
}
