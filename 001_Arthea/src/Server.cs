using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using Arthea.Clans;
using Arthea.Commands.Admin;
using Arthea.Connections;
using Arthea.Connections.Players;
using Arthea.Continents.Areas;
using Arthea.Globals;
using Arthea.Updates;
using Arthea.Util;

namespace Arthea
{
    /// <summary>
    /// Boots the world, listens for players and runs the game loop until the state is Stopped.
    /// </summary>
    public static class Server
    {
        private static readonly ServerConfig config = Persistance.LoadIfExists<ServerConfig>(Paths.ServerConfigFile);
        private static ServerState state = ServerState.Stopped;
        /// <summary>
        /// Sockets rebuilt after a reboot that are not links of this process; kept so that no
        /// finalizer closes the descriptors, which belong to this process's own files and sockets.
        /// </summary>
        private static readonly List<Socket> lostSockets = new List<Socket>();

        public static string Version
        {
            get { return "Arthea v" + typeof(Server).Assembly.GetName().Version; }
        }

        public static string About
        {
            get { return "Arthea, a telnet MUD server."; }
        }

        /// <summary>
        /// The settings, read from etc/config.xml when it exists.
        /// </summary>
        public static ServerConfig Config
        {
            get { return config; }
        }

        public static ServerState State
        {
            get { return state; }
            set { state = value; }
        }

        /// <summary>
        /// Boots, takes over the links of the old process after a reboot, listens on Config.Port
        /// and runs the game loop until State is Stopped.
        /// </summary>
        public static void Start(bool reboot)
        {
            state = ServerState.Booting;
            Log.Info("{0} booting...", Version);
            ClanList.Load();
            Lists.Continents.Load();
            Lists.Areas.Load();
            if (Lists.Areas.Count == 0)
                Area.CreateDefaultArea();
            foreach (Area area in Lists.Areas)
                area.Update(true);
            Log.Info("{0} areas, {1} rooms loaded.", Lists.Areas.Count, Lists.Rooms.Count);

            if (reboot)
            {
                state = ServerState.Rebooting;
                Recover();
            }

            TcpListener listener = Listen(reboot);
            state = ServerState.Running;
            Log.Info("Listening on port {0}.", config.Port);

            while (state != ServerState.Stopped)
            {
                while (listener.Pending())
                {
                    Socket socket = listener.AcceptSocket();
                    Log.Info("Connection from {0}.", socket.RemoteEndPoint);
                    Lists.Connections.Add(new Connection(socket));
                }
                foreach (Connection conn in Lists.Connections.ToArray())
                {
                    try
                    {
                        conn.Process();
                    }
                    catch (Exception ex)
                    {
                        Log.Bug("Connection: {0}", ex);
                    }
                    if (conn.Closed)
                        Lists.Connections.Remove(conn);
                }
                UpdateManager.Update();
                Thread.Sleep(10);
            }
            listener.Stop();
        }

        /// <summary>
        /// Saves the players and closes every link.
        /// </summary>
        public static void Shutdown()
        {
            Lists.Players.Save();
            foreach (Connection conn in Lists.Connections.ToArray())
            {
                // After a reboot the links were handed to the new process and their sockets closed.
                try
                {
                    conn.Close();
                }
                catch (Exception ex)
                {
                    Log.Warn("Shutdown: closing a link: {0}", ex.Message);
                }
            }
            Lists.Connections.Clear();
            Log.Info("Shutdown complete.");
        }

        /// <summary>
        /// Saves the world and the settings.
        /// </summary>
        public static void Save()
        {
            Lists.Save();
            Persistance.Save(Paths.ServerConfigFile, config);
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int setsockopt(IntPtr socket, int level, int name, ref int value, int length);

        /// <summary>
        /// After a reboot the old process still holds the port until it has handed over its
        /// links, so binding is tried again until it is free.
        /// </summary>
        private static TcpListener Listen(bool reboot)
        {
            for (int tries = 0; ; tries++)
            {
                var listener = new TcpListener(IPAddress.Any, config.Port);
                // Links closed a moment ago (TIME_WAIT) must not keep a restarted server off its port
                // on Linux. SO_REUSEADDR is set directly: mono's ReuseAddress also sets SO_REUSEPORT,
                // which would let a second server listen on the same port.
                int on = 1;
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                    setsockopt(listener.Server.Handle, 1, 2, ref on, sizeof(int));
                try
                {
                    listener.Start();
                    return listener;
                }
                catch (SocketException)
                {
                    if (!reboot || tries == 600)
                        throw;
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// Asks the old process (RebootRecovery) for its players' sockets and makes a playing
        /// connection for each one that can be rebuilt here.
        /// </summary>
        private static void Recover()
        {
            ChannelServices.RegisterChannel(new TcpChannel(), false);
            var recovery = (RebootRecovery)Activator.GetObject(typeof(RebootRecovery),
                "tcp://127.0.0.1:" + RebootRecovery.Port + "/RebootRecovery");
            Dictionary<string, SocketInformation> sockets = recovery.TransferConnections(Process.GetCurrentProcess().Id);
            foreach (KeyValuePair<string, SocketInformation> pair in sockets)
            {
                Socket socket = null;
                try
                {
                    socket = new Socket(pair.Value);
                    // Mono packs only the old process's descriptor number, which here may be
                    // nothing or another socket: a player's link sits on the game port.
                    var local = socket.LocalEndPoint as IPEndPoint;
                    if (local == null || local.Port != config.Port)
                        throw new SocketException((int)SocketError.NotSocket);
                    Lists.Connections.Add(new Connection(socket, Player.Load(pair.Key)));
                }
                catch (Exception ex)
                {
                    if (socket != null)
                        lostSockets.Add(socket);
                    Log.Error("Reboot: the link of {0} is lost: {1}", pair.Key, ex.Message);
                }
            }
            recovery.Finished();
            Log.Info("Reboot: {0} of {1} links recovered.", Lists.Connections.Count, sockets.Count);
        }
    }
}
