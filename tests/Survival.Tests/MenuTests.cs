/*
 * Drives the menu screen as a user would: each frame puts the mouse and keyboard state into Input
 * and runs one screen Update, then reads private controls by reflection. The tests cover the play,
 * options and high-score pages, the quit button and the music player. Options is static and
 * outlives each test, so tests that change it set it back at the end.
 */
using System;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Survival.Menu;
using Xunit;

namespace Survival.Tests
{
    [Collection("Game")]
    public class MenuTests : GameTest
    {
        readonly ScreenMenu menu;

        public MenuTests(GameFixture fixture) : base(fixture)
        {
            menu = Field<ScreenMenu>(game, "MenuScreen");
        }

        /// <summary>
        /// A click is two frames at the same point, with the button down and then up.
        /// </summary>
        void Click(int x, int y)
        {
            Mouse(menu, x, y, true);
            Mouse(menu, x, y, false);
        }

        [Fact]
        public void DifficultyStepsWithinItsRangeAndStartGameNeedsAName()
        {
            // The first click picks a page on the top row. Then 35 clicks on each arrow reach both
            // ends, where the value and its label stop at 3 and 0.1.
            Click(340, 50);
            for (int i = 0; i < 35; i++)
                Click(670, 480);
            Assert.Equal(3f, Options.Diffuculty);
            Assert.Equal("3", Field<GameLabel>(menu, "PlayLabelDiff").Text);
            for (int i = 0; i < 35; i++)
                Click(610, 480);
            Assert.Equal(0.1f, Options.Diffuculty);
            Assert.Equal("0.1", Field<GameLabel>(menu, "PlayLabelDiff").Text);
            // This is reset because Options is shared by every test in the collection.
            Options.Diffuculty = 1;

            GameTextBox name = Field<GameTextBox>(menu, "PlayTextBoxName");
            name.Text = string.Empty;
            // With an empty name, the start button leaves the state at Menu. Only a non-empty name
            // switches to Game and becomes Options.PlayerName.
            Click(640, 600);
            Assert.Equal(GameState.Menu, ScreenState.ScrState);

            name.Text = "ANNA";
            Click(640, 600);
            Assert.Equal(GameState.Game, ScreenState.ScrState);
            Assert.Equal("ANNA", Options.PlayerName);
        }

        [Fact]
        public void TheNameBoxTakesKeysOnlyWhileTheMouseIsOverIt()
        {
            Click(340, 50);
            GameTextBox name = Field<GameTextBox>(menu, "PlayTextBoxName");
            name.Text = "AB";

            Input.keyboardState = new KeyboardState(Keys.K);
            // Two 200 ms frames with K held add only one K.
            Mouse(menu, 640, 360, false, 200);
            Mouse(menu, 640, 360, false, 200);
            Assert.Equal("ABK", name.Text);

            // Shift on its own adds nothing, and number-pad 5 enters the digit 5.
            Input.keyboardState = new KeyboardState(Keys.LeftShift);
            Mouse(menu, 640, 360, false, 200);
            Input.keyboardState = new KeyboardState(Keys.NumPad5);
            Mouse(menu, 640, 360, false, 200);
            Assert.Equal("ABK5", name.Text);

            Input.keyboardState = new KeyboardState(Keys.Back);
            Mouse(menu, 640, 360, false, 200);
            Assert.Equal("ABK", name.Text);

            // Releasing all keys for one frame with the mouse off the box at (100, 700) comes
            // before K is pressed, and the box then ignores it.
            Input.keyboardState = new KeyboardState();
            Mouse(menu, 100, 700, false, 200);
            Input.keyboardState = new KeyboardState(Keys.K);
            Mouse(menu, 100, 700, false, 200);
            Assert.Equal("ABK", name.Text);
        }

        [Fact]
        public void OptionsToggleFullscreenTextAndKeepVolumesWithinRange()
        {
            Click(490, 50);
            GameCheckLabel fullscreen = Field<GameCheckLabel>(menu, "OptionsCheckLabelFullscreen");
            bool wasFull = Options.FullScreen;
            // The fullscreen box is pressed for a 200 ms frame and released on the next one, and
            // its text flips along with the setting.
            Mouse(menu, 640, 320, true, 200);
            Mouse(menu, 640, 320, false);
            Assert.Equal(!wasFull, Options.FullScreen);
            Assert.Equal(Options.FullScreen ? "Disable Fullscreen" : "Enable Fullscreen", fullscreen.Text);
            // An idle 200 ms frame separates the two toggles, and the second toggle restores the
            // setting.
            Mouse(menu, 640, 320, false, 200);
            Click(640, 320);
            Assert.Equal(wasFull, Options.FullScreen);

            // Fifteen clicks overshoot the range, so the volumes settle at 1 and 0 and the labels
            // print those same numbers.
            for (int i = 0; i < 15; i++)
                Click(740, 460);
            Assert.Equal(1f, Options.MusicVolume);
            Assert.Equal("Music Volume 1", Field<GameLabel>(menu, "OptionsLabelMusicVol").Text);
            for (int i = 0; i < 15; i++)
                Click(540, 500);
            Assert.Equal(0f, Options.EffectVolume);
            Assert.Equal("Effect Volume 0", Field<GameLabel>(menu, "OptionsLabelEffectVol").Text);
            Options.EffectVolume = 1;
            Options.MusicVolume = 0.1f;
        }

        [Fact]
        public void HighScoresShowTheSavedRecordsScrollingAndQuitEndsTheGame()
        {
            Click(640, 50);
            GameLabel scores = Field<GameLabel>(menu, "HighScoresLabel");
            float y = scores.Position.Y;
            // Two frames with the mouse low on the page, at (0, 700), move the score text upward.
            Mouse(menu, 0, 700, false);
            Mouse(menu, 0, 700, false);
            Assert.True(scores.Enabled);
            Assert.True(scores.Position.Y < y);
            foreach (Score score in HighScoreContainer.HighScores)
                Assert.Contains("Name: " + score.PlayerName, scores.Text);

            Click(940, 50);
            Assert.Equal(GameState.Quit, ScreenState.ScrState);
        }

        [Fact]
        public void MusicPlaysARandomSongAndMStopsIt()
        {
            MediaPlayer.Stop();
            Music.Start(Frame(600));
            Music.Start(Frame(600));
            Assert.Equal(MediaState.Playing, MediaPlayer.State);

            // Holding M stops playback during the next Start call.
            Input.keyboardState = new KeyboardState(Keys.M);
            Music.Start(Frame());
            Assert.Equal(MediaState.Stopped, MediaPlayer.State);
        }
    }
}
