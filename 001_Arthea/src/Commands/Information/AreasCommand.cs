namespace Arthea.Commands.Information
{
    using Connections.Players;

    using Continents;
    using Continents.Areas;

    using Globals;
    using System.Collections.Generic;
    using Arthea.Util;

    /// <summary>
    /// Areas command.
    /// Lists all areas in the current continent
    /// as well as areas that are not in a continent.
    /// </summary>
    public class AreasCommand : Command
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public AreasCommand()
            : base("areas", "Displays a list of areas.")
        {
        }

        /// <summary>
        /// Add an area to the areas list.
        /// </summary>
        /// <param name="areas">The areas list.</param>
        /// <param name="area">The area to add.</param>
        private static void AddAreaToList(ICollection<string> areas, Area area)
        {
            // add a description of the area if it has one.
            if (!string.IsNullOrEmpty(area.Description))
            {
                // Areas with a description appear as "Name: Description", and the rest by name
                // only.
                areas.Add(string.Format("{0}: {1}", area.Name, area.Description));
            }
            else
            {
                areas.Add(area.Name);
            }
        }

        /// <summary>
        /// Process the command.
        /// </summary>
        /// <param name="player">The player object.</param>
        /// <param name="argument">The arguments passed to the command.</param>
        public override void Process(Player player, String argument)
        {
            // One list is reused for every continent and cleared after each, so no continent's
            // listing includes areas from the one before.
            var areas = new List<string>();

            // loop each continent and add their areas to the Area
            // array list.
            foreach (Continent continent in Lists.Continents)
            {
                player.WriteLine("In {0}:", continent.Name);

                foreach (Area area in continent.Areas)
                {
                    AddAreaToList(areas, area);
                }

                // The continent heading is always written, even when the continent has no areas.
                Columns.Show(player, 3, 0, areas.ToArray());

                // clean the list.
                areas.Clear();
            }

            // check for areas not in continents.
            foreach (Area area in Lists.Areas)
            {
                // Areas that belong to a continent were listed above, so only areas without one
                // are collected here.
                if (area.Continent == null)
                {
                    AddAreaToList(areas, area);
                }
            }

            // send areas that are not in continents, if they exist.
            if (areas.Count > 0)
            {
                // The heading is only written when at least one such area exists.
                player.WriteLine("Other areas:");
                Columns.Show(player, 3, 0, areas.ToArray());
            }
        }
    }
}
