/*
 * Base class for UI controls: it stores a position, a size, a type string and mouse state flags,
 * and its virtual draw and mouse handlers do nothing except handleMouseOver, which sets mouseOver.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Bias
{
    public class Control
    {
        public Vector2 position;
        public bool mouseOver;
        public bool mouseDown;
        public bool prevMouseDown;
        public bool visible;
        public bool enabled;

        public string type;
        public float width;
        public float height;

        /// <summary>
        /// The width, height, visible and enabled fields keep their defaults of zero and false.
        /// </summary>
        public Control(Vector2 position, string type)
        {
            this.position = position;
            this.type = type;
        }

        public virtual void draw()
        {
        }

        public virtual void handleMouseOver(Vector2 mousePos)
        {
            mouseOver = true;
        }

        public virtual void handleMouse(Vector2 mousePos)
        {
        }
    }
}
