/*
 * Implements a clickable text label that tracks hover and press against a cursor, tints itself by
 * state, plays a sound once on entering hover or press, and raises Click. Update does nothing
 * while inactive. When active it runs color, sound, origin and hit test in that order, so color
 * and sound react to the state found on the previous update.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Survival.Helpers;

namespace Survival.Menu
{
    class GameButton
    {
        Vector2 Position;
        Vector2 Origin;
        string Text;

        GameButtonState State;

        SoundEffect MouseOnSound, MouseClickSound;
        /// <summary>
        /// These flags stop each sound from repeating on every frame while its state holds.
        /// </summary>
        bool MouseOnSoundPlayed, MouseClickSoundPlayed;

        SpriteFont spriteFont;
        Color color;

        bool Enabled;
        public event EventHandler Click;

        public GameButton(Vector2 position, string text, SpriteFont spriteFont)
        {
            this.Position = position;
            this.Text = text;

            this.State = GameButtonState.MouseOut;

            this.MouseOnSound = ContentContainer.MenuSounds[0];
            this.MouseClickSound = ContentContainer.MenuSounds[1];

            this.MouseOnSoundPlayed = false;
            this.MouseClickSoundPlayed = false;

            this.spriteFont = spriteFont;
            this.color = Color.Red;

            // The button starts disabled, so nothing is drawn until the first Update that passes
            // true.
            this.Enabled = false;
        }

        public void Update(bool Active, Cursor cursor)
        {
            this.Enabled = Active;

            if (this.Enabled == true)
            {
                UpdateColor();
                UpdateSound();
                UpdateOrigin();
                UpdateState(cursor);
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (this.Enabled == true)
                spriteBatch.DrawString(spriteFont, Text, Position, color, 0, Origin, 1, SpriteEffects.None, 0);
        }

        void UpdateColor()
        {
            if (this.State == GameButtonState.MouseOut)
                this.color = Color.IndianRed;
            else if (this.State == GameButtonState.MouseOn)
                this.color = Color.DarkGray;
            if (this.State == GameButtonState.MouseClicked)
                this.color = Color.White;

        }

        void UpdateSound()
        {
            if (this.State == GameButtonState.MouseOut)
            {
                this.MouseOnSoundPlayed = false;
                this.MouseClickSoundPlayed = false;
            }
            else if (this.State == GameButtonState.MouseOn)
            {
                if (this.MouseOnSoundPlayed == false)
                {
                    this.MouseOnSound.Play(Options.EffectVolume, 0, 0);
                    this.MouseOnSoundPlayed = true;

                    // Clearing the click flag lets a later press sound again. Hovering, pressing,
                    // then releasing over the button plays hover, click, then hover again.
                    this.MouseClickSoundPlayed = false;
                }
            }
            else if (this.State == GameButtonState.MouseClicked)
            {
                if (this.MouseClickSoundPlayed == false)
                {
                    this.MouseClickSound.Play(Options.EffectVolume, 0, 0);
                    this.MouseClickSoundPlayed = true;

                    this.MouseOnSoundPlayed = false;
                }
            }
        }

        void UpdateOrigin()
        {
            // Half the measured text size centers the string on Position and is reused as the hit
            // size in UpdateState.
            Origin = spriteFont.MeasureString(Text) * .5f;
        }

        void UpdateState(Cursor cursor)
        {
            // The hit size is half the text width; text 120 pixels wide gives 60.
            if (CollisionDedector.isColliding(this.Position, cursor.Position, (int)this.Origin.X))
            {
                State = GameButtonState.MouseOn;
                if (Input.mouseStateCurrent.LeftButton == ButtonState.Pressed)
                {
                    State = GameButtonState.MouseClicked;
                    // Click is raised on every update while the left button is held over the
                    // button, not only on the frame of the press.
                    Click(this, new EventArgs());
                }
                else if (Input.mouseStateCurrent.LeftButton == ButtonState.Released)
                {
                    State = GameButtonState.MouseOn;
                }
            }
            else
                State = GameButtonState.MouseOut;
        }
    }
}
