using System;
using Microsoft.Xna.Framework;

namespace Bias
{
    /// <summary>
    /// Angle helpers. Angles are in degrees, 0 along +X and 90 along +Y (screen down), as the
    /// Math.Atan2(dy, dx) angles handed to SpriteBatch.
    /// </summary>
    public static class MathUtil
    {
        public static float toRad(float degrees)
        {
            return degrees * (float)Math.PI / 180f;
        }

        public static float toDeg(float radians)
        {
            return radians * 180f / (float)Math.PI;
        }

        public static float getDirectionFromVector(Vector2 vector)
        {
            return toDeg((float)Math.Atan2(vector.Y, vector.X));
        }

        public static Vector2 getVector2Offset(float length, float degrees)
        {
            float radians = toRad(degrees);
            return new Vector2(length * (float)Math.Cos(radians), length * (float)Math.Sin(radians));
        }

        /// <summary>
        /// The offset turned by the given angle about the origin.
        /// </summary>
        public static Vector2 getRotatedOffset(Vector2 offset, float degrees)
        {
            return Vector2.Transform(offset, Matrix.CreateRotationZ(toRad(degrees)));
        }

        /// <summary>
        /// The direction from one point to the other.
        /// </summary>
        public static float getDegreesBetween(Vector2 from, Vector2 to)
        {
            return getDirectionFromVector(to - from);
        }

        /// <summary>
        /// The angle wrapped into [0, 360).
        /// </summary>
        public static float clampAngle(float degrees)
        {
            degrees %= 360f;
            return degrees < 0 ? degrees + 360f : degrees;
        }
    }
}
