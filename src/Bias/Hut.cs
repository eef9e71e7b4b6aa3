/*
 * Holds a hut that has no per-frame logic and draws the hut texture at its camera-offset position,
 * scaled by the camera zoom.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Bias
{
    class Hut: Object2D
    {
        public Hut(Vector2 position)
        {
            this.position = position;
        }

        public override void DoLogic(float deltaTime)
        {
            
        }

        public override void draw()
        {
            Vector2 posOnScreen = Bias.camera.offset(position);
            Bias.spriteBatch.Draw(Bias.hutTexture, posOnScreen, null, Color.White, 0.0f, Vector2.Zero, Bias.camera.zoom, SpriteEffects.None, 0);
        }
    }
}
