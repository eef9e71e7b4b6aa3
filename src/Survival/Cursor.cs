/*
 * Tracks the mouse as a sprite centered on it, in one of two spaces. The game cursor maps the
 * screen mouse into world coordinates through the inverse of the camera view matrix. The menu
 * cursor keeps raw screen coordinates.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Survival
{
    class Cursor
    {
        public Vector2 Position;
        Vector2 Origin;

        Texture2D Texture;
        
        public Cursor(bool isGameCursor)
        {
            Position = new Vector2(0,0);

            if(isGameCursor)
                Texture = ContentContainer.CursorTextures[0];
            else
                Texture = ContentContainer.CursorTextures[1];
            
            // Integer halves center the sprite on Position; a texture 31 pixels wide gives an
            // origin X of 15.
            Origin = new Vector2(Texture.Width/2, Texture.Height/2);
        }

        public void Update(bool isGameCursor)
        {
            if(isGameCursor)
                UpdateMousePositionToViewMatrix();
            else
                Position = new Vector2(Input.mouseStateCurrent.X, Input.mouseStateCurrent.Y);
        }

        void UpdateMousePositionToViewMatrix()
        {
            // Undoing the camera transform means that drawing with that view matrix puts the
            // sprite back under the mouse.
            Position = Vector2.Transform(new Vector2(Input.mouseStateCurrent.X, Input.mouseStateCurrent.Y), Matrix.Invert(Survival.Game.Camera.viewMatrix));
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(Texture, Position, null, Color.White, 0, Origin, 1f, SpriteEffects.None, 0);
        }
    }
}
