/*
 * Runs the XNA game loop and hands input, updates and drawing to the shared CCDirector's current
 * scene. LoadContent gives the director the graphics device, content manager and fixed frame
 * length, then starts it on the main menu scene, so it must run before any scene loads textures or
 * reads the tick length. Each Update first turns a Back, Escape or right-shoulder press into
 * BackKeyPress on every layer, then updates the scene, then compares this frame's touches with the
 * last frame's to send TouchBegan or TouchMoved. Draw walks each layer's direct children and draws
 * sprites and labels in one SpriteBatch pass.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Survival.cocos;
using Survival.classes;

namespace Survival
{
    public class GameMain : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        bool isLoaded = false;

        Vector2 adPosition = new Vector2(0, 728);

        /// <summary>
        /// Touches seen in the previous Update; it starts empty, so the first touch ever seen
        /// counts as a touch start.
        /// </summary>
        TouchCollection last_tc = new TouchCollection();
        /// <summary>
        /// Kept so that Escape fires once per press rather than on every frame it is held.
        /// </summary>
        KeyboardState last_keys;
        public GameMain()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            // 333333 ticks at 10,000,000 ticks per second is about 1/30 s, so Update runs near 30
            // times a second; actions divide this same value by 10,000,000 to advance about 0.0333
            // s per frame.
            this.TargetElapsedTime = TimeSpan.FromTicks(333333);
            graphics.PreferredBackBufferWidth = 480;
            graphics.PreferredBackBufferHeight = 800;
            graphics.IsFullScreen = true;
        }


        protected override void Initialize()
        {
            base.Initialize();
        }


        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // These assignments must come before MainMenu.Scene is read, because building that
            // scene loads textures through the director's Content and reads its WinSize.
            CCDirector.sharedDirector.GD = GraphicsDevice;
            CCDirector.sharedDirector.Content = Content;
            CCDirector.sharedDirector.TimeSpan = TargetElapsedTime.Ticks;
            CCDirector.sharedDirector.runWithScene(MainMenu.Scene);
          
            // MainMenu.BackKeyPress calls this delegate to quit the game.
            CCDirector.sharedDirector.gameExit = this.Exit;
        }
        private void setLoaded(object o, System.EventArgs e)
        {
            isLoaded = true;
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            GamePadState state = GamePad.GetState(PlayerIndex.One);
            GamePadButtons buttons = state.Buttons;
            // Without a controller, Escape going down is the Back button.
            KeyboardState keys = Keyboard.GetState();
            bool escape = keys.IsKeyDown(Keys.Escape) && !last_keys.IsKeyDown(Keys.Escape);
            last_keys = keys;
            // The gamepad Back test fires on every frame the button is held, unlike Escape;
            // returning early skips the scene update and touch handling and leaves last_tc
            // unchanged for this frame.
            if (buttons.Back == ButtonState.Pressed || escape)
            {
                CCScene crtScene = CCDirector.sharedDirector.GetScene();
                foreach (CCNode node in crtScene.Children)
                {
                    if (node is CCLayer)
                    {
                        CCLayer cl = node as CCLayer;
                        cl.BackKeyPress();
                    }
                }
                return;
            }
            // The right shoulder also sends BackKeyPress on every held frame, but without
            // returning, so the scene still updates this frame.
            if (GamePad.GetState(PlayerIndex.One).Buttons.RightShoulder == ButtonState.Pressed)
            {
                CCScene crtScene = CCDirector.sharedDirector.GetScene();
                foreach (CCNode node in crtScene.Children)
                {
                    if (node is CCLayer)
                    {
                        CCLayer cl = node as CCLayer;
                        cl.BackKeyPress();
                    }
                }
            }

            // The scene updates before touches are dispatched, so handlers see this frame's
            // positions.
            CCDirector.sharedDirector.GetScene().Update();
            TouchCollection tc = TouchPanel.GetState();
            // Without a touch panel, the left mouse button is the touch, at the mouse position.
            if (!TouchPanel.GetCapabilities().IsConnected)
            {
                // The mouse stands in as touch id 0, present only while the left button is held.
                MouseState mouse = Mouse.GetState();
                tc = mouse.LeftButton == ButtonState.Pressed
                    ? new TouchCollection(new[] { new TouchLocation(0, TouchLocationState.Pressed, new Vector2(mouse.X, mouse.Y)) })
                    : new TouchCollection();
            }
            // The whole collection is passed, so layers that read locations[0] see only the first
            // finger.
            if(tc.Count != 0 && last_tc.Count == 0) // touch start
            {
                CCScene crtScene = CCDirector.sharedDirector.GetScene();
                foreach (CCNode node in crtScene.Children)
                {
                    if (node is CCLayer)
                    {
                        CCLayer cl = node as CCLayer;
                        cl.TouchBegan(tc);
                    }
                }
            }else if (tc.Count != 0 && !tc.Equals(last_tc))
            {
                // A frame with touches that differ by Equals from last frame's is a move;
                // unchanged touches send nothing, and only begin and move are dispatched.
                CCScene crtScene = CCDirector.sharedDirector.GetScene();
                foreach (CCNode node in crtScene.Children)
                {
                    if (node is CCLayer)
                    {
                        CCLayer cl = node as CCLayer;
                        cl.TouchMoved(tc);
                    }
                }
            }
            // Saved after dispatch so the next frame can tell a new touch from a continuing one.
            last_tc = tc;
            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            // Begin() uses deferred sorting, so the ZOrder-based layer depth below does not change
            // order; sprites appear in child order, later ones on top.
            spriteBatch.Begin();
            CCScene crtScene = CCDirector.sharedDirector.GetScene();
            foreach (CCNode node in crtScene.Children)
            {
                if (node is CCLayer)
                {
                    CCLayer cl = node as CCLayer;
                    // Only direct children of layers are drawn; nodes nested deeper are not drawn
                    // here.
                    foreach (CCNode n in cl.Children)
                    {
                        if (n is CCSprite)
                        {
                            CCSprite sp = n as CCSprite;
                            // The origin is the texture centre, so a sprite's position is its
                            // centre and Scale grows it about that point; a null rect draws the
                            // whole texture.
                            if(sp.Texture !=null)
                                spriteBatch.Draw(sp.Texture, sp.GetPosition(),
                                    sp.rect,
                                    sp.Color,0,
                                 new Vector2(sp.Texture.Width / 2, sp.Texture.Height / 2),sp.Scale,SpriteEffects.None,sp.ZOrder/100.0f);
                        }
                        else if (n is CCLabelTTF)
                        {
                            CCLabelTTF label = n as CCLabelTTF;
                            // The label's GetPosition already returns its top-left corner, so no
                            // origin is passed.
                            spriteBatch.DrawString(label.font,label.text,label.GetPosition(),label.color);
                        }
                    }
                }
            }
            spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
