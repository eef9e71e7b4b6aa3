using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;

namespace Bias.Tests
{
    /// <summary>
    /// One game for the whole run, started with a single frame so Initialize has built the map,
    /// the teams and the animals and mines.
    /// </summary>
    public class GameFixture : IDisposable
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

    /// <summary>Drives the game as the player's clicks do.</summary>
    public abstract class GameTest
    {
        protected readonly global::Bias.Bias game;

        protected GameTest(GameFixture fixture)
        {
            game = fixture.Game;
        }

        /// <summary>Picks a faction through its start button, with a fresh team.</summary>
        protected void Choose(TeamType type)
        {
            global::Bias.Bias.team = new Team(type);
            global::Bias.Bias.team.power = Team.maxPower;
            Button button = type == TeamType.Nature ? global::Bias.Bias.natureButton
                : type == TeamType.Industry ? global::Bias.Bias.industryButton : global::Bias.Bias.nomadButton;
            game.handleButtonClick(button);
        }

        protected void Command(string command)
        {
            game.handleButtonClick(new Button(command, command, Vector2.Zero, 10, 10));
        }

        /// <summary>Releases the left button over the centre of a map tile.</summary>
        protected void ClickTile(int index)
        {
            Vector2 world = TileCentre(index);
            global::Bias.Bias.mousePos = global::Bias.Bias.camera.offset(world);
            game.handleMouseClick();
        }

        protected static Vector2 TileCentre(int index)
        {
            return new Vector2(index % Map.mapWidth * Map.tileSize + Map.tileSize / 2, index / Map.mapWidth * Map.tileSize + Map.tileSize / 2);
        }

        /// <summary>A tile of the given ground with all its neighbours on the same ground.</summary>
        protected static int FindTile(Map.Influence influence, Func<Color, bool> colour)
        {
            Map map = global::Bias.Bias.map;
            return Enumerable.Range(Map.mapWidth * 30, Map.mapWidth * (Map.mapHeight - 60)).First(i =>
                map.influenceMap[i] == influence && colour(map.tiles[i])
                && map.influenceMap[i - 1] == influence && map.influenceMap[i + 1] == influence
                && map.influenceMap[i - Map.mapWidth] == influence && map.influenceMap[i + Map.mapWidth] == influence);
        }

        protected static string LastMessages(int count)
        {
            MessageManager messages = global::Bias.Bias.messages;
            return string.Join("\n", Enumerable.Range(Math.Max(0, messages.size() - count), Math.Min(count, messages.size())).Select(i => messages[i].text));
        }
    }
}
