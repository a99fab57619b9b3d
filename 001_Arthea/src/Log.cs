/*
 * Stamps each line with the current time and a level name, prints it to the console, and appends
 * it to arthea.log when the log directory exists. The five public methods differ only in the level
 * they pass to Write.
 */
using System;
using System.IO;
using Arthea.Globals;

namespace Arthea
{
    /// <summary>
    /// Writes log lines to the console and to var/log/arthea.log.
    /// </summary>
    public static class Log
    {
        private static readonly object sync = new object();

        public static void Info(string format, params object[] args)
        {
            Write("Info", format, args);
        }

        public static void Warn(string format, params object[] args)
        {
            Write("Warn", format, args);
        }

        public static void Bug(string format, params object[] args)
        {
            Write("Bug", format, args);
        }

        public static void Error(string format, params object[] args)
        {
            Write("Error", format, args);
        }

        public static void Fatal(string format, params object[] args)
        {
            Write("Fatal", format, args);
        }

        private static void Write(string level, string format, params object[] args)
        {
            // Arguments are formatted only when given, so a message with braces and no arguments
            // is written as it stands; for example, Info("{x}") prints {x} instead of throwing.
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}: {2}", DateTime.Now, level,
                                        args.Length > 0 ? string.Format(format, args) : format);
            // The lock keeps lines from different threads from interleaving in the console and the
            // file.
            lock (sync)
            {
                Console.WriteLine(line);
                // Without the directory the line reaches only the console; the directory is not
                // created here.
                if (Directory.Exists(Paths.LogDir))
                    File.AppendAllText(Paths.LogDir + "arthea.log", line + Environment.NewLine);
            }
        }
    }
}
