/*
 * Declares the channel permission levels and the kinds of channel.
 */
namespace Arthea.Channels
{
    public enum ChannelPermissions
    {
        Public,
        Admin,
    }

    public enum ChannelType
    {
        Normal,
        Who,
        Emote,
        Think,
    }
}
