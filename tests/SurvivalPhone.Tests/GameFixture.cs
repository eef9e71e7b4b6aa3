/*
 * Shared xUnit setup for the phone game's tests: one GameMain is built and run for a single frame
 * after the saved records file is deleted. GameTest reaches the running scene through the director
 * and treats its first child as the layer. It advances frames by updating that scene, builds
 * single-touch input, and reads non-public fields by reflection.
 */
using System;
using System.Linq;
using System.IO.IsolatedStorage;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Survival.cocos;
using Xunit;

namespace SurvivalPhone.Tests
{
    /// <summary>
    /// One game for the whole run, started with a single frame so LoadContent has shown the main
    /// menu. The records start from an empty store.
    /// </summary>
    public class GameFixture : IDisposable
    {
        public Survival.GameMain Game;

        public GameFixture()
        {
            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
            // The file is deleted before the game is built, so any Config.Load it runs takes the
            // reset path instead of reading an earlier run's records.
            if (store.FileExists("GameConfig.bin"))
                store.DeleteFile("GameConfig.bin");
            Game = new Survival.GameMain();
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
        protected GameTest(GameFixture fixture)
        {
        }

        internal static CCScene Scene
        {
            get { return CCDirector.sharedDirector.GetScene(); }
        }

        internal static CCLayer Layer
        {
            // The cast throws if the scene's first child is not a CCLayer.
            get { return (CCLayer)Scene.Children[0]; }
        }

        /// <summary>Advances the current scene as GameMain.Update does each frame.</summary>
        internal static void Frames(int count)
        {
            // Scene is read again on each pass, so a scene change made during one frame is the one
            // the next frame updates.
            for (int i = 0; i < count; i++)
                Scene.Update();
        }

        internal static TouchCollection Touch(float x, float y)
        {
            // Holds one touch with id 0, in the Pressed state, at (x, y).
            return new TouchCollection(new[] { new TouchLocation(0, TouchLocationState.Pressed, new Vector2(x, y)) });
        }

        protected static T Field<T>(object owner, string name)
        {
            // Only non-public instance fields are searched; for a public field, GetField returns
            // null and the GetValue call throws.
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }
    }
}
