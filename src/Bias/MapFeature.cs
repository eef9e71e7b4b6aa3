/*
 * Plain data holder for three integers and a colour: the constructor copies each argument into the
 * matching field, and no logic here reads them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Bias
{
    public class MapFeature
    {
        public int start;
        public int range;
        public int count;
        public Color colour;

        public MapFeature(int start, int range, int count, Color colour)
        {
            this.start = start;
            this.range = range;
            this.count = count;
            this.colour = colour;
        }
    }
}
