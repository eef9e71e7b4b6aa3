/*
 * A plain data record for one particle: position, start point, direction, radial and tangential
 * acceleration, colour, size and angle with delta counterparts, and remaining life; it has no
 * behaviour.
 */
using Microsoft.Xna.Framework;

namespace Survival.cocos
{
    public class Particle
    {
        /// <summary>
        /// PointF is a class, so assigning one particle's pos to another shares the same point
        /// object.
        /// </summary>
        public PointF pos;
        public PointF startPos;
        public PointF dir;
        public float radialAccel;
        public float tangentialAccel;
        public Color color;
        public Color deltaColor;
        public float size;
        public float deltaSize;
        public float angle;
        public float deltaAngle;
        public float life;
    }
}
