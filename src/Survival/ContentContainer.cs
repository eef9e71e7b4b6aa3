/*
 * Loads every texture, sound, song and font the game uses into static lists and keeps them for the
 * rest of the program, so other classes pick an asset by its index instead of loading it again.
 * Init must run first, since it creates the empty lists that the loaders add to; LoadContent then
 * fills them in a fixed order. Each list's index equals the order of its Add calls, which the
 * table below records for the named assets, and numbered assets sit at the index equal to the
 * number in their asset name. Calling LoadContent a second time appends another copy to each list.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using System.Collections.Generic;

/*
 * -SONGS-
 * 00 - Aethereal
 * 01 - AngryMod
 * 02 - Beneathere
 * 03 - BoneTower
 * 04 - DarkDance
 * 
 * -MENU SOUNDS-
 * 00 - mouseOn
 * 01 - mouseClick
 * 
 * -MENU TEXTURES-
 * 00 - background
 * 01 - textBoxBackground
 * 
 * -FONTS-
 * 00 - gameText
 * 01 - menuHead
 * 02 - menuText
 * 
 * -CURSOR TEXTURES-
 * 00 - gameCrosshair
 * 01 - menuCrosshair
 * 02 - menuInput
 * 
 * -MAP TEXTURES-
 * 00 - background0
 * 
 * -STATUS BAR TEXTURES-
 * 00 - background
 * 01 - healthBackground
 * 02 - healthForeground
 * 
 * -PLAYER SOUNDS-
 * 00 - footstep
 * 
 * 
 * -EFFECTS-
 * 00 - blood
 * 01 - bullettrail
 */

namespace Survival
{
    /// <summary>
    /// Every list field is null until Init runs and empty until LoadContent runs, so reading an
    /// index before then throws.
    /// </summary>
    public static class ContentContainer
    {
        /* Songs */
        public static List<Song>            Songs;

        /* Menu */
        public static List<Texture2D>       MenuTextures;
        public static List<SoundEffect>     MenuSounds;

        /* Fonts */
        public static List<SpriteFont>      Fonts;

        /* Player */
        public static List<SoundEffect>     PlayerSounds;

        /* Items */
        public static List<SoundEffect>     WeaponFireSounds;
        /// <summary>
        /// Fire and reload sounds are added in the same loop pass, so fireN and reloadN share index
        /// N across the two lists.
        /// </summary>
        public static List<SoundEffect>     WeaponReloadSounds;
        public static List<Texture2D>       BulletTextures;
        public static List<Texture2D>       WeaponTextures;

        /* Zombie */
        public static List<SoundEffect>     ZombieSounds;
        /// <summary>
        /// The three zombie lists are filled in lockstep, so one index picks the healthy, injured
        /// and dead picture of the same number.
        /// </summary>
        public static List<Texture2D>       ZombieHealthyTextures;
        public static List<Texture2D>       ZombieInjuredTextures;
        public static List<Texture2D>       ZombieDeadTextures;

        /* Level */
        public static List<Texture2D>       CursorTextures;
        public static List<Texture2D>       MapTextures;
        public static List<Texture2D>       PlayerTextures;
        public static List<Texture2D>       StatusBarTextures;

        /* Public Methods */
        public static void Init()
        {
            // Assigning new lists drops any assets already held, so calling Init after LoadContent
            // leaves every list empty until the next load.
            Songs = new List<Song>();

            MenuTextures = new List<Texture2D>();
            MenuSounds = new List<SoundEffect>();

            Fonts = new List<SpriteFont>();

            PlayerSounds = new List<SoundEffect>();

            WeaponFireSounds = new List<SoundEffect>();
            WeaponReloadSounds = new List<SoundEffect>();

            ZombieSounds = new List<SoundEffect>();

            BulletTextures = new List<Texture2D>();
            CursorTextures = new List<Texture2D>();
            MapTextures = new List<Texture2D>();
            PlayerTextures = new List<Texture2D>();
            StatusBarTextures = new List<Texture2D>();
            WeaponTextures = new List<Texture2D>();

            ZombieHealthyTextures = new List<Texture2D>();
            ZombieInjuredTextures = new List<Texture2D>();
            ZombieDeadTextures = new List<Texture2D>();
        }

        /// <summary>
        /// Needs Init to have run. ContentManager.Load throws when an asset is missing, so a
        /// missing file stops loading partway, and the lists keep whatever was added before it.
        /// </summary>
        public static void LoadContent(ContentManager contentManager)
        {
            Logger.LogLine("LOADING CONTENTS");

            LoadMusic(contentManager);
            LoadMenuSounds(contentManager);
            LoadMenuTextures(contentManager);
            LoadFonts(contentManager);

            LoadPlayerSounds(contentManager);

            LoadWeaponSounds(contentManager);

            LoadZombieSounds(contentManager);

            LoadBulletTextures(contentManager);
            LoadCursorTextures(contentManager);
            LoadMapTextures(contentManager);
            LoadPlayerTextures(contentManager);
            LoadStatusBarTextures(contentManager);
            LoadWeaponTextures(contentManager);
            LoadZombieTextures(contentManager);

            Logger.LogLine("LOADING CONTENTS DONE");
        }

