/*
 * Creates the blood and bullet-trail effects in Init, which must run before LoadContent, and then
 * gives each its own particle asset.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Survival.Game.Particle;

namespace Survival.Game.Particle
{
    internal static class ParticleContainer
    {
        public static Effect Blood;
        public static Effect BulletTrail;

        public static void Init(GraphicsDeviceManager graphics)
        {
            Blood = new Effect(graphics);
            BulletTrail = new Effect(graphics);
        }

        public static void LoadContent(ContentManager contentManager)
        {
            Blood.LoadContent(contentManager, "ParticleEffect/blood");
            BulletTrail.LoadContent(contentManager, "ParticleEffect/bullettrail");
        }
    }
}
