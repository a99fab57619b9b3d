using System;

namespace Arthea
{
    /// <summary>
    /// Random numbers; the maximum is included.
    /// </summary>
    public static class Randomizer
    {
        private static readonly Random random = new Random();

        /// <summary>
        /// A number from 0 to max.
        /// </summary>
        public static int Next(int max)
        {
            return Next(0, max);
        }

        /// <summary>
        /// A number from min to max.
        /// </summary>
        public static int Next(int min, int max)
        {
            return random.Next(min, max + 1);
        }
    }
}
