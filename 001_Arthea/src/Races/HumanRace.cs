/*
 * Defines the "human" player race as medium-sized, with a one-line description and the base Class
 * type as its favoured class.
 */
using Arthea.Classes;
using Arthea.Continents.Areas.Characters.Enums;

namespace Arthea.Races
{
    public class HumanRace : PlayerRace
    {
        public HumanRace( )
            : base("human")
        {
            Description = "The most common race.";
            FavouredClass = typeof (Class);
            Size = Size.Medium;
        }
    }
}
