namespace Arthea.Channels
{
	/// <summary>
	/// A communication channel; ChannelList creates one of each subclass.
	/// </summary>
	public abstract class Channel
	{
		public abstract string Name { get; }

		public abstract bool CanUseChannel(Connections.Players.Player player);
	}
}
