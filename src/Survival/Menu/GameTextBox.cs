/*
 * Provides an editable text field that accepts typing while the cursor hovers over it. It draws
 * its text centered over a background slice sized to the text, and does nothing while inactive.
 * Update sizes the background from the previous update's text, handles keys, remeasures, then
 * hit-tests. Input therefore uses the hover state found on the previous update, and typing is
 * ignored while the mouse button is held.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Survival.Helpers;

namespace Survival.Menu
{
    class GameTextBox
    {
        public Vector2 Position;
        Vector2 Origin;

        public string Text;

        GameTextBoxState State;

        public bool Enabled;

        Texture2D BgTexture;
        Rectangle BgRect;

        SpriteFont spriteFont;

        /// <summary>
        /// Milliseconds since the last accepted key; the count grows on every active update.
        /// </summary>
        int LastKeyPressedElapsed;

        public GameTextBox(Vector2 position, string text)
        {
            this.Position = position;
            this.Text = text;

            this.State = GameTextBoxState.MouseOut;
            
            this.Enabled = true;

            this.BgTexture = ContentContainer.MenuTextures[1];

            this.spriteFont = ContentContainer.Fonts[2];

            this.LastKeyPressedElapsed = 0;
        }

        public void Update(bool Active, GameTime gameTime, Cursor cursor)
        {
            this.Enabled = Active;

            if (this.Enabled == true)
            {
                UpdateBackgroundSize();
                HandleInput(gameTime);
                UpdateOrigin();
                UpdateState(cursor);
            }
        }

        void UpdateBackgroundSize()
        {
            BgRect = new Rectangle(0, 0, (int)Origin.X*2, (int)Origin.Y*2);

            // A minimum box of 20 by 20 keeps empty or very short text hoverable.
            if (BgRect.Width < 20)
            {
                BgRect.Width = 20;
                BgRect.Height = 20;
            }
        }

        void HandleInput(GameTime gameTime)
        {
            Keys[] pressedKeys = Input.keyboardState.GetPressedKeys();
            LastKeyPressedElapsed += gameTime.ElapsedGameTime.Milliseconds;
            if (State == GameTextBoxState.MouseOn)
            {
                // A key is accepted only when exactly one is down and more than 160 ms have
                // passed. Holding a key therefore repeats about six times a second, and chords are
                // ignored.
                if (LastKeyPressedElapsed > 160 && pressedKeys.Length == 1)
                {
                    // The key name supplies the character: D7 yields '7' from index 1, NumPad7
                    // yields '7' from index 6, and letters append their upper-case name.
                    if (pressedKeys[0] == Keys.Back)
                    {
                        if (Text.Length > 0)
                            Text = Text.Remove(Text.Length - 1);
                    }
                    else
                        if (pressedKeys[0] >= Keys.D0 && pressedKeys[0] <= Keys.D9)
                            Text += pressedKeys[0].ToString()[1];
                        else if (pressedKeys[0] >= Keys.NumPad0 && pressedKeys[0] <= Keys.NumPad9)
                            Text += pressedKeys[0].ToString()[6];
                        // Only letters have one-character names; other keys add nothing.
                        else if (pressedKeys[0].ToString().Length == 1)
                            Text += pressedKeys[0];
                    // The timer resets after any single accepted key, even one that adds nothing,
                    // such as a shift key.
                    LastKeyPressedElapsed = 0;
                }
            }
        }

        void UpdateOrigin()
        {
            Origin = spriteFont.MeasureString(Text) * .5f;
        }

        void UpdateState(Cursor cursor)
        {
            // The whole background width is used as the hit size, unlike buttons, which use half
            // their text width.
            if (CollisionDedector.isColliding(this.Position, cursor.Position, BgRect.Width))
            {
                State = GameTextBoxState.MouseOn;
                if (Input.mouseStateCurrent.LeftButton == ButtonState.Pressed)
                    State = GameTextBoxState.MouseClicked;
                else if(Input.mouseStateCurrent.LeftButton == ButtonState.Released)
                    State = GameTextBoxState.MouseOn;
                
            }
            else
                State = GameTextBoxState.MouseOut;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (this.Enabled == true)
            {
                // The background sits at depth 0.9 and the text at 0, so under back-to-front
                // sorting the text is drawn in front.
                spriteBatch.Draw(BgTexture, Position, BgRect, Color.White, 0f, Origin, 1, SpriteEffects.None, 0.9f);
                spriteBatch.DrawString(spriteFont, Text, Position, Color.Black, 0, Origin, 1, SpriteEffects.None, 0);
            }
        }
    }
}
