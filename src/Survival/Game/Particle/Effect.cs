/*
 * Wraps one Mercury particle effect and the sprite-batch renderer that draws it. LoadContent
 * replaces the constructor's empty effect with the named asset, then loads and initialises it.
 * Callers trigger it at a world position, which the view matrix moves into screen space, then call
 * Update each frame with elapsed seconds and Render to draw.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using ProjectMercury;
using ProjectMercury.Emitters;
using ProjectMercury.Modifiers;
using ProjectMercury.Renderers;

namespace Survival.Game.Particle
{
    class Effect
    {
        Renderer        particleRenderer;
        ParticleEffect  particleEffect;

        public Effect(GraphicsDeviceManager graphics)
        {
            particleRenderer = new SpriteBatchRenderer() { GraphicsDeviceService = graphics };
            particleEffect = new ParticleEffect();
        }

        public void LoadContent(ContentManager contentManager, string assetName)
        {
            particleRenderer.LoadContent(contentManager);
            particleEffect = contentManager.Load<ParticleEffect>(assetName);
            particleEffect.LoadContent(contentManager);
            particleEffect.Initialise();
        }

        /// <summary>
        /// Expects the first emitter to be a LineEmitter whose first modifier is a
        /// ForceInterpolatorModifier, or a cast yields null and the call throws; angle 0 with force
        /// 5 gives a middle force of (5, 0).
        /// </summary>
        public void TriggerForBlood(Vector2 position, float angle, float force, Matrix viewMatrix)
        {
            // Make the particle bleed forward with force
            ((particleEffect[0] as LineEmitter).Modifiers[0] as ForceInterpolatorModifier).MiddleForce = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle)) * force;

            // Fire blood here
            particleEffect.Trigger(Vector2.Transform(position, viewMatrix));
        }

        public void TriggerForBulletTrail(Vector2 position, float angle, Matrix viewMatrix)
        {
            (particleEffect[0] as LineEmitter).Angle = angle;

            particleEffect.Trigger(Vector2.Transform(position, viewMatrix));
        }

        public void Update(GameTime gameTime)
        {
            particleEffect.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
        } 

        public void Render()
        {
            particleRenderer.RenderEffect(particleEffect);
        }
    }
}
