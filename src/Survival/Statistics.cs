/*
 * Counters shared across the run, increased by WorldManager and read when a score is built.
 */
namespace Survival
{
    static class Statistics
    {
        public static int ZombiesKilled;
        public static int ZombiesCreated;
        public static int Points;
    }
}
