/*
 * Lists the server lifecycle states, from Stopped through Running.
 */
namespace Arthea
{
    public enum ServerState
    {
        Stopped,
        Initializing,
        Booting,
        Rebooting,
        Running,
    }
}
