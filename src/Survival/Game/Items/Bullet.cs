/*
 * Models a projectile that is set up once, copied for each shot, then launched and moved a fixed
 * step on each update. Fire sets the position, angle and a unit direction. Travel advances along
 * that direction, counts distance and spawns trail particles on a timer. Draw renders the sprite
 * rotated to the firing angle.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Survival.Game.Items
{
    class Bullet
    {
        int Id;
        
        public float Speed;
        public float Damage;
        public int Range;
        public int Energy;
        
        Vector2 Direction;
        public Vector2 Position;
        Vector2 Origin;
        public float Angle;

        public int DistanceTraveled;
        int LastTrailElapsed;

        //To DRAW
        public Texture2D Texture;

        public Bullet(int id, float speed, float damage, int range)
        {
            this.Id = id;
            this.Speed = speed;
            this.Damage = damage;
            this.Range = range;

            // Energy is speed squared times damage, truncated; speed 10 and damage 2 give 200.
            this.Energy = (int)(Speed * Speed * Damage);
            
            Texture = ContentContainer.BulletTextures[Id];
            LastTrailElapsed = 0;
        }

        /// <summary>
        /// Energy and texture are recomputed from the copied values, while position and direction
        /// keep their defaults until Fire.
        /// </summary>
        public Bullet(Bullet bullet)
        {
            this.Id = bullet.Id;
            this.Speed = bullet.Speed;
            this.Damage = bullet.Damage;
            this.Range = bullet.Range;

            this.Energy = (int)(Speed * Speed * Damage);

            Texture = ContentContainer.BulletTextures[Id];
            LastTrailElapsed = 0;
        }

        public void Fire(Vector2 firedPosition, float firedAngle)
        {
            DistanceTraveled = 0;

            Position = firedPosition;
            Origin = new Vector2(Texture.Width / 2, Texture.Height / 2);
            Angle = firedAngle;
            Direction = new Vector2((float)Math.Cos(firedAngle), (float)Math.Sin(firedAngle));
        }

        public void Travel(GameTime gameTime)
        {
            // Direction is a unit vector built from cos and sin, so this adds Speed truncated to
            // an int. At speed 7.6, Position moves 7.6 per call while the counted distance grows
            // by 7.
            DistanceTraveled += (int)(Math.Sqrt(Direction.X * Direction.X + Direction.Y * Direction.Y) * Speed);
            Position += Direction * Speed;

            LastTrailElapsed += gameTime.ElapsedGameTime.Milliseconds;
            if (LastTrailElapsed > Options.BulletTrailFrequency)
            {
                Particle.ParticleContainer.BulletTrail.TriggerForBulletTrail(Position,Angle, Survival.Game.Camera.viewMatrix);
                // Resetting to zero instead of subtracting drops the overshoot, so a trail comes
                // only after at least one full interval measured from this update.
                LastTrailElapsed = 0;
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(Texture, Position, null, Color.White, Angle, Origin, 1 , SpriteEffects.None, 0);
        }
    }
}
