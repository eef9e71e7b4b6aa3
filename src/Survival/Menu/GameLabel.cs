/*
 * Draws a line of menu text centred on its position, in light gray, with the third loaded font.
 * While enabled, Update re-centres the current text, so a changed Text is centred on the next
 * Update; before the first Update, Origin is zero and text draws from its top-left corner.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Survival.Menu
{
    internal class GameLabel
    {
        public Vector2  Position;
        Vector2         Origin;

        public string   Text;
        public bool     Enabled;

        SpriteFont      spriteFont;
        
        public GameLabel(Vector2 position, string text)
        {
            Position    = position;
            Text        = text;
            Enabled     = true;

            spriteFont  = ContentContainer.Fonts[2];
        }

        public void Update(bool Active)
        {
            Enabled = Active;

            if (Enabled)
            {
                UpdateOrigin();
            }
        }

        void UpdateOrigin()
        {
            Origin = spriteFont.MeasureString(Text) * 0.5f;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (Enabled)
            {
                spriteBatch.DrawString(spriteFont, Text, Position, Color.LightGray, 0, Origin, 1, SpriteEffects.None, 0);
            }
        }
    }
}
