/*
 * Reads command-line switches, then either prints help or version text and returns, or applies
 * validated port overrides and starts the server, calling Shutdown once Start returns.
 */
using System;

using Arthea;
using Arthea.Commands.Admin;

namespace ArtheaConsole
{
   public class Program
   {
      public static void Main( string[] args )
      {
         Arthea.Arguments arg = new Arguments( args );

         #region Arguments
         // Help prints the option list and exits without starting the server.
         if ( arg[ "help" ] != null || arg[ "h" ] != null )
         {
            Console.WriteLine( "--help, -h     : this help" );
            Console.WriteLine( "--version, -v  : show version information" );
            Console.WriteLine( "--port <port>  : set incomming port number" );
            Console.WriteLine( "--rport <port> : set reboot recovery port" );
            return;
         }

         if ( arg[ "version" ] != null || arg[ "v" ] != null )
         {
            Console.Write( Server.Version );

            // Environment.Version reports the running .NET runtime version, not this program's own
            // version.
            Version v = Environment.Version;
            Console.WriteLine( " (Console v{0}.{1}.{2}",
                               v.Major, v.Minor, v.Build );

            Console.WriteLine( Server.About );
            // Waits for Enter before returning so the version text stays on screen.
            Console.ReadLine();

            return;
         }

         if ( arg[ "rport" ] != null )
         {
            ushort port;
            // Parsing into ushort limits ports to 0 through 65535, so a value such as "70000" or
            // "abc" fails and the program exits before the server starts.
            if ( ushort.TryParse( arg[ "rport" ], out port ) )
               RebootRecovery.Port = port;
            else
            {
               Console.WriteLine( "Invalid reboot recovery port number." );
               return;
            }
         }

         if ( arg[ "port" ] != null )
         {
            ushort port;
            if ( ushort.TryParse( arg[ "port" ], out port ) )
               Server.Config.Port = port;
            else
            {
               Console.WriteLine( "Invalid port number." );
               return;
            }
         }
         #endregion

         // Only the presence of a reboot switch matters here, not any value given with it.
         Server.Start( arg[ "reboot" ] != null );
         Server.Shutdown();
      }
   }
}
