namespace Arthea.Globals
{
    using System;
    using System.IO;

    /// <summary>
    /// Game paths.
    /// </summary>
    public struct Paths
    {
        #region Field

        /// <summary>
        /// Stores the variable directory.
        /// </summary>
        private static readonly string varDir;

        /// <summary>
        /// Stores the etc directory.
        /// </summary>
        private static readonly string etcDir;

        /// <summary>
        /// Stores the lib directory.
        /// </summary>
        private static readonly string libDir;

        /// <summary>
        /// Stores the log directory.
        /// </summary>
        private static readonly string logDir;

        /// <summary>
        /// Stores the area directory.
        /// </summary>
        private static readonly string areaDir;

        /// <summary>
        /// Stores the clan directory.
        /// </summary>
        private static readonly string clanDir;

        /// <summary>
        /// Stores the continent directory.
        /// </summary>
        private static readonly string continentDir;

        /// <summary>
        /// Stores the note directory.
        /// </summary>
        private static readonly string noteDir;

        /// <summary>
        /// Stores the greeting file
        /// </summary>
        private static readonly string greetingFile;

        /// <summary>
        /// Stores the help file
        /// </summary>
        private static readonly string helpFile;

        /// <summary>
        /// Stores the motd file
        /// </summary>
        private static readonly string motdFile;

        /// <summary>
        /// Stores the pfile directory.
        /// </summary>
        private static readonly string playerDir;

        /// <summary>
        /// Stores the server file.
        /// </summary>
        private static readonly string serverConfigFile;

        /// <summary>
        /// Stores the social file.
        /// </summary>
        private static readonly string socialFile;

        /// <summary>
        /// Stores the database file.
        /// </summary>
        private static readonly string databaseFile;
        #endregion

        /// <summary>
        /// Gets the player directory.
        /// </summary>
        public static string PlayerDir
        {
            // Every path is fixed once in the static constructor, which runs before the first
            // access to any Paths member.
            get
            {
                return playerDir;
            }
        }

        /// <summary>
        /// Gets the log directory.
        /// </summary>
        public static string LogDir
        {
            get
            {
                return logDir;
            }
        }

        /// <summary>
        /// Gets the lib directory.
        /// </summary>
        public static string LibDir
        {
            get
            {
                return libDir;
            }
        }

        /// <summary>
        /// Gets the etc directory.
        /// </summary>
        public static string EtcDir
        {
            get
            {
                return etcDir;
            }
        }

        /// <summary>
        /// Gets the area directory.
        /// </summary>
        public static string AreaDir
        {
            get
            {
                return areaDir;
            }
        }

        /// <summary>
        /// Gets the continent directory.
        /// </summary>
        public static string ContinentDir
        {
            get
            {
                return continentDir;
            }
        }

        /// <summary>
        /// Gets the clan directory.
        /// </summary>
        public static string ClanDir
        {
            get
            {
                return clanDir;
            }
        }

        /// <summary>
        /// Gets the greeting file.
        /// </summary>
        public static string GreetingFile
        {
            get
            {
                return greetingFile;
            }
        }

        /// <summary>
        /// Gets the MOTD file.
        /// </summary>
        public static string MOTDFile
        {
            get
            {
                return motdFile;
            }
        }

        /// <summary>
        /// Gets the help file.
        /// </summary>
        public static string HelpFile
        {
            get { return helpFile; }
        }

        public static string NoteDir
        {
            get { return noteDir; }
        }

        public static string ServerConfigFile
        {
            get { return serverConfigFile; }
        }

        public static string SocialFile
        {
            get { return socialFile; }
        }

        public static string DatabaseFile
        {
            get { return databaseFile; }
        }

        /// <summary>
        /// Static constructor.
        /// </summary>
        static Paths()
        {
            // All paths are relative, so they resolve against the process's working directory
            // rather than the executable's location.
            varDir = "var" + Path.DirectorySeparatorChar;
            etcDir = "etc" + Path.DirectorySeparatorChar;
            libDir = "lib" + Path.DirectorySeparatorChar;
            // Directories end with the separator so names can be appended, e.g. "var/log/" where
            // the separator is '/'.
            logDir = varDir + "log" + Path.DirectorySeparatorChar;
            areaDir = libDir + "area" + Path.DirectorySeparatorChar;
            clanDir = libDir + "clan" + Path.DirectorySeparatorChar;
            continentDir = libDir + "continent" + Path.DirectorySeparatorChar;
            noteDir = libDir + "notes" + Path.DirectorySeparatorChar;
            greetingFile = etcDir + "greeting.txt";
            // Help, socials and config are files, so they have no trailing separator and no
            // extension.
            helpFile = libDir + "help";
            motdFile = etcDir + "motd.txt";
            playerDir = libDir + "player" + Path.DirectorySeparatorChar;
            serverConfigFile = etcDir + "config";
            socialFile = libDir + "socials";
            // The database file sits directly in the working directory, outside var, etc and lib.
            databaseFile = "arthea.fdb";

            // CreateDirectory also creates missing parents. Creating PlayerDir first therefore
            // makes lib as well, and var is only ever created through LogDir. Only directories are
            // made; files such as the greeting and MOTD are not created.
            try
            {
                if (!Directory.Exists(PlayerDir))
                {
                    Directory.CreateDirectory(PlayerDir);
                }

                if (!Directory.Exists(LogDir))
                {
                    Directory.CreateDirectory(LogDir);
                }

                if (!Directory.Exists(LibDir))
                {
                    Directory.CreateDirectory(LibDir);
                }

                if (!Directory.Exists(EtcDir))
                {
                    Directory.CreateDirectory(EtcDir);
                }

                if (!Directory.Exists(AreaDir))
                {
                    Directory.CreateDirectory(AreaDir);
                }

                if (!Directory.Exists(ContinentDir))
                {
                    Directory.CreateDirectory(ContinentDir);
                }

                if (!Directory.Exists(ClanDir))
                {
                    Directory.CreateDirectory(ClanDir);
                }

                if (!Directory.Exists(NoteDir))
                {
                    Directory.CreateDirectory(NoteDir);
                }
            }
            catch (Exception ex)
            {
                // Any failure here stops the process with exit code 1. The rest of the game
                // depends on these directories, and the failure happens during type
                // initialization.
                Log.Fatal("Initialize directories: {0}", ex.Message);
                Environment.Exit(1);
            }
        }
    }
}
