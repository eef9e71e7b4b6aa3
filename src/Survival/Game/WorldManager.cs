/*
 * Moves the world one frame on: it advances bullets and checks their hits, updates living and dead
 * zombies, and spawns new ones, in that order. It also draws the three groups. Items to remove are
 * collected into index lists during each loop and removed afterwards from the highest index down,
 * so lower indices stay valid while the list shrinks. When the player's health reaches zero, it
 * records a high score and sets the quit state.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Survival.Game.Items;
using Survival.Game.NPCs;
using Survival.Game.Particle;
using Survival.Helpers;

namespace Survival.Game
{
    static class WorldManager
    {
        public static List<int> BulletsDeadIndexes;
        public static List<int> ZombiesDeadIndexes;
        public static List<int> ZombiesDecayedIndexes;

        // Init
        public static void Init()
        {
            BulletsDeadIndexes = new List<int>();
            ZombiesDeadIndexes = new List<int>();
            ZombiesDecayedIndexes = new List<int>();
        }

        // Public
        public static void Update(GameTime gameTime, Player player)
        {
            UpdateFiredBullets(gameTime);
            UpdateLivingZombies(gameTime, player);
            UpdateDeadZombies(gameTime, player);
            UpdateZombieCreation();
        }

        // Private
        #region UpdateFiredBullets()
        static void UpdateFiredBullets(GameTime gameTime)
        {
            // Handle Fired bullets
            BulletsDeadIndexes.Clear();
            // A bullet marked dead on this frame still checks for hits before removal.
            for (int i = 0; i < ItemContainer.BulletsTravelling.Count; i++)
            {
                ItemContainer.BulletsTravelling[i].Travel(gameTime);

                // Check Dead Bullets
                if (ItemContainer.BulletsTravelling[i].DistanceTraveled > ItemContainer.BulletsTravelling[i].Range ||
                    ItemContainer.BulletsTravelling[i].Energy < Options.BulletEnergyMin)
                {
                    BulletsDeadIndexes.Add(i);
                }

                // Check Collision
                foreach (Zombie zombie in NPCContainer.ZombiesLiving)
                {
                    // Uses a 24-pixel hit distance and checks every living zombie, so one bullet
                    // can damage several zombies in the same frame.
                    if (CollisionDedector.isColliding(ItemContainer.BulletsTravelling[i].Position, zombie.Position, 24))
                    {
                        // Each hit keeps 80% of the bullet's energy, truncated: 100 becomes 80,
                        // then 64. A bullet that stays inside a zombie hits it again on each frame
                        // until its energy falls below BulletEnergyMin.
                        ItemContainer.BulletsTravelling[i].Energy = (int)(ItemContainer.BulletsTravelling[i].Energy * 0.8f);
                        
                        zombie.CurrentHealth -= ItemContainer.BulletsTravelling[i].Damage;
                        
                        ParticleContainer.Blood.TriggerForBlood(zombie.Position, ItemContainer.BulletsTravelling[i].Angle, 64, Camera.viewMatrix);
                    }
                }
            }


            // Remove Dead Bullets
            if (BulletsDeadIndexes.Count > 0)
            {
                // Indices were added in ascending order, so walking the list backwards removes
                // higher positions first and keeps the remaining indices valid.
                for (int i = BulletsDeadIndexes.Count - 1; i >= 0; i--)
                {
                    ItemContainer.BulletsTravelling.RemoveAt(BulletsDeadIndexes[i]);
                }   
            }
        }
        #endregion

        static void UpdateLivingZombies(GameTime gameTime, Player player)
        {
            // Handle Living Zombies
            for (int z = 0; z < NPCContainer.ZombiesLiving.Count; z++)
            {
                NPCContainer.ZombiesLiving[z].Update(player.Position, gameTime);

                // Check for Dead Zombies
                if (NPCContainer.ZombiesLiving[z].HealthState == ZombieHealthState.Dead)
                {
                    ZombiesDeadIndexes.Add(z);
                }

                // Checking if Zombie attacked and checking if Player Hit with Zombie
                if (NPCContainer.ZombiesLiving[z].AttackState == ZombieAttackState.ReadyToAttack)
                {
                    // Contact needs 48 pixels, twice the bullet radius. After a hit, the zombie
                    // waits out its attack delay before it can hit again.
                    if (CollisionDedector.isColliding(player.Position, NPCContainer.ZombiesLiving[z].Position, 48))
                    {
                        player.Health -= NPCContainer.ZombiesLiving[z].Attack;
                        NPCContainer.ZombiesLiving[z].AttackState = ZombieAttackState.WaitingAttackDelay;

                        // A run that has already ended is not recorded again.
                        if (player.Health <= 0 && ScreenState.ScrState != GameState.Quit)
                        {
                            // Records the run's difficulty, whole minutes played, level, kills and
                            // points as a new score.
                            Score score = new Score(Options.PlayerName, Options.Diffuculty, (int)gameTime.TotalGameTime.TotalMinutes, Options.CurrentLevel, Statistics.ZombiesKilled, Statistics.Points);
                            HighScoreContainer.HighScores.Add(score);
                            // Sorts in ascending order of points and then drops index 0, the
                            // lowest, so the table keeps the same number of entries that Load read
                            // in.
                            HighScoreContainer.HighScores.Sort(delegate(Score a, Score b)
                            {
                                return Convert.ToInt32(a.FinalScore).CompareTo(Convert.ToInt32(b.FinalScore));
                            });
                            HighScoreContainer.HighScores.RemoveAt(0);
                            HighScoreContainer.Save();

                            // Setting Quit here, together with the check above, keeps later hits
                            // in the same frame from adding the score a second time.
                            ScreenState.ScrState = GameState.Quit;
                        }
                    }
                }
            }


            // Remove Zombies
            if (ZombiesDeadIndexes.Count > 0)
            {
                for (int i = ZombiesDeadIndexes.Count - 1; i >= 0; i--)
                {
                    // Moves the zombie to the dead list before removing it, so it keeps updating
                    // and drawing while it decays.
                    NPCContainer.ZombiesDead.Add(NPCContainer.ZombiesLiving[ZombiesDeadIndexes[i]]); // send to dead zombies ...

                    Statistics.ZombiesKilled++;
                    // Points scale with attack, attack rate, health and speed. For example, Attack
                    // 2, AttackDelay 1000, Health 50 and Speed 1.5 give 2 × 0.1 × 50 × 1.5 = 15.
                    Statistics.Points += (int)(NPCContainer.ZombiesLiving[ZombiesDeadIndexes[i]].Attack * (100f / NPCContainer.ZombiesLiving[ZombiesDeadIndexes[i]].AttackDelay) * NPCContainer.ZombiesLiving[ZombiesDeadIndexes[i]].Health * NPCContainer.ZombiesLiving[ZombiesDeadIndexes[i]].Speed);

                    NPCContainer.ZombiesLiving.RemoveAt(ZombiesDeadIndexes[i]); // ...and remove from list
                }
            }
            ZombiesDeadIndexes.Clear();
        }
        static void UpdateDeadZombies(GameTime gameTime, Player player)
        {
            // Handle Dead Zombies
            for (int z = 0; z < NPCContainer.ZombiesDead.Count; z++)
            {
                // Dead zombies keep getting updates until their state turns to Decayed; only then
                // are they dropped.
                NPCContainer.ZombiesDead[z].Update(player.Position, gameTime);

                // Check for Decayed Zombies
                if (NPCContainer.ZombiesDead[z].HealthState == ZombieHealthState.Decayed)
                {
                    ZombiesDecayedIndexes.Add(z);
                }
            }

            // Remove Decayed Zombies
            if (ZombiesDecayedIndexes.Count > 0)
            {
                for (int i = ZombiesDecayedIndexes.Count - 1; i >= 0; i--)
                {
                    NPCContainer.ZombiesDead.RemoveAt(ZombiesDecayedIndexes[i]);
                }
            }
            ZombiesDecayedIndexes.Clear();
        }
        static void UpdateZombieCreation()
        {
            // Creating new Zombies
            if (NPCContainer.ZombiesLiving.Count < Options.ZombiePerLevelMultiplier * Options.CurrentLevel)
            {
                Zombie zombie = new Zombie(NPCContainer.zombieRef);

                float tmpAttack = Options.ZombieAttack + Options.Diffuculty;
                // Divides by difficulty and then doubles, so difficulty 2 keeps the base delay and
                // difficulty 4 roughly halves it.
                int tmpAttackDelay = (int)(Options.ZombieAttackDelay / Options.Diffuculty * 2f);
                float tmpHealth = Options.ZombieHealth + Options.Diffuculty * Options.CurrentLevel;
                float tmpSpeed = Options.ZombieSpeed + Options.Diffuculty * 0.5f + Options.CurrentLevel * 0.1f;

                Vector2 tmpPos = new Vector2();
                // Places the spawn point at least 32 pixels in from the top and left edges.
                tmpPos.X = 32 + Rand.GetInteger(Options.MapWidth - 32);
                tmpPos.Y = 32 + Rand.GetInteger(Options.MapHeight - 32);

                zombie.SetProperties(tmpAttack, tmpAttackDelay, tmpHealth, tmpSpeed, tmpPos);

                NPCContainer.ZombiesLiving.Add(zombie);

                Statistics.ZombiesCreated++;
            }
        }

        #region Draw Functions
        // Public
        public static void Draw(SpriteBatch spriteBatch)
        {
            // Draw Dead Zombies first ...
            DrawDeadZombies(spriteBatch);

            // ... then bullets ...
            DrawFiredBullets(spriteBatch);

            // Living Zombies later !
            DrawLivingZombies(spriteBatch);
        }
        

        // Private
        static void DrawFiredBullets(SpriteBatch spriteBatch)
        {
            // Draw calls come after dead zombies and before living ones, so when the batch draws
            // in call order, bullets cover corpses and living zombies cover both.
            foreach (Bullet bullet in ItemContainer.BulletsTravelling)
            {
                bullet.Draw(spriteBatch);
            }
        }
        static void DrawDeadZombies(SpriteBatch spriteBatch)
        {
            foreach (Zombie zombie in NPCContainer.ZombiesDead)
            {
                zombie.Draw(spriteBatch);
            }
        }
        static void DrawLivingZombies(SpriteBatch spriteBatch)
        {
            foreach (Zombie zombie in NPCContainer.ZombiesLiving)
            {
                zombie.Draw(spriteBatch);
            }
        }
        #endregion
    }
}