        /// <summary>
        /// Song indexes 0 to 4 follow the order of these calls, as in the SONGS table.
        /// </summary>
        static void LoadMusic(ContentManager contentManager)
        {
            Songs.Add(contentManager.Load<Song>("Music/DST-Aethereal"));
            Songs.Add(contentManager.Load<Song>("Music/DST-AngryMod"));
            Songs.Add(contentManager.Load<Song>("Music/DST-Beneathere"));
            Songs.Add(contentManager.Load<Song>("Music/DST-BoneTower"));
            Songs.Add(contentManager.Load<Song>("Music/DST-DarkDance"));
        }
        
        static void LoadMenuSounds(ContentManager contentManager)
        {
            MenuSounds.Add(contentManager.Load<SoundEffect>("Sound/Menu/mouseOn"));
            MenuSounds.Add(contentManager.Load<SoundEffect>("Sound/Menu/mouseClick"));
        }

        static void LoadMenuTextures(ContentManager contentManager)
        {
            MenuTextures.Add(contentManager.Load<Texture2D>("Texture/Menu/background"));
            MenuTextures.Add(contentManager.Load<Texture2D>("Texture/Menu/textBoxBackground"));
        }

        static void LoadFonts(ContentManager contentManager)
        {
            Fonts.Add(contentManager.Load<SpriteFont>("Font/gameText"));
            Fonts.Add(contentManager.Load<SpriteFont>("Font/menuHead"));
            Fonts.Add(contentManager.Load<SpriteFont>("Font/menuText"));
        }

        static void LoadPlayerSounds(ContentManager contentManager)
        {
            PlayerSounds.Add(contentManager.Load<SoundEffect>("Sound/Player/footstep"));
        }

        /// <summary>
        /// Fourteen passes load fire0 to fire13 and reload0 to reload13, so valid weapon sound
        /// indexes are 0 to 13.
        /// </summary>
        static void LoadWeaponSounds(ContentManager contentManager)
        {
            for (int i = 0; i < 14; ++i)
            {
                WeaponFireSounds.Add(contentManager.Load<SoundEffect>("Sound/Weapon/fire" + i));
                WeaponReloadSounds.Add(contentManager.Load<SoundEffect>("Sound/Weapon/reload" + i));
            }
        }

        static void LoadZombieSounds(ContentManager contentManager)
        {

        }

        /// <summary>
        /// Asset names are the bare number, so i = 3 loads "Texture/Bullet/3" into index 3;
        /// fourteen textures, indexes 0 to 13.
        /// </summary>
        static void LoadBulletTextures(ContentManager contentManager)
        {
            for (int i = 0; i < 14; ++i)
            {
                BulletTextures.Add(contentManager.Load<Texture2D>("Texture/Bullet/" + i));
            }
        }

        static void LoadCursorTextures(ContentManager contentManager)
        {
            CursorTextures.Add(contentManager.Load<Texture2D>("Texture/Cursor/gameCrosshair"));
            CursorTextures.Add(contentManager.Load<Texture2D>("Texture/Cursor/menuCrosshair"));
            CursorTextures.Add(contentManager.Load<Texture2D>("Texture/Cursor/menuInput"));
        }

        static void LoadMapTextures(ContentManager contentManager)
        {
            MapTextures.Add(contentManager.Load<Texture2D>("Texture/Map/background0"));
        }

        /// <summary>
        /// Thirty-two textures, "Texture/Player/0" to "Texture/Player/31", each at the index of its
        /// number.
        /// </summary>
        static void LoadPlayerTextures(ContentManager contentManager)
        {
            for (int i = 0; i < 32; ++i)
            {
                PlayerTextures.Add(contentManager.Load<Texture2D>("Texture/Player/" + i));
            }
        }

        /// <summary>
        /// StatusBar takes indexes 0, 1 and 2 of this list by position, so reordering these calls
        /// swaps its background and health pictures.
        /// </summary>
        static void LoadStatusBarTextures(ContentManager contentManager)
        {
            StatusBarTextures.Add(contentManager.Load<Texture2D>("Texture/StatusBar/background"));
            StatusBarTextures.Add(contentManager.Load<Texture2D>("Texture/StatusBar/healthBackground"));
            StatusBarTextures.Add(contentManager.Load<Texture2D>("Texture/StatusBar/healthForeground"));
        }

        /// <summary>
        /// Fourteen textures at indexes 0 to 13, the same count as the weapon sounds and bullet
        /// textures.
        /// </summary>
        static void LoadWeaponTextures(ContentManager contentManager)
        {
            for (int i = 0; i < 14; ++i)
            {
                WeaponTextures.Add(contentManager.Load<Texture2D>("Texture/Weapon/" + i));
            }
        }

        /// <summary>
        /// Each pass loads the h, i and d pictures of one number, so i = 5 puts h5, i5 and d5 at
        /// index 5 of the three lists; sixteen entries per list.
        /// </summary>
        static void LoadZombieTextures(ContentManager contentManager)
        {
            for (int i = 0; i < 16; ++i)
            {
                ZombieHealthyTextures.Add(contentManager.Load<Texture2D>("Texture/Zombie/h" + i));
                ZombieInjuredTextures.Add(contentManager.Load<Texture2D>("Texture/Zombie/i" + i));
                ZombieDeadTextures.Add(contentManager.Load<Texture2D>("Texture/Zombie/d" + i));
            }
        } 
    }
}
