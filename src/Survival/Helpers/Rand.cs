/*
 * Shares one Random instance for integers in [0, range) and floats in [0, 1).
 */
using System;

namespace Survival.Helpers
{
    static class Rand
    {
        private static Random random = new Random();

        public static int GetInteger(int range)
        {
            // Random.Next throws on a negative range.
            return random.Next(range);
        }

        public static float GetFloat
        {
            get { return (float)random.NextDouble(); }
        }
    }
}
