// Stand-in for the ProjectMercury particle library: renderers draw an effect's live particles.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ProjectMercury.Emitters;

namespace ProjectMercury.Renderers
{
    public abstract class Renderer
    {
        public abstract void LoadContent(ContentManager contentManager);
        public abstract void RenderEffect(ParticleEffect effect);
    }

    /// <summary>Draws each particle with its emitter's texture, centred, fading out as it ages.</summary>
    public class SpriteBatchRenderer : Renderer
    {
        public IGraphicsDeviceService GraphicsDeviceService;
        SpriteBatch spriteBatch;

        public override void LoadContent(ContentManager contentManager)
        {
            spriteBatch = new SpriteBatch(GraphicsDeviceService.GraphicsDevice);
        }

        public override void RenderEffect(ParticleEffect effect)
        {
            // Blending here is fixed to NonPremultiplied for every emitter, whereas the library's
            // renderer sets the blend state from each emitter's own blend mode.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            foreach (Emitter emitter in effect)
            {
                Vector2 origin = new Vector2(emitter.ParticleTexture.Width / 2f, emitter.ParticleTexture.Height / 2f);
                foreach (Particle particle in emitter.ActiveParticles)
                {
                    Color colour = particle.Colour * (1f - particle.Age);
                    spriteBatch.Draw(emitter.ParticleTexture, particle.Position, null, colour, 0f, origin, particle.Scale, SpriteEffects.None, 0f);
                }
            }
            spriteBatch.End();
        }
    }
}
