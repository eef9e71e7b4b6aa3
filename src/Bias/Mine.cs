/*
 * Holds a mine with a finite resource store that WarriorSoldier drains; the mine itself has no
 * per-frame logic. draw shows one of two textures, picked 50/50 at construction, and a bar beside
 * it comparing resourcesRemaining with resourcesInit.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Bias
{
    class Mine: Object2D
    {
        public enum MineType
        {
            type1, type2
        };
        public float resourcesRemaining;
        public float resourcesInit;
        public MineType type;

        public Mine(Vector2 position, float availableResources)
        {
            resourcesRemaining = availableResources;
            // resourcesInit keeps the starting amount as the bar's full scale while
            // resourcesRemaining falls.
            resourcesInit = resourcesRemaining;
            this.position = position;
            double randNum = Bias.random.NextDouble();
            if (randNum < 0.5)
                type = MineType.type1;
            else
                type = MineType.type2;
        }

        public override void draw()
        {
            Texture2D texture = null;
            if (type == MineType.type1)
            {
                texture = Bias.mineTexture1;
            }
            else
            {
                texture = Bias.mineTexture2;
            }
            Vector2 posOnScreen = Bias.camera.offset(position);
            Bias.spriteBatch.Draw(texture, posOnScreen, null, Color.White, 0.0f, Vector2.Zero, Bias.camera.zoom, SpriteEffects.None, 0);
            // The bar is placed 5 units right and 5 up from the mine in world space before the
            // camera offset, and its 50 by 7.5 size is scaled by zoom.
            posOnScreen = position;
            posOnScreen.Y -= 5;
            posOnScreen.X += 5;
            posOnScreen = Bias.camera.offset(posOnScreen);
            // A full black bar is drawn first as the background, then the purple remaining amount
            // over it.
            DrawUtil.drawAmountBar(posOnScreen, resourcesInit, resourcesInit, 50 * Bias.camera.zoom, 7.5f * Bias.camera.zoom, Color.Black);
            DrawUtil.drawAmountBar(posOnScreen, resourcesRemaining, resourcesInit, 50 * Bias.camera.zoom, 7.5f * Bias.camera.zoom, Color.Purple);
        }

        public override void DoLogic(float deltaTime)
        {
            
        }
    }
}
