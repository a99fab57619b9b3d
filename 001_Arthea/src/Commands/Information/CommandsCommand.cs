/*
 * Answers the commands command by building one page that lists every command CommandList.ToArray
 * gives for this player, one name and description per line, and sending it through SendPage.
 */
using System;
using System.Text;

using Arthea.Connections.Players;

namespace Arthea.Commands.Information
{
    public class CommandsCommand : Command
    {
        public CommandsCommand()
            : base("commands", "displays a list of commands")
        {
            
        }

        public override void Process(Player player, String argument)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Commands available:");
            foreach (Command command in CommandList.ToArray(player))
            {
                sb.AppendFormat("~W{0,-10}:~x {1}", command.Name, command.Description).AppendLine();
            }
            player.SendPage(sb);
        }
    }
}
