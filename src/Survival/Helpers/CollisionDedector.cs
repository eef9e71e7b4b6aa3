/*
 * Tests whether two points lie within a square of each other, checking X and Y separately, so it
 * matches a box, not a circle. Bounds are inclusive: (0,0) and (10,10) with radii 5 and 5 differ
 * by exactly 10 on each axis and count as colliding.
 */
using Microsoft.Xna.Framework;
using Survival.Game;

namespace Survival.Helpers
{
    internal static class CollisionDedector
    {
        public static bool isColliding(Vector2 position1, Vector2 position2, int radius1, int radius2)
        {
            if (
               ((position1.X - position2.X) > ((radius1 + radius2)))
            || ((position1.X - position2.X) < ((-radius1 - radius2))))
            {
                return false;
            }
            if (
               ((position1.Y - position2.Y) > ((radius1 + radius2)))
            || ((position1.Y - position2.Y) < ((-radius1 - radius2))))
            {
                return false;
            }
 
           return true;
        }

        /// <summary>
        /// Same test, with one half-width in place of the sum of two radii.
        /// </summary>
        public static bool isColliding(Vector2 position1, Vector2 position2, int radius)
        {
            if (
               ((position1.X - position2.X) > radius)
            || ((position1.X - position2.X) < (-radius)))
            {
                return false;
            }
            if (
               ((position1.Y - position2.Y) > radius)
            || ((position1.Y - position2.Y) < (-radius)))
            {
                return false;
            }
 
           return true;
        }
    }
}
