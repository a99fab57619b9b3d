/*
 * Admin command that toggles a power or an admin-level command on another admin. The first word
 * names the target, who must be found in Lists.Players and be at Admin level. The rest is tried
 * first as a Powers name and otherwise as a command name, and each toggle is reported to both the
 * granter and the target.
 */
using System;
using Arthea.Connections.Players;
using Arthea.Continents.Areas.Characters;
using Arthea.Globals;
using Arthea.Util;

namespace Arthea.Commands.Admin
{
    public class GrantCommand : Command
    {
        public GrantCommand( )
            : base("grant", "grants various powers for administrators", Levels.Admin)
        {
            /* empty */
        }

        #region Static Methods
        /// <summary>
        /// Prints every Powers name and then the admin commands from CommandList.FindAdmin, each
        /// group in five columns.
        /// </summary>
        public static void ValidPowers( Player player )
        {
            player.WriteLine( );
            player.WriteLine( "AdminPowers:" );
            Columns.Show(player, 5, 0, Enum.GetNames(typeof (Powers)));
            player.WriteLine( );
            player.WriteLine( "Commands:" );
            Columns.Show(player, 5, 0, CommandList.FindAdmin());
        }
        #endregion

        #region Overwrites
        public override void Process( Player player, String argument )
        {
            if (argument.IsEmpty)
            {
                player.WriteLine("Grant who what?");
                return;
            }

            String name = argument.FirstArg();
            Player granted = Lists.Players.FindName(name);
            if (granted == null)
            {
                player.WriteLine("No such admin.");
                return;
            }

            // Only players whose level is exactly Admin can receive powers or command grants.
            if (granted.Level != Levels.Admin)
            {
                player.WriteLine( "{0} is not an admin.", granted.Name );
                return;
            }

            try
            {
                // The rest of the argument, after the name, is given to Enum.Parse; a parse failure
                // falls through to the command lookup below.
                Powers power = (Powers)Enum.Parse(typeof (Powers), argument, true);
                // If the target already holds the power, this call revokes it; otherwise it is
                // granted, so repeating the same command flips the state back.
                if (granted.AdminPowers[power])
                {
                    granted.AdminPowers.Remove(power);
                    player.WriteLine("You revoke the {0} power from {1}.", power, granted);
                    player.Act(null, granted, ActFlags.ToVictim, "You no longer have access to the {0} power.", power );
                }
                else
                {
                    granted.AdminPowers.Add(power);
                    player.WriteLine("You grant {0} the {1} power.", granted, power);
                    player.Act(null, granted, ActFlags.ToVictim, "You have been granted access to the {0} power.", power );
                }
                    
            }
            catch
            {
                // Unlike the power lookup, which ignores case, the command is found through
                // CommandList.FindName.
                var command = CommandList.FindName(argument);
                // Commands below Admin level are refused, so only Admin-level commands can be
                // granted, and the lists of valid choices are shown.
                if (command == null || command.Level != Levels.Admin)
                {
                    player.WriteLine("That is not an admin command.");
                    ValidPowers(player);
                    return;
                }

                // The same toggle as for powers, keyed by the command object.
                if (granted.AdminPowers[command])
                {
                    granted.AdminPowers.Remove(command);
                    player.WriteLine("You revoke the {0} command from {1}.", command, granted);
                    player.Act(null, granted, ActFlags.ToVictim, "You no longer have access to the {0} command.", command);
                }
                else
                {
                    granted.AdminPowers.Add(command);
                    player.WriteLine("You grant {0} the {1} command.", granted, command);
                    player.Act(null, granted, ActFlags.ToVictim, "You have been granted access to the {0} command.", command);
                }
            }
        }
        #endregion
    }
}
