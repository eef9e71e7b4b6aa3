/*
 * Draws the top bar of the game screen: a health bar and four text fields. Update copies the
 * player's health and weapon state and the global statistics into strings, and Draw renders them
 * at fixed positions. LoadContent only takes assets already held by ContentContainer, so
 * ContentContainer.LoadContent must run first.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Survival.Game.NPCs;

namespace Survival.Game
{
    internal static class StatusBar
    {
        public static string Weapon   = string.Empty;
        public static string Level    = string.Empty;
        public static string Zombie   = string.Empty;
        public static string Points   = string.Empty;

        /// <summary>
        /// The width is read from Options.WindowWidth once, when the class is first used, so later
        /// changes to that option do not resize the bar.
        /// </summary>
        static Rectangle BgRect                 = new Rectangle(0, 0, Options.WindowWidth, 32);
        static Rectangle HealthFgRect           = new Rectangle(0, 0, 128, 32);

        static Vector2 HealthPosition           = Vector2.Zero;
        static Vector2 WeaponPosition           = new Vector2(150, 0);
        static Vector2 LevelPosition            = new Vector2(380, 0);
        static Vector2 ZombiePosition           = new Vector2(480, 0);
        static Vector2 PointsPosition           = new Vector2(660, 0);

        static int Health;
        static int Ammo;
        static int ClipSize;

        static Texture2D BgTexture;
        static Texture2D HealthBgTexture;
        static Texture2D HealthFgTexture;

        static SpriteFont StatusFont;

        /* Public Methods */

        public static void LoadContent(ContentManager contentManager)
        {
            BgTexture = ContentContainer.StatusBarTextures[0];
            HealthBgTexture = ContentContainer.StatusBarTextures[1];
            HealthFgTexture = ContentContainer.StatusBarTextures[2];
           
            StatusFont = ContentContainer.Fonts[0];
        }

        public static void Update(Player player)
        {
            Health = (int)player.Health;
            Ammo = player.weapon.Ammunation;
            ClipSize = player.weapon.ClipSize;

            // Integer math scales health from 0–255 to 0–128 pixels: health 100 gives 12800 / 255
            // = 50.
            HealthFgRect.Width = 128 * Health / 255;

            Weapon = player.weapon.Name + " " + player.weapon.Type + ": " + Ammo + " / " + ClipSize;
            Level = "Level: " + Options.CurrentLevel;
            // Shows living zombies, then kills: 20 created and 8 killed gives "Zombie: 12 / 8".
            Zombie = "Zombie: " + (Statistics.ZombiesCreated - Statistics.ZombiesKilled) + " / " + Statistics.ZombiesKilled;
            Points = "Points: " + Statistics.Points;
        }

        public static void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin(
                SpriteSortMode.Deferred, 
                BlendState.NonPremultiplied, 
                SamplerState.LinearWrap, 
                DepthStencilState.Default, 
                RasterizerState.CullNone);

            spriteBatch.Draw(BgTexture, BgRect, Color.White);
            spriteBatch.Draw(HealthBgTexture, HealthPosition, Color.White);
            // The source rectangle crops the foreground from its left edge, so the background
            // drawn beneath at the same spot shows where health is missing.
            spriteBatch.Draw(HealthFgTexture, HealthPosition, HealthFgRect, Color.White);

            spriteBatch.DrawString(StatusFont, Weapon, WeaponPosition, Color.DodgerBlue);
            spriteBatch.DrawString(StatusFont, Level, LevelPosition, Color.DodgerBlue);
            spriteBatch.DrawString(StatusFont, Zombie, ZombiePosition, Color.DodgerBlue);
            spriteBatch.DrawString(StatusFont, Points, PointsPosition, Color.DodgerBlue);

            spriteBatch.End();
        }
    }
}
