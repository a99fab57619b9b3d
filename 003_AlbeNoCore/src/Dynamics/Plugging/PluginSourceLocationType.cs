/*
 * Two plugin source locations, File and Inline, numbered 0 and 1.
 */
namespace AlbeNo.Core.Dynamics.Plugging
{
    public enum PluginSourceLocationType
    {
        File=0,
        Inline=1
    }
}
