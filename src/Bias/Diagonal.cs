/*
 * Defines four diagonal directions and a small record pairing an index with a colour and one of
 * those directions.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Bias
{
    public enum DiagonalDirection
    {
        BottomRight,
        BottomLeft,
        TopRight,
        TopLeft
    }

    public class Diagonal
    {
        public int index;
        public Color colour;
        public DiagonalDirection direction;

        public Diagonal(int index, Color colour, DiagonalDirection direction)
        {
            this.index = index;
            this.colour = colour;
            this.direction = direction;
        }
    }
}
