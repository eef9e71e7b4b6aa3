using System;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Survival.Tests
{
    /// <summary>
    /// One game for the whole run, started with a single frame so LoadContent has built both
    /// screens. Tests then hand the screens their input as GameSurvival.Update does.
    /// </summary>
    public class GameFixture : IDisposable
    {
        public GameSurvival Game = new GameSurvival();

        public GameFixture()
        {
            Game.RunOneFrame();
        }

        public void Dispose()
        {
            Game.Dispose();
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }

    public abstract class GameTest
    {
        protected readonly GameSurvival game;

        protected GameTest(GameFixture fixture)
        {
            game = fixture.Game;
            ScreenState.ScrState = GameState.Menu;
            Input.keyboardState = new KeyboardState();
            Input.mouseStatePrevious = Input.mouseStateCurrent = new MouseState();
        }

        protected static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        protected static GameTime Frame(int milliseconds = 34)
        {
            return new GameTime(TimeSpan.FromMinutes(3), TimeSpan.FromMilliseconds(milliseconds));
        }

        /// <summary>Runs a screen's frame with the mouse at (x, y), its left button down or up.</summary>
        private protected void Mouse(Screen screen, int x, int y, bool pressed, int milliseconds = 34)
        {
            Input.mouseStateCurrent = new MouseState(x, y, Input.mouseStateCurrent.ScrollWheelValue,
                pressed ? ButtonState.Pressed : ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
            screen.Update(Frame(milliseconds), game.GraphicsDevice);
        }
    }
}
