/*
 * Base for moving 2D objects that have a position, a per-step speed vector and a direction angle.
 * setMoveTo aims the object at a destination and derives its speed vector, and iterateMovement
 * then applies that speed unless staticObject is set.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Bias
{
    public class Object2D
    {
        public Vector2 position;
        public Vector2 speed;
        public float direction;

        public int id;

        public Vector2 moveToPos;
        public bool staticObject;

        public Object2D()
        {
            this.position = new Vector2();
            this.speed = new Vector2();
            this.direction = 0;
            this.id = 0;
            this.moveToPos = new Vector2();
            this.staticObject = false;
        }

        /// <summary>
        /// The id and staticObject fields keep their defaults of 0 and false, as in the
        /// parameterless constructor.
        /// </summary>
        public Object2D(Vector2 position, Vector2 speed, float direction)
        {            
            this.position = position;
            this.speed = speed;
            this.direction = direction;

            this.moveToPos = new Vector2();
        }

        public virtual void iterateMovement()
        {
            // Each call moves the object one fixed step that is not scaled by time, so a speed of
            // (2, -1) takes (10, 10) to (12, 9).
            if (!this.staticObject)
            {
                this.position.X += this.speed.X;
                this.position.Y += this.speed.Y;
            }
        }

        public virtual void DoLogic(float deltaTime)
        {
        }

        public virtual void draw()
        {
        }

        public virtual void setDirection(float angle)
        {
            angle = MathUtil.clampAngle(angle);
            this.direction = angle;
        }

        public virtual void alterDirection(float angle)
        {
            this.direction += angle;
            this.direction = MathUtil.clampAngle(this.direction);
        }

        public virtual void setMoveTo(Vector2 destination, float speed)
        {
            // Direction is set first because the speed vector is built from it, while moveToPos is
            // only stored.
            this.direction = MathUtil.getDegreesBetween(this.position, destination);
            this.speed = MathUtil.getVector2Offset(speed, this.direction);
            this.moveToPos = destination;
        }

        public virtual void setSpeed(Vector2 speed)
        {
            // Direction is left unchanged, so it can disagree with the new speed.
            this.speed.X = speed.X;
            this.speed.Y = speed.Y;
        }
    }
}
