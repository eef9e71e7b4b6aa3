using Xunit;

namespace Bias.Tests
{
    [Collection("Game")]
    public class StartTests
    {
        readonly global::Bias.Bias game;

        public StartTests(GameFixture fixture)
        {
            game = fixture.Game;
        }

        [Fact]
        public void Placeholder()
        {
            Assert.NotNull(global::Bias.Bias.map);
        }
    }
}
