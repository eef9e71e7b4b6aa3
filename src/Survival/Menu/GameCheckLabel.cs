using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Survival.Helpers;
using Microsoft.Xna.Framework.Input;

namespace Survival.Menu
{
    /* Similar to GameLabel, but has checked state */
    internal class GameCheckLabel
    {
        Vector2         Position;
        Vector2         Origin;

        public string   Text;

        SpriteFont      spriteFont;
        Color           color;

        bool            Enabled;

        public bool     Checked;

        // Needed as when the mouse is held down
        // it would constantly change its state, which we don't want
        int LastCheckElapsed;


        /// <summary>
        /// The label starts disabled and unchecked until the first Update that is passed Active =
        /// true.
        /// </summary>
        public GameCheckLabel(Vector2 position, string text)
        {
            Position    = position;
            Text        = text;

            // Index 2 is the menuText font.
            spriteFont  = ContentContainer.Fonts[2];

            color       = Color.Red;

            Enabled     = false;
            Checked     = false;
        }

        /// <summary>
        /// Only while it is active does the label recolour, re-centre and take clicks.
        /// </summary>
        public void Update(bool Active, Cursor cursor, GameTime gameTime)
        {
            Enabled = Active;

            if (Enabled)
            {
                UpdateColor();
                UpdateOrigin();
                UpdateState(cursor, gameTime);
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (Enabled)
            {
                spriteBatch.DrawString(spriteFont, Text, Position, color, 0, Origin, 1, SpriteEffects.None, 0);
            }
        }

        void UpdateColor()
        {
            if (Checked)
                color = Color.LightGray;
            else
                color = Color.DarkGray;
        }

        void UpdateOrigin()
        {
            // Half the measured text size, so Position is the centre of the text.
            Origin = spriteFont.MeasureString(Text) * 0.5f;
        }

        void UpdateState(Cursor cursor, GameTime gameTime)
        {
            // The time since the button was last held over the label adds up, and a press flips
            // the state only once that time has passed 160 ms, so a hold flips it once.
            LastCheckElapsed += gameTime.ElapsedGameTime.Milliseconds;
            // The hit test is a square whose half-size is half the text width, so clicks above or
            // below the text can still count while it lies within that width.
            if (CollisionDedector.isColliding(Position, cursor.Position, (int)Origin.X) && Input.mouseStateCurrent.LeftButton == ButtonState.Pressed)
            {
                if (LastCheckElapsed > 160)
                {
                    Checked =  !Checked;
                }
                LastCheckElapsed = 0;
            }
        }
    }
}
