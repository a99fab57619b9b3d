/*
 * Holds a race's name, description and size. CustomEdit lets the online editor set a race-typed
 * field by name: it looks the race up in RaceList and writes it through the OlcField.
 */
using Arthea.Connections.Players;
using Arthea.Continents.Areas.Characters.Enums;
using Arthea.Creation;

namespace Arthea.Races
{
    /// <summary>
    /// A race; RaceList makes one of each concrete subclass.
    /// </summary>
    public abstract class Race
    {
        #region Constructors

        public Race( string name )
        {
            this.name = name;
        }

        public Race( )
        {
            /* empty */
        }

        #endregion

        #region Public Properties

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public Size Size
        {
            get { return size; }
            set { size = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Sets the edited field to the race of that name.
        /// </summary>
        public virtual void CustomEdit( Player player, OlcField editor, String argument )
        {
            Race race = RaceList.FindName(argument);
            // When no race matches, the edited field keeps its old value and only the player is
            // told.
            if (race == null)
            {
                player.WriteLine("No such race.");
                return;
            }

            // editor.Value writes through reflection to the member of the edited object, so that
            // object now refers to the race found, not to this one.
            editor.Value = race;
            player.WriteLine("Race set to {0}.", race.Name);
        }

        #endregion

        #region Fields
        private string description;
        private string name;
        private Size size;
        #endregion
    }
}
