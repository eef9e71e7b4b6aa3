// Stand-in for the ProjectMercury particle library: an effect is a list of emitters.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using ProjectMercury.Emitters;

namespace ProjectMercury
{
    public class ParticleEffect : List<Emitter>
    {
        public void LoadContent(ContentManager contentManager)
        {
            foreach (Emitter emitter in this)
                emitter.LoadContent(contentManager);
        }

        public void Initialise()
        {
            foreach (Emitter emitter in this)
                emitter.Initialise();
        }

        public void Trigger(Vector2 position)
        {
            foreach (Emitter emitter in this)
                emitter.Trigger(position);
        }

        public void Update(float seconds)
        {
            foreach (Emitter emitter in this)
                emitter.Update(seconds);
        }
    }
}
