/*
 * Holds a view position and zoom factor and converts between world and screen coordinates. The
 * Vector2 offset subtracts the position and then scales by zoom, and screenToWorld undoes that.
 * The Rectangle offset only shifts by the position, ignoring zoom.
 */
using Microsoft.Xna.Framework;

namespace Bias
{
    public class Camera
    {
        public Vector2 position;
        public float zoom = 1.0f;
        public float speed = 10f;

        public Camera(Vector2 position)
        {
            this.position = position;
        }
        public Camera(float x, float y)
        {
            this.position = new Vector2(x, y);
        }

        public float X
        {
            get { return position.X; }
            set { position.X = value; }
        }
        public float Y
        {
            get { return position.Y; }
            set { position.Y = value; }
        }
        public Vector2 offset(Vector2 point)
        {
            Vector2 result = new Vector2(point.X - this.X, point.Y - this.Y);
            result *= zoom;
            return result;
        }
        /// <summary>
        /// Inverse of the Vector2 offset: with position (100, 50) and zoom 2, the screen point (40,
        /// 20) maps to the world point (120, 60).
        /// </summary>
        public Vector2 screenToWorld(Vector2 point)
        {
            return new Vector2(point.X/this.zoom + this.X, point.Y/this.zoom + this.Y);
        }

        public Rectangle offset(Rectangle rect)
        {
            return new Rectangle((int)(rect.X - this.X), (int)(rect.Y - this.Y), rect.Width, rect.Height);
        }
    }
}
