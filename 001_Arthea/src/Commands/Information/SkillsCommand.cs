namespace Arthea.Commands.Information
{
    using System.Text;

    /// <summary>
    /// Displays which skills the player knows.
    /// </summary>
    public class SkillsCommand : Command
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public SkillsCommand()
            : base("skills", "Displays what skills you know.")
        {
        }

        /// <summary>
        /// Process the command.
        /// </summary>
        /// <param name="player">The player object.</param>
        /// <param name="argument">The arguments passed to the command.</param>
        public override void Process(Connections.Players.Player player, String argument)
        {
            var sb = new StringBuilder();

            foreach (var kvp in player.Learned)
            {
                // Learned entries that FindSkill does not resolve are skipped, so only skills
                // appear.
                var skill = Abilities.AbilityList.FindSkill(kvp.Key);

                if (skill == null)
                {
                    continue;
                }

                // The name is padded to 12 characters, then the learned value is shown as a
                // percent.
                sb.AppendFormat("{0,-12}: {1}%", kvp.Key, kvp.Value);
                sb.AppendLine();
            }

            // An empty builder means nothing was listed, so the player gets a plain message
            // instead of an empty page.
            if (sb.Length == 0)
            {
                player.WriteLine("You know no skills.");
                return;
            }

            player.SendPage(sb);
        }
    }
}
