/*
 * Describes a wood or food item on the map. init gives it a random id, marks it static and
 * untaken, and sets its base colour by type. draw picks a texture and scale by type and tints wood
 * by how watered it is.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Bias
{
    public enum ResourceType{Wood, Food, None};

    public class Resource: Object2D
    {
        //store the details of the resource here
        public static int width = 15;
        public static float healthBoost = 1.0f;
        public static Vector2 sizeOnScreen = new Vector2(10.0f,10.0f);

        /// <summary>
        /// Set true by Animal or Truck just before the resource is removed from its MapManager
        /// collection, so no seeker picks it again.
        /// </summary>
        public bool taken;
        public bool selected;
        public Vector2 offsetPosition;

        public ResourceType type;
        public Color colour;
        public int patchIndex;
        public int woodIndex;

        public float watered;

        public Resource(ResourceType type, int patchIndex)
            : base()
        {
            init(type, patchIndex);
        }

        public Resource(ResourceType type, float x, float y, int patchIndex)
            : base(new Vector2(x, y), Vector2.Zero, 0.0f)
        {
            init(type, patchIndex);
        }

        public void init(ResourceType type, int patchIndex)
        {
            // Next(10^6) gives an id from 0 to 999999.
            id = Bias.random.Next((int)(Math.Pow(10, 6)));
            staticObject = true;
            taken = false;
            offsetPosition = Vector2.Zero;
            this.patchIndex = patchIndex;
            this.type = type;

            woodIndex = Bias.random.Next(4); //random number between 0-3 for which tree graphic to show

            // ResourceType.None keeps the default colour.
            if (this.type == ResourceType.Wood)
                colour = Color.FromNonPremultiplied(64, 64, 64, 255);
            else if (this.type == ResourceType.Food)
                colour = Color.Red;

        }

        public override void draw()
        {
            Texture2D texture = null;
            // This default scale is kept only when type is None; wood uses 0.3 and food 0.5.
            float scale = sizeOnScreen.Length();
            if (type == ResourceType.Wood)
            {
                if (woodIndex == 0)
                    texture = Bias.treeTexture1;
                else if (woodIndex == 1)
                    texture = Bias.treeTexture2;
                else if (woodIndex == 2)
                    texture = Bias.treeTexture3;
                else if (woodIndex == 3)
                    texture = Bias.treeTexture4;

                scale = 0.3f;
            }
            else if (type == ResourceType.Food)
            {
                texture = Bias.berryTexture;
                scale = 0.5f;
            }

            // Each frame starts from the type's base colour in colour, which stays unchanged.
            Color col = colour;

            if (type == ResourceType.Wood)
            {
                // Wood is tinted between its dark grey and white by watered: 0 gives grey 64, 0.5
                // about 160, and 1 white.
                col = Color.Lerp(colour, Color.White, watered);
            }
            else if (type == ResourceType.Food)
            {
                // Food is drawn untinted, in the berry texture's own colours.
                col = Color.White;
            }
            

            Vector2 posOnScreen = Bias.camera.offset(position);

            Bias.spriteBatch.Draw(texture, posOnScreen, null, col, 0.0f, Vector2.Zero, scale*Bias.camera.zoom, SpriteEffects.None, 0);
        }
    }
}
