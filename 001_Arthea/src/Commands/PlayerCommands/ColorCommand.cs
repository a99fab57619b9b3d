/*
 * Player command with three forms: no argument toggles the player's flag 2, "help" lists the
 * customizable colour types, and "<type> <code>" sets one custom colour. The first word picks a
 * CustomColor, and the remaining text supplies the code.
 */
using System;
using Arthea.Connections.Colors;
using Arthea.Connections.Players;

namespace Arthea.Commands.PlayerCommands
{
    public class ColorCommand : Command
    {
        public ColorCommand( )
            : base("color", "Turns color on or sets a custom color")
        {
            /* empty */
        }

        #region Private Methods
        private void ShowHelp( Player player )
        {
            Syntax(player, "<type> <color>", "sets a customizable color");

            player.WriteLine( );
            player.WriteLine( "Valid customizable types:" );
            Array.ForEach(CustomColor.GetNames( ),
                          s => player.Write(s + " "));
            player.WriteLine( );
            player.WriteLine( );
            player.WriteLine("Color can be any valid color code (see help color).");
        }
        #endregion

        #region Overwrites
        public override void Process( Player player, String argument )
        {
            if (argument.IsEmpty)
            {
                player.Flags.Toggle(2);
                // Has(2) is read after the toggle, so the message reports the new state: "Color
                // enabled." or "Color disabled."
                player.WriteLine("Color {0}abled.", player.Flags.Has(2)
                                           ? "en"
                                           : "dis");
                player.WriteLine("Type '{0} help' for more options.", Name);
                return;
            }

            // FirstArg takes the first word off the argument and leaves the remainder for the
            // colour code checks below.
            String arg = argument.FirstArg();
            if (arg == "help")
            {
                ShowHelp(player);
                return;
            }

            // The argument must be exactly one colour code character, optionally prefixed by '~';
            // "~r" and "r" both set the same code, a missing or longer one shows help.
            var customColor = CustomColor.Parse(arg);
            // argument.IsEmpty catches a type given with no code after it, before argument[0] is
            // read.
            if ( customColor == null || argument.IsEmpty || (argument[0] == '~' ? argument.Length != 2 : argument.Length != 1))
            {
                ShowHelp(player);
                return;
            }
            // For "<type> ~g" the remainder is "~g" and Set gets 'g'; for "<type> g" it gets the
            // same character directly.
            if (argument[0] == '~')
            {
                player.Colors[customColor].Set(argument[1]);
            }
            else
            {
                player.Colors[customColor].Set(argument[0]);
            }
            player.WriteLine(customColor + "{0} color set.~x", CustomColor.GetName(customColor));
        }
        #endregion
    }
}
