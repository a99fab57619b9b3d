/*
 * Abstract base for races that players can choose. It adds a favoured class, given as a Type, and
 * stat bonuses held in a PlayerStats that starts at zero. CustomEdit picks a player race by name,
 * ToString(int) prints a multi-line summary, and plain ToString returns just the name.
 */
using System;
using System.Text;
using Arthea.Connections.Players;
using Arthea.Creation;
using Arthea.Creation.Interfaces;

namespace Arthea.Races
{
    public abstract class PlayerRace : Race, ICustomEdit
    {
        #region Constructors

        public PlayerRace( string name )
            : base(name)
        {
            /* empty */
        }

        public PlayerRace( )
        {
            /* empty */
        }

        #endregion

        #region Public Properties

        public Type FavouredClass
        {
            get { return favouredClass; }
            set { favouredClass = value; }
        }

        public PlayerStats StatBonus
        {
            get { return bonuses; }
            set { bonuses = value; }
        }

        #endregion

        #region ICustomEdit Members

        public override void CustomEdit( Player player, OlcField editor, String argument )
        {
            Race race = RaceList.FindPlayerRaceName(argument);
            if (race == null)
            {
                player.WriteLine("No such player race.");
                return;
            }

            // Replaces the edited field's value with the race that was found; this race's own
            // properties stay unchanged.
            editor.Value = race;
            player.WriteLine("Race set to {0}.", race.Name);
                
        }
        #endregion
        #region Public Methods

        public string ToString( int detailed )
        {
            var sb = new StringBuilder();

            sb.AppendFormat("Name: {0}", Name);
            sb.AppendLine();
            sb.AppendFormat( "Description: {0}", Description );
            sb.AppendLine();
            sb.AppendFormat( "Size: {0}", Size );
            sb.AppendLine();
            // FavouredClass must be set before this call, since its Name is read; HumanRace sets
            // it to typeof(Class).
            sb.AppendFormat("Favoured Class: {0}", FavouredClass.Name);
            sb.AppendLine();
            // StatBonus is formatted through PlayerStats.ToString, which gives each stat's first
            // three letters and value.
            sb.AppendFormat( "Stat Bonuses: {0}", StatBonus );
            sb.AppendLine( );

            return sb.ToString();
        }

        public override string ToString( )
        {
            return Name;
        }

        #endregion

        #region Fields
        private Type favouredClass;
        private PlayerStats bonuses = new PlayerStats();
        #endregion
    }
}
