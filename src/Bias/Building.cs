/*
 * Holds a factory placed on the map; it does nothing per frame and only draws one of two factory
 * textures chosen at random when built.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Bias
{
    class Building: Object2D
    {
        public int buildingIndex;
        public Building(Vector2 position)
        {
            this.position = position;
            speed = new Vector2(0.0f, 0.0f);
            // Next(2) gives 0 or 1, matching the two textures in draw.
            buildingIndex = Bias.random.Next(2);
        }

        public override void draw()
        {
            Texture2D texture = null;
            if (buildingIndex == 0)
            {
                texture = Bias.factoryTexture1;
            }
            else if (buildingIndex == 1)
            {
                texture = Bias.factoryTexture2;
            }
            Vector2 posOnScreen = Bias.camera.offset(position);
            // The sprite is shifted up and left by half of 65 by 49 world units, so position sits
            // at the middle of that area.
            Vector2 posOnScreen2 = Bias.camera.offset(position - new Vector2(65, 49) / 2);
            Bias.spriteBatch.Draw(texture, posOnScreen2, null, Color.White, 0.0f, Vector2.Zero, Bias.camera.zoom, SpriteEffects.None, 0);
        }

        public override void DoLogic(float deltaTime)
        {
            
        }
    }
}
