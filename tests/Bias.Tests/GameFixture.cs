using Xunit;

namespace Bias.Tests
{
    /// <summary>
    /// One game for the whole run, started with a single frame so Initialize has built the map.
    /// </summary>
    public class GameFixture : System.IDisposable
    {
        public global::Bias.Bias Game = new global::Bias.Bias();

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
}
