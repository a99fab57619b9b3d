/*
 * Two plugin conformance kinds, Class and Interface, numbered 0 and 1.
 */
namespace AlbeNo.Core.Dynamics.Plugging
{
    public enum PluginConformanceType
    {
        Class = 0,
        Interface = 1
    }
}
