// Stand-in for the ProjectMercury particle library: modifiers change live particles as they age.
using Microsoft.Xna.Framework;
using ProjectMercury.Emitters;

namespace ProjectMercury.Modifiers
{
    public abstract class Modifier
    {
        public abstract void Process(float seconds, Particle particle);
    }

    /// <summary>
    /// Pushes each particle with a force that runs from InitialForce at birth to MiddleForce at
    /// MiddlePosition of its life and to FinalForce at its end.
    /// </summary>
    public class ForceInterpolatorModifier : Modifier
    {
        public Vector2 InitialForce;
        public Vector2 MiddleForce;
        public float MiddlePosition = 0.5f;
        public Vector2 FinalForce;

        public override void Process(float seconds, Particle particle)
        {
            Vector2 force = particle.Age < MiddlePosition
                ? Vector2.Lerp(InitialForce, MiddleForce, particle.Age / MiddlePosition)
                : Vector2.Lerp(MiddleForce, FinalForce, (particle.Age - MiddlePosition) / (1f - MiddlePosition));
            particle.Velocity += force * seconds;
        }
    }
}
