/*
 * Two plugin source formats, Assembly and Script, numbered 0 and 1.
 */
namespace AlbeNo.Core.Dynamics.Plugging
{
    public enum PluginSourceFormat
    {
        Assembly=0,
        Script=1
    }
}
