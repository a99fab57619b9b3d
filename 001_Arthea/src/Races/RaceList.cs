namespace Arthea.Races
{
    using System;
    using System.Text;
    using System.Reflection;
    using System.Collections.Generic;

    /// <summary>
    /// Simple class to load/find/list races.
    /// </summary>
    public static class RaceList
    {
        /// <summary>
        /// Stores all the races.
        /// </summary>
        private static readonly List<Race> races;

        /// <summary>
        /// Static ctor.
        /// </summary>
        static RaceList()
        {
            // Built once on first use, in the same way as ClassList.
            races = new List<Race>();

            // find all the subclasses of Race
            foreach (Type type in Assembly.GetExecutingAssembly().GetTypes())
            {
                // race class, and it's processable?
                if (!type.IsSubclassOf(typeof(Race)) || type.IsAbstract)
                {
                    continue;
                }

                // invoke the default constructor to create a new instance of the race.
                ConstructorInfo ci = type.GetConstructor(Type.EmptyTypes);

                // Races that have no public parameterless constructor are left out.
                if (ci == null)
                {
                    continue;
                }

                // The type is known to derive from Race, so the cast always succeeds.
                races.Add(ci.Invoke(Type.EmptyTypes) as Race);
            }

            Log.Info("Initialized {0} races.", races.Count);
        }

        /// <summary>
        /// Find a race object by its name.
        /// </summary>
        /// <param name="name">The name of the race.</param>
        /// <returns>A <see cref="Race"/> object for the race name.</returns>
        public static Race FindName(Arthea.String name)
        {
            // Matches any race, player or not, and returns the first in reflection order.
            return races.Find(race => name == race.Name);
        }

        /// <summary>
        /// Find a race object by its player name.
        /// </summary>
        /// <param name="name">The name of the race.</param>
        /// <returns>A <see cref="PlayerRace"/> object for the race name.</returns>
        public static Race FindPlayerRaceName(Arthea.String name)
        {
            // Only PlayerRace instances, including their subclasses, can match.
            return races.Find(race => race as PlayerRace != null && name == race.Name);
        }

        /// <summary>
        /// String representation of the races table.
        /// </summary>
        /// <returns>A string of the races.</returns>
        public static string ToString()
        {
            var sb = new StringBuilder();

            foreach (Race race in races)
            {
                // Only player races are listed. Other races can still be found with FindName.
                if (!(race is PlayerRace))
                {
                    continue;
                }
                
                sb.AppendFormat("{0,-12}: {1}", race.Name, race.Description);
                sb.AppendLine();
            }

            return sb.ToString();
        }
    }
}
