/*
 * Draws the first map texture from ContentContainer, untinted, with its top-left corner at a
 * movable position.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Survival.Game.Maps
{
    class Background
    {
        Texture2D texture;
        public Vector2 position;

        public Background(ContentManager contentManager)
        {
            position = new Vector2(0, 0);
            // Reads the preloaded texture from ContentContainer, so that container must be filled
            // before construction.
            texture = ContentContainer.MapTextures[0];
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(texture, position, Color.White);
        }        
    }
}
