/*
 * Holds game-wide settings as mutable static fields with no loading or saving of their own; other
 * classes read them where needed, so a change reaches only code that reads it afterwards.
 */
namespace Survival
{
    public static class Options
    {
        /* General */
        public static bool FullScreen               = true;
        /// <summary>
        /// Read by the GameSurvival constructor for the back buffer size and by StatusBar for its
        /// bar width.
        /// </summary>
        public static int WindowWidth               = 1280;
        public static int WindowHeight              = 800;

        public static float EffectVolume            = 1f;
        public static float MusicVolume             = 0.100f;
        public static int MusicPlayDelayBetweenSongs = 1000;

        /* Gameplay */
        public static float Diffuculty              = 1.0f;

        public static int CurrentLevel              = 1;


        /* Zombie */
        public static float ZombieAttack            = 1f;
        public static int ZombieAttackDelay         = 2000; // in ms
        public static int ZombieDecayTimeMs = 30000;    // In milliseconds
        public static float ZombieHealth = 300f;
        public static float ZombieSpeed = 1f;
        public static int ZombiePerLevelMultiplier = 12;

        /* Player */
        public static string PlayerName             = "PLAYER";
        /// <summary>
        /// StatusBar scales its health bar against a literal 255, which equals this value.
        /// </summary>
        public static int PlayerHealth              = 255;
        public static float PlayerSpeed             = 8f;
        public static int PlayerSoundStepFrequency  = 600;      // In ms: 600 means 0.6 sec.

        /// <summary>
        /// Evaluates to 768.
        /// </summary>
        public static int           NextLevelPointNeedMultiplier    = (768 * 1);   

        // Items
        public static int           WeaponDeviationFrequency        = 1;
        public static int           BulletEnergyMin                 = 25000;
        public static int           BulletTrailFrequency            = 100;

        // Map
        public static int MapWidth   = 2048;
        public static int MapHeight   = 2048;
    }
}
