namespace Arthea.Commands.Admin
{
    using System;
    using System.Collections;
    using System.Net.Sockets;
    using System.Diagnostics;
    using System.Collections.Generic;
    using System.Runtime.Remoting.Channels;
    using System.Runtime.Remoting.Channels.Tcp;

    using Arthea.Connections.Enums;

    using Connections.Players;

    using Continents.Areas.Characters;

    using Globals;

    /// <summary>
    /// Admin command.
    /// </summary>
    public class RebootCommand : Command
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public RebootCommand()
            : base("reboot", "reboots the game, keeping connections", Levels.Admin)
        {
        }

        /// <summary>
        /// Process the command.
        /// </summary>
        /// <param name="player">The player object.</param>
        /// <param name="argument">The arguments passed to the command.</param>
        public override void Process(Player player, Arthea.String argument)
        {
            Log.Info("Reboot by {0}...", player.Name);

            player.Act(null, null, Continents.Areas.Characters.ActFlags.ToRoom, "$n has initiated a reboot.");

            player.WriteLine("Reboot activated...");

            // rejectRemoteRequests limits the channel to connections from this machine, so only a
            // local process can collect the sockets.
            IDictionary channelProperties = new Hashtable();
            channelProperties["port"] = RebootRecovery.Port;
            channelProperties["rejectRemoteRequests"] = true;

            var channel = new TcpChannel(channelProperties, null, null);
            ChannelServices.RegisterChannel(channel, false);

            // SingleCall creates a new RebootRecovery for every call, so shared state has to live
            // in static fields such as Done.
            System.Runtime.Remoting.RemotingConfiguration.RegisterWellKnownServiceType(
                typeof(RebootRecovery),
                "RebootRecovery",
                System.Runtime.Remoting.WellKnownObjectMode.SingleCall);

            // start a new instance of the server
            System.Diagnostics.Process.Start(System.Reflection.Assembly.GetEntryAssembly().Location, "-reboot --port " + Server.Config.Port + " --rport " + RebootRecovery.Port);

            // wait until the new instance is done receiving connections.
            while (!RebootRecovery.Done)
            {
            }

            // everything has been transferred, so close the channel.
            ChannelServices.UnregisterChannel(channel);

            // and finally, shut down the server.
            Server.State = ServerState.Stopped;
        }
    }

    /// <summary>
    /// .NET remoting object that facilitates net link transfers
    /// when performing a reboot operation. All Connections are sent
    /// through another process and the new process inherits theses
    /// connections.
    /// </summary>
    public class RebootRecovery : MarshalByRefObject
    {
        /// <summary>
        /// The new process sets this through Finished(). Process keeps spinning until it turns
        /// true.
        /// </summary>
        public static bool Done;

        /// <summary>
        /// The remoting port. Process passes it to the new process as --rport.
        /// </summary>
        public static ushort Port = 4010;

        /// <summary>
        /// Method for client to call when done receiving connections.
        /// </summary>
        public void Finished()
        {
            Done = true;
        }

        /// <summary>
        /// Only connections in the Playing state are handed over. DuplicateAndClose gives each
        /// socket to the target process and closes it here. The result is keyed by player name, so
        /// two connections with the same name make Add throw.
        /// </summary>
        public Dictionary<string, SocketInformation> TransferConnections(int processId)
        {
            Log.Info("Transferring connections...");

            var sockets = new Dictionary<string, SocketInformation>();

            foreach (Connections.Connection conn in Globals.Lists.Connections)
            {
                if (conn.State == ConnectionState.Playing)
                {
                    sockets.Add(conn.Player.Name,
                            conn.Socket.DuplicateAndClose(processId));
                }
            }

            return sockets;
        }
    }
}
