using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Survival
{
    /// <summary>
    /// The base for screens. Subclasses handle switching through ScreenEvent, so Screen itself
    /// never acts on it.
    /// </summary>
    internal class Screen
    {
        // Used so that the event is not handled in the Screen class
        protected System.EventHandler   ScreenEvent;    // Function pointer to handle the GameState

        public Screen(System.EventHandler screenEvent)
        {
            ScreenEvent     = screenEvent;
        }

        public virtual void Update(GameTime gameTime, GraphicsDevice graphicsDevice) { }
        public virtual void Draw(SpriteBatch spriteBatch) { }
    }
}
