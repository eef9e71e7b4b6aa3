// Stand-in for the ProjectMercury particle library: an emitter releases, ages and moves particles.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ProjectMercury.Modifiers;

namespace ProjectMercury.Emitters
{
    public class Particle
    {
        public Vector2 Position;
        public Vector2 Velocity;
        /// <summary>The part of its term the particle has lived, from 0 to 1.</summary>
        public float Age;
        public Color Colour;
        public float Scale;
    }

    public class Emitter
    {
        /// <summary>The most particles alive at once.</summary>
        public int Budget = 1000;
        /// <summary>How long a particle lives, in seconds.</summary>
        public float Term = 1f;
        public int ReleaseQuantity = 1;
        /// <summary>The speed of a released particle, in pixels a second.</summary>
        public float ReleaseSpeed = 0f;
        public Color ReleaseColour = Color.White;
        public float ReleaseScale = 1f;
        public string ParticleTextureAssetName;
        public List<Modifier> Modifiers = new List<Modifier>();

        [ContentSerializerIgnore]
        public Texture2D ParticleTexture;

        [ContentSerializerIgnore]
        public readonly List<Particle> ActiveParticles = new List<Particle>();

        protected static readonly Random Random = new Random();

        public void LoadContent(ContentManager contentManager)
        {
            ParticleTexture = contentManager.Load<Texture2D>(ParticleTextureAssetName);
        }

        public void Initialise()
        {
            ActiveParticles.Clear();
        }

        public void Trigger(Vector2 position)
        {
            for (int i = 0; i < ReleaseQuantity && ActiveParticles.Count < Budget; i++)
            {
                Vector2 offset, direction;
                GenerateOffsetAndDirection(out offset, out direction);
                ActiveParticles.Add(new Particle
                {
                    Position = position + offset,
                    Velocity = direction * ReleaseSpeed,
                    Colour = ReleaseColour,
                    Scale = ReleaseScale
                });
            }
        }

        /// <summary>Where a new particle starts, relative to the trigger point, and where it heads.</summary>
        protected virtual void GenerateOffsetAndDirection(out Vector2 offset, out Vector2 direction)
        {
            offset = Vector2.Zero;
            direction = RandomDirection();
        }

        protected static Vector2 RandomDirection()
        {
            double angle = Random.NextDouble() * MathHelper.TwoPi;
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }

        public void Update(float seconds)
        {
            for (int i = ActiveParticles.Count - 1; i >= 0; i--)
            {
                Particle particle = ActiveParticles[i];
                particle.Age += seconds / Term;
                if (particle.Age >= 1f)
                {
                    ActiveParticles.RemoveAt(i);
                    continue;
                }
                foreach (Modifier modifier in Modifiers)
                    modifier.Process(seconds, particle);
                particle.Position += particle.Velocity * seconds;
            }
        }
    }

    /// <summary>Releases particles spread along a line of the given length, turned by Angle (radians).</summary>
    public class LineEmitter : Emitter
    {
        public int Length = 0;
        public float Angle = 0f;

        protected override void GenerateOffsetAndDirection(out Vector2 offset, out Vector2 direction)
        {
            float along = ((float)Random.NextDouble() - 0.5f) * Length;
            offset = new Vector2((float)Math.Cos(Angle), (float)Math.Sin(Angle)) * along;
            direction = RandomDirection();
        }
    }
}
