/*
 * Shows the text of the first help in Lists.Helps that has a keyword matching the typed subject.
 */
using System;

using Arthea.Connections.Players;
using Arthea.Globals;
using Arthea.Helps;
using Arthea.Helps.Enums;

namespace Arthea.Commands.Information
{
    /// <summary>
    /// Player command that shows the first help with a matching keyword; admin helps only to admins.
    /// </summary>
    public class HelpCommand : Command
    {
        public HelpCommand()
            : base("help", "Shows help on a subject.")
        {

        }

        public override void Process(Player player, String argument)
        {
            if (argument.IsEmpty)
            {
                Syntax(player, "<subject>", "shows help on a subject");
                return;
            }

            // Non-admins skip Admin-category helps, so for a keyword an admin help shares with a
            // later one they get the later help.
            Help help = Lists.Helps.Find(h => (h.Category != HelpCategory.Admin || player.IsAdmin())
                                              && h.HasKeyword(argument));
            if (help == null)
                player.WriteLine("No help on that word.");
            else
                player.WriteLine(help.Text);
        }
    }
}
