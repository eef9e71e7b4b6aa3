/*
 * Plays the game screen through the shared game. The constructor switches to the Game state,
 * restores full health and empties the static zombie and bullet lists, so each test starts from
 * the same world. Tests then call the screen, player, weapon, zombie or WorldManager updates
 * directly, with chosen frame lengths. They check movement, firing and reloading, hits and kills,
 * level-ups, pause and zoom, and the high-score file written on death.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ProjectMercury;
using ProjectMercury.Emitters;
using Survival.Game;
using Survival.Game.Items;
using Survival.Game.NPCs;
using Survival.Game.Particle;
using Xunit;

namespace Survival.Tests
{
    [Collection("Game")]
    public class PlayTests : GameTest
    {
        readonly ScreenGame screen;
        readonly Player player;

        public PlayTests(GameFixture fixture) : base(fixture)
        {
            screen = Field<ScreenGame>(game, "GameScreen");
            player = Field<Player>(screen, "player");
            ScreenState.ScrState = GameState.Game;
            player.Health = Options.PlayerHealth;
            NPCContainer.ZombiesLiving.Clear();
            NPCContainer.ZombiesDead.Clear();
            ItemContainer.BulletsTravelling.Clear();
        }

        /// <summary>
        /// Copies NPCContainer.zombieRef with the given health and position and adds it to the
        /// living list, where WorldManager.Update finds it.
        /// </summary>
        Zombie ZombieAt(Vector2 position, float health)
        {
            Zombie zombie = new Zombie(NPCContainer.zombieRef);
            zombie.SetProperties(1, 2000, health, 1, position);
            NPCContainer.ZombiesLiving.Add(zombie);
            return zombie;
        }

        [Fact]
        public void WasdMovesThePlayerInsideTheMapAndTheStatusBarFollows()
        {
            player.Position = new Vector2(1024, 1024);
            Input.keyboardState = new KeyboardState(Keys.D, Keys.S);
            // 400 frames of 34 ms moving down and right from (1024, 1024) reach the corner, where
            // the player is held 32 units inside both map edges.
            for (int i = 0; i < 400; i++)
                screen.Update(Frame(), game.GraphicsDevice);

            Assert.Equal(new Vector2(Options.MapWidth - 32, Options.MapHeight - 32), player.Position);
            Assert.Equal(player.weapon.Name + " " + player.weapon.Type + ": " + player.weapon.Ammunation + " / " + player.weapon.ClipSize, StatusBar.Weapon);
            Assert.Equal("Level: " + Options.CurrentLevel, StatusBar.Level);
            Assert.Equal("Points: " + Statistics.Points, StatusBar.Points);
        }

        [Fact]
        public void TheHealthBarShowsLostHealthOverItsBackground()
        {
            // 255 / 2 is integer division, so health is 127.
            player.Health = 255 / 2;
            StatusBar.Update(player);
            using (RenderTarget2D target = new RenderTarget2D(game.GraphicsDevice, 128, 32))
            {
                game.GraphicsDevice.SetRenderTarget(target);
                StatusBar.Draw(new SpriteBatch(game.GraphicsDevice));
                game.GraphicsDevice.SetRenderTarget(null);
                Color[] pixels = new Color[128 * 32];
                target.GetData(pixels);

                // Row 16 is the middle of the 128 by 32 target. With half the health gone, a pixel
                // near the left end and one near the right end of that row must differ.
                Assert.NotEqual(pixels[16 * 128 + 10], pixels[16 * 128 + 118]);
            }
        }

        [Fact]
        public void FiringSpendsTheClipThenReloads()
        {
            Weapon weapon = ItemContainer.Weapons[0];
            weapon.Ammunation = weapon.ClipSize;
            Input.mouseStateCurrent = new MouseState(0, 0, 0, ButtonState.Pressed, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);

            weapon.Update(Frame(), player.Position, 0);
            Assert.Single(ItemContainer.BulletsTravelling);
            Assert.Equal(weapon.ClipSize - 1, weapon.Ammunation);

            // Each loop is capped at 200 frames of 100 ms, so a weapon that never empties or never
            // refills fails the assert instead of hanging.
            for (int i = 0; i < 200 && weapon.Ammunation > 0; i++)
                weapon.Update(Frame(100), player.Position, 0);
            Assert.Equal(weapon.ClipSize, ItemContainer.BulletsTravelling.Count);

            for (int i = 0; i < 200 && weapon.Ammunation == 0; i++)
                weapon.Update(Frame(100), player.Position, 0);
            Assert.Equal(weapon.ClipSize, weapon.Ammunation);
        }

        [Fact]
        public void ABulletHitsAZombieWithBloodAndAKilledZombieScoresAndDecays()
        {
            Zombie zombie = ZombieAt(new Vector2(500, 500), 50);
            // The bullet is a copy of the first weapon's private template. It starts one Speed
            // short of the zombie, heading along angle 0, so a single update brings it to (500,
            // 500).
            Bullet bullet = new Bullet(Field<Bullet>(ItemContainer.Weapons[0], "bullet"));
            bullet.Fire(new Vector2(500 - bullet.Speed, 500), 0);
            ItemContainer.BulletsTravelling.Add(bullet);
            int killed = Statistics.ZombiesKilled, points = Statistics.Points;

            WorldManager.Update(Frame(), player);
            Assert.True(zombie.CurrentHealth < 50);
            ParticleEffect blood = Field<ParticleEffect>(ParticleContainer.Blood, "particleEffect");
            // The hit shows up as live particles in emitter 0 of the blood effect.
            Assert.NotEmpty(blood[0].ActiveParticles);

            // The kill is counted on the next update, which moves the zombie to the dead list and
            // adds points.
            WorldManager.Update(Frame(), player);
            Assert.Contains(zombie, NPCContainer.ZombiesDead);
            Assert.Equal(killed + 1, Statistics.ZombiesKilled);
            Assert.True(Statistics.Points > points);

            // (decay / 999 + 1) frames of 999 ms always exceed the decay time. With a 5000 ms
            // decay that is 6 frames, or 5994 ms.
            for (int i = 0; i <= Options.ZombieDecayTimeMs / 999; i++)
                WorldManager.Update(Frame(999), player);
            Assert.DoesNotContain(zombie, NPCContainer.ZombiesDead);
        }

        [Fact]
        public void AnInjuredZombieCyclesThroughItsInjuredFrames()
        {
            Zombie zombie = ZombieAt(new Vector2(500, 500), 100);
            // Health drops to 30 out of 100 after construction, and eight 300 ms frames let the
            // animation advance while the zombie is injured.
            zombie.CurrentHealth = 30;

            for (int i = 0; i < 8; i++)
                zombie.Update(player.Position, Frame(300));

            Assert.Equal(ZombieHealthState.Injured, zombie.HealthState);
            Assert.InRange(Field<int>(zombie, "TextureOrder"), 18, 31);
        }

        [Fact]
        public void PointsRaiseTheLevelAndTheWheelSwitchesAmongUnlockedWeapons()
        {
            Options.CurrentLevel = 1;
            // One point above the multiplier is enough to go from level 1 to level 2 on the next
            // screen update.
            Statistics.Points = Options.NextLevelPointNeedMultiplier + 1;
            screen.Update(Frame(), game.GraphicsDevice);
            Assert.Equal(2, Options.CurrentLevel);

            // The scroll value rises by 120 between the previous and current state, one notch up.
            // The first notch picks Weapons[1], and the second lands back on Weapons[0].
            Input.mouseStatePrevious = new MouseState(0, 0, 0, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
            Input.mouseStateCurrent = new MouseState(0, 0, 120, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
            player.Update(Frame(), Vector2.Zero);
            Assert.Same(ItemContainer.Weapons[1], player.weapon);
            Input.mouseStatePrevious = Input.mouseStateCurrent;
            Input.mouseStateCurrent = new MouseState(0, 0, 240, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
            player.Update(Frame(), Vector2.Zero);
            Assert.Same(ItemContainer.Weapons[0], player.weapon);
            Statistics.Points = 0;
            Options.CurrentLevel = 1;
        }

        [Fact]
        public void PHoldsTheWorldStillAndTZoomsTheCamera()
        {
            // P is held for two updates before the state reads Pause. While paused, holding A
            // leaves the player where it was.
            Input.keyboardState = new KeyboardState(Keys.P);
            screen.Update(Frame(), game.GraphicsDevice);
            screen.Update(Frame(), game.GraphicsDevice);
            Assert.Equal(GameState.Pause, ScreenState.ScrState);
            Vector2 position = player.Position;
            Input.keyboardState = new KeyboardState(Keys.A);
            screen.Update(Frame(), game.GraphicsDevice);
            Assert.Equal(position, player.Position);

            ScreenState.ScrState = GameState.Game;
            // C sets the zoom the test measures from. T raises the view scale M11, and C brings it
            // back to exactly that value.
            Input.keyboardState = new KeyboardState(Keys.C);
            screen.Update(Frame(), game.GraphicsDevice);
            float scale = Camera.viewMatrix.M11;
            Input.keyboardState = new KeyboardState(Keys.T);
            screen.Update(Frame(), game.GraphicsDevice);
            Assert.True(Camera.viewMatrix.M11 > scale);
            Input.keyboardState = new KeyboardState(Keys.C);
            screen.Update(Frame(), game.GraphicsDevice);
            Assert.Equal(scale, Camera.viewMatrix.M11);
        }

        [Fact]
        public void DeathKeepsTheBestThreeScoresInTheFileAndEndsTheGame()
        {
            // The test writes real scores, so the file and list are saved first and restored in
            // finally.
            string saved = File.ReadAllText("highscore");
            List<Score> before = new List<Score>(HighScoreContainer.HighScores);
            try
            {
                Statistics.Points = 100000;
                player.Health = 0;
                // At zero health and with a zombie on the player, one world update ends the game
                // in the Quit state.
                ZombieAt(player.Position, 300);

                WorldManager.Update(Frame(), player);

                Assert.Equal(GameState.Quit, ScreenState.ScrState);
                ZombieAt(player.Position, 300);
                WorldManager.Update(Frame(), player);
                HighScoreContainer.Load();
                // After reloading, three records remain in ascending order. The new 100000 is
                // last, the old second and third records each move down one place, and the old
                // lowest is gone.
                Assert.Equal(3, HighScoreContainer.HighScores.Count);
                Assert.Equal("100000", HighScoreContainer.HighScores[2].FinalScore);
                Assert.Equal(before[2].FinalScore, HighScoreContainer.HighScores[1].FinalScore);
                Assert.Equal(before[1].FinalScore, HighScoreContainer.HighScores[0].FinalScore);
            }
            finally
            {
                File.WriteAllText("highscore", saved);
                HighScoreContainer.Load();
                Statistics.Points = 0;
            }
        }
    }
}
