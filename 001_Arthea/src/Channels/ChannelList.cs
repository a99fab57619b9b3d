/*
 * Builds one instance of every Channel subclass in the running assembly that has a public
 * parameterless constructor, once when the class is first used, then answers name lookups and
 * array snapshots from that list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Arthea.Channels
{

	/// <summary>
	/// Static list of all the available channels in the game.
	/// </summary>
	public static class ChannelList
	{
		private static readonly List<Channel> channels;

		static ChannelList()
		{
			channels = new List<Channel>();

			foreach (Type t in Assembly.GetExecutingAssembly().GetTypes())
			{
				if (t.IsSubclassOf(typeof(Channel)))
				{
					ConstructorInfo ctor = t.GetConstructor(Type.EmptyTypes);
					if (ctor != null)
						channels.Add((Channel)ctor.Invoke(Type.EmptyTypes));
				}
			}

			Log.Info("Initialized {0} channels.", channels.Count);
		}

		public static Channel FindName(String name, Connections.Players.Player player)
		{
			// Returns the first channel in list order that matches and that the player may use, or
			// null when none does.
			return channels.Find(delegate(Channel c)
			{
				return name.IsPrefixOf(c.Name) && c.CanUseChannel(player);
			});
		}

		public static Channel[] ToArray()
		{
			return channels.ToArray();
		}

	}
}
