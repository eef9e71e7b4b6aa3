/*
 * Runs the in-game screen. The constructor initializes the particle, NPC, item, world and camera
 * containers before loading their content, then creates the player, background and world-space
 * cursor. Each update handles the pause toggle, then, unless paused, advances the level, status
 * bar, cursor, camera, player, world and particles in that order. Drawing puts world objects in
 * one camera-transformed sprite batch, and renders particles and the status bar after that batch
 * ends.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Survival.Game.Items;
using Survival.Game.NPCs;
using Survival.Game.Maps;
using Survival.Game.Particle;

namespace Survival.Game
{
    class ScreenGame:Screen
    {
        Cursor cursor;
        Player player;
        Microsoft.Xna.Framework.Input.KeyboardState lastKeyboardState;

        Background background;

        public ScreenGame(ContentManager contentManager,GraphicsDeviceManager graphicsDeviceManager, EventHandler screenEvent) : base(screenEvent)
        {
            ParticleContainer.Init(graphicsDeviceManager);
            NPCContainer.Init();
            ItemContainer.Init();
            WorldManager.Init();
            Camera.Init();

            //Loading Content
            ParticleContainer.LoadContent(contentManager);
            ItemContainer.CreateWeapons();
            NPCContainer.LoadContent(contentManager);
            StatusBar.LoadContent(contentManager);

            player = new Player();
            player.LoadContent();

            background = new Background(contentManager);

            cursor = new Cursor(true);
        }

        public override void Update(GameTime gameTime, GraphicsDevice graphicsDevice)
        {
            // The toggle runs only on the frame that P goes down, however long it is held.
            if (Input.keyboardState.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.P) && !lastKeyboardState.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.P))
            {
                if (ScreenState.ScrState == GameState.Pause)
                    ScreenState.ScrState = GameState.Game;
                else
                    ScreenState.ScrState = GameState.Pause;
            }
            // Stored every frame, including while paused, so the next press of P is seen as a
            // fresh press.
            lastKeyboardState = Input.keyboardState;

            if (ScreenState.ScrState != GameState.Pause)
            {
                // Levels up once points exceed the level squared times the multiplier; at level 3
                // with a multiplier of 100, 901 points are needed. At most one level is gained per
                // update.
                if (Statistics.Points > Options.CurrentLevel * Options.CurrentLevel * Options.NextLevelPointNeedMultiplier)
                    Options.CurrentLevel++;

                StatusBar.Update(player);
                
                // The cursor is converted with the view matrix left by the previous Camera.Update,
                // before the camera follows the player this frame.
                cursor.Update(true);
                Camera.Update(graphicsDevice, player.Position);
                // The player receives the cursor position in world coordinates.
                player.Update(gameTime, cursor.Position);

                WorldManager.Update(gameTime, player);

                ParticleContainer.Blood.Update(gameTime);
                ParticleContainer.BulletTrail.Update(gameTime);

                base.Update(gameTime, graphicsDevice);
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // The camera view matrix transforms everything drawn in this batch, so positions here
            // are world coordinates.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, null, DepthStencilState.None, RasterizerState.CullNone, null, Camera.viewMatrix);
            
            background.Draw(spriteBatch);

            WorldManager.Draw(spriteBatch);
            player.Draw(spriteBatch);
                      
            cursor.Draw(spriteBatch);
            
            base.Draw(spriteBatch);

            spriteBatch.End();

            ParticleContainer.Blood.Render();
            ParticleContainer.BulletTrail.Render();

            StatusBar.Draw(spriteBatch);
        }
    }
}
