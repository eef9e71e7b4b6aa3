/*
 * Drives the main menu. Five top buttons choose which of four panels is shown. Every panel's
 * controls are updated and drawn each frame but receive their panel's active flag, so hidden
 * buttons and text boxes ignore input and draw nothing. One handler, ButtonClick, receives every
 * button's Click and identifies the sender by reference. It switches panels or changes shared
 * Options values, then refreshes the labels that show them. The high score and credits labels
 * scroll upward while shown. Quit, or Start Game with a name entered, ends the menu by setting the
 * screen state.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
namespace Survival.Menu
{
    class ScreenMenu:Screen
    {
        /// <summary>
        /// A menu cursor stays in screen coordinates, which matches the untransformed menu batch.
        /// </summary>
        Cursor cursor;

        //Background
        Texture2D BgTexture;
        /// <summary>
        /// The source rectangle covers the whole background texture.
        /// </summary>
        Rectangle BgRect;
        /// <summary>
        /// The destination is sized to the window at construction, so the background stretches to
        /// fill it.
        /// </summary>
        Rectangle DestRect;
        /// <summary>
        /// Window center using integer halves; a window 1281 pixels wide gives 640.
        /// </summary>
        Vector2 ScreenCenter;

        //Buttons
        GameButton PlayButton, OptionsButton, HighScoresButton, CreditsButton, QuitButton;
        
        //Play Panel
        bool PlayPanelActive;
        /// <summary>
        /// Controls of the Play panel, shown only while PlayPanelActive is true.
        /// </summary>
        GameButton PlayButtonDecDiff, PlayButtonIncDiff, PlayButtonStartGame;
        GameLabel PlayLabelName, PlayLabelDiffTitle, PlayLabelDiff;
        GameTextBox PlayTextBoxName;

        //Options Panel
        bool OptionsPanelActive;
        /// <summary>
        /// Controls of the Options panel, shown only while OptionsPanelActive is true.
        /// </summary>
        GameCheckLabel OptionsCheckLabelFullscreen;
        GameLabel OptionsLabelResolution;
        GameTextBox OptionsTextBoxResolution;
        GameLabel OptionsLabelMusicVol;
        GameButton OptionsButtonMusicVolDec, OptionsButtonMusicVolInc;
        GameLabel OptionsLabelEffectVol;
        GameButton OptionsButtonEffectVolDec, OptionsButtonEffectVolInc;

        //HighScores Panel
        bool HighScoresPanelActive;
        GameLabel HighScoresLabel;

        //Credits
        bool CreditsPanelActive;
        GameLabel CreditsLabel;

        public ScreenMenu(ContentManager contentManager, EventHandler screenEvent) : base(screenEvent)
        {

            //Import Mouse Cursor
            cursor = new Cursor(false);

            //Init Background
            BgTexture = ContentContainer.MenuTextures[0];
            BgRect = new Rectangle(0, 0, BgTexture.Width, BgTexture.Height);
            DestRect = new Rectangle(0, 0, Options.WindowWidth, Options.WindowHeight);
            ScreenCenter = new Vector2(Options.WindowWidth / 2, Options.WindowHeight / 2);

            //Init Buttons
            PlayButton = new GameButton(new Vector2(ScreenCenter.X - 300, 50), "Play", ContentContainer.Fonts[1]);
            // The top row runs from ScreenCenter.X - 300 to ScreenCenter.X + 300 in steps of 150
            // at y 50; a window 1280 pixels wide places the buttons at x 340 through 940.
            OptionsButton = new GameButton(new Vector2(ScreenCenter.X - 150, 50), "Options", ContentContainer.Fonts[1]);
            HighScoresButton = new GameButton(new Vector2(ScreenCenter.X , 50), "High Scores", ContentContainer.Fonts[1]);
            CreditsButton = new GameButton(new Vector2(ScreenCenter.X + 150, 50), "Credits", ContentContainer.Fonts[1]);
            QuitButton = new GameButton(new Vector2(ScreenCenter.X + 300, 50), "Quit", ContentContainer.Fonts[1]);

            // Every button shares ButtonClick, which tells them apart by reference.
            PlayButton.Click += new EventHandler(ButtonClick);
            OptionsButton.Click += new EventHandler(ButtonClick);
            HighScoresButton.Click += new EventHandler(ButtonClick);
            CreditsButton.Click += new EventHandler(ButtonClick);
            QuitButton.Click += new EventHandler(ButtonClick);
            
            //Init Panels (Elements Inside Panel)
            
            /*Play Panel*/
            PlayPanelActive = false;
            // The arrows sit 30 pixels either side of the difficulty value, on the same row.
            PlayButtonDecDiff = new GameButton(ScreenCenter + new Vector2(-30, 80), "<", ContentContainer.Fonts[1]);
            PlayButtonIncDiff = new GameButton(ScreenCenter + new Vector2(30, 80), ">", ContentContainer.Fonts[1]);
            PlayButtonStartGame = new GameButton(ScreenCenter + new Vector2(0, 200), "Start Game", ContentContainer.Fonts[1]);
            PlayLabelName = new GameLabel(ScreenCenter + new Vector2(0, -80), "Enter Your Name");
            PlayLabelDiffTitle = new GameLabel(ScreenCenter + new Vector2(0, 40), "Set Diffuculty");
            PlayLabelDiff = new GameLabel(ScreenCenter + new Vector2(0, 80), Options.Diffuculty.ToString());
            // The name is prefilled so Start Game works without typing; emptying the box blocks
            // starting.
            PlayTextBoxName = new GameTextBox(ScreenCenter + new Vector2(0, -40), "PLAYER");

            PlayButtonDecDiff.Click += new EventHandler(ButtonClick);
            PlayButtonIncDiff.Click += new EventHandler(ButtonClick);
            PlayButtonStartGame.Click += new EventHandler(ButtonClick);

            /*Options Panel*/
            OptionsPanelActive = false;
            OptionsCheckLabelFullscreen = new GameCheckLabel(ScreenCenter + new Vector2(0, -80), "Enable Fullscreen");
            OptionsLabelResolution = new GameLabel(ScreenCenter + new Vector2(0, -40), "Enter Resolution (similar as below)");
            // The box is prefilled with the current window size in the form width X height, such
            // as 1280X720.
            OptionsTextBoxResolution = new GameTextBox(ScreenCenter + new Vector2(0, -10), Options.WindowWidth + "X" + Options.WindowHeight);
            // The volume labels are built once here and rebuilt by ButtonClick after each change.
            OptionsLabelMusicVol = new GameLabel(ScreenCenter + new Vector2(0, 60), "Music Volume " + Options.MusicVolume);
            OptionsButtonMusicVolDec = new GameButton(ScreenCenter + new Vector2(-100, 60), "<", ContentContainer.Fonts[1]);
            OptionsButtonMusicVolInc = new GameButton(ScreenCenter + new Vector2(100, 60), ">", ContentContainer.Fonts[1]);
            OptionsLabelEffectVol = new GameLabel(ScreenCenter + new Vector2(0, 100), "Effect Volume " + Options.EffectVolume);
            OptionsButtonEffectVolDec = new GameButton(ScreenCenter + new Vector2(-100, 100), "<", ContentContainer.Fonts[1]);
            OptionsButtonEffectVolInc = new GameButton(ScreenCenter + new Vector2(100, 100), ">", ContentContainer.Fonts[1]);

            OptionsButtonMusicVolDec.Click += new EventHandler(ButtonClick);
            OptionsButtonMusicVolInc.Click += new EventHandler(ButtonClick);
            OptionsButtonEffectVolDec.Click += new EventHandler(ButtonClick);
            OptionsButtonEffectVolInc.Click += new EventHandler(ButtonClick);
            
            /*HighScoresPanel*/
            HighScoresPanelActive = false;
            // The score text is read once when the menu is built; opening the panel moves the
            // label to y 600 each time.
            HighScoresLabel = new GameLabel(new Vector2(ScreenCenter.X, 400), HighScoreContainer.GetHighScoresAsString());

            /*Credits*/
            CreditsPanelActive = false;
            // The credits start at y 800 and scroll up one pixel per update while shown; the
            // newline characters break them into lines.
            CreditsLabel = new GameLabel(new Vector2(ScreenCenter.X, 800), "Survival \n" +
                "An XNA Test Game developed by Jordan Sample.\n\n"+
                "GAME PROGRAMMING\n"+
                "Jordan Sample\n\n"+
                "GAME GRAPHICS\n"+
                "Jordan Sample\n\n"+
                "SOUND EFFECTS\n"+
                "Jordan Sample\n\n"+
                "MUSIC\n"+
                "Sample Musician http://www.music.example\n\n"+
                "BETA TESTERS\n"+
                "...");
            
        }

        /// <summary>
        /// The cursor updates first, so every control tests against this frame's mouse position.
        /// </summary>
        public override void Update(GameTime gameTime, GraphicsDevice graphicsDevice)
        {
            //Update Mouse Cursor
            cursor.Update(false);

            //Update Buttons
            PlayButton.Update(true, cursor);
            // The top row is always passed true, so it stays active on every panel.
            OptionsButton.Update(true, cursor);
            HighScoresButton.Update(true, cursor);
            CreditsButton.Update(true, cursor);
            QuitButton.Update(true, cursor);

            //Play Panel
            PlayButtonDecDiff.Update(PlayPanelActive, cursor);
            // The Play panel's buttons and text box receive PlayPanelActive; when it is false they
            // skip input and draw nothing.
            PlayButtonIncDiff.Update(PlayPanelActive, cursor);
            PlayButtonStartGame.Update(PlayPanelActive, cursor);
            PlayLabelName.Update(PlayPanelActive);
            PlayLabelDiffTitle.Update(PlayPanelActive);
            PlayLabelDiff.Update(PlayPanelActive);
            PlayTextBoxName.Update(PlayPanelActive, gameTime, cursor);
            //Options Panel UPDATE
            OptionsButtonMusicVolDec.Update(OptionsPanelActive, cursor);
            OptionsButtonMusicVolInc.Update(OptionsPanelActive, cursor);
            OptionsButtonEffectVolDec.Update(OptionsPanelActive, cursor);
            OptionsButtonEffectVolInc.Update(OptionsPanelActive, cursor);
            OptionsCheckLabelFullscreen.Update(OptionsPanelActive, cursor, gameTime);
            OptionsLabelMusicVol.Update(OptionsPanelActive);
            OptionsLabelResolution.Update(OptionsPanelActive);
            OptionsLabelEffectVol.Update(OptionsPanelActive);
            // The resolution box accepts typing only while hovered, in the same way as the name
            // box.
            OptionsTextBoxResolution.Update(OptionsPanelActive, gameTime, cursor);
            //Options Panel Changes
            if (OptionsCheckLabelFullscreen.Checked == true)
            {
                // This runs on every update, whatever panel is open, so Options.FullScreen always
                // mirrors the check label. The label's text names the action a click would take.
                Options.FullScreen = true;
                OptionsCheckLabelFullscreen.Text = "Disable Fullscreen";
            }
            else
            {
                Options.FullScreen = false;
                OptionsCheckLabelFullscreen.Text = "Enable Fullscreen";
            }
            //Highscores Panel UPDATE
            if (HighScoresLabel.Enabled == true)
            {
                // Enabled still holds the previous update's flag, because the label updates after
                // this check. The text rises one pixel per update, so 60 updates move it 60
                // pixels.
                HighScoresLabel.Position.Y -= 1;
            }
            HighScoresLabel.Update(HighScoresPanelActive);
            
            //Credits Panel UPDATE
            if (CreditsLabel.Enabled == true)
            {
                // The credits scroll the same way; reopening the panel resets them to y 800.
                CreditsLabel.Position.Y -= 1;
            }
            CreditsLabel.Update(CreditsPanelActive);

            base.Update(gameTime, graphicsDevice);
        }

        /// <summary>
        /// A button raises Click on each update while the left button is held over it. Holding an
        /// arrow therefore keeps stepping its value until the limit; ten updates on the difficulty
        /// '&gt;' move 1.0 to 2.0.
        /// </summary>
        public void ButtonClick(object sender, EventArgs e)
        {
            // Each top button sets exactly one panel flag, so at most one panel is active at a
            // time.
            if (sender == PlayButton)
            {
                PlayPanelActive = true;
                OptionsPanelActive = false;
                HighScoresPanelActive = false;
                CreditsPanelActive = false;
            }
            else if (sender == OptionsButton)
            {
                PlayPanelActive = false;
                OptionsPanelActive = true;
                HighScoresPanelActive = false;
                CreditsPanelActive = false;
            }
            else if (sender == HighScoresButton)
            {
                PlayPanelActive = false;
                OptionsPanelActive = false;
                HighScoresPanelActive = true;
                CreditsPanelActive = false;
                // The scroll restarts from y 600 every time the panel opens.
                HighScoresLabel.Position = new Vector2(ScreenCenter.X, 600);
            }
            else if (sender == CreditsButton)
            {
                PlayPanelActive = false;
                OptionsPanelActive = false;
                HighScoresPanelActive = false;
                CreditsPanelActive = true;
                CreditsLabel.Position = new Vector2(ScreenCenter.X, 800);
            }
            else if (sender == QuitButton)
            {
                // Quit changes only the screen state; the panel flags stay as they were.
                ScreenState.ScrState = GameState.Quit;
            }

            /*PLAY Buttons*/
            else
                if (sender == PlayButtonDecDiff)
                {
                    // Difficulty moves in steps of 0.1, clamped to the range 0.1 through 3.
                    // Rounding to one decimal stops float error from building up over repeated
                    // steps, so the label shows 1.2 rather than a long fraction.
                    Options.Diffuculty -= 0.1f;
                    if (Options.Diffuculty < 0.1)
                        Options.Diffuculty = 0.1f;

                    Options.Diffuculty = (float)Math.Round(Options.Diffuculty, 1);
                    PlayLabelDiff.Text = Options.Diffuculty.ToString();
                }
            else
                    if (sender == PlayButtonIncDiff)
                    {
                        Options.Diffuculty += 0.1f;
                        // From 2.9, one more step stops at exactly 3.
                        if (Options.Diffuculty > 3)
                            Options.Diffuculty = 3;

                        Options.Diffuculty = (float)Math.Round(Options.Diffuculty, 1);
                        PlayLabelDiff.Text = Options.Diffuculty.ToString();
                    }
                    else
                    if (sender == PlayButtonStartGame)
                    {
                        // The game starts only with a non-empty name, which is stored in
                        // Options.PlayerName before the state switches to the game.
                        if (PlayTextBoxName.Text != String.Empty)
                        {
                            Options.PlayerName = PlayTextBoxName.Text;
                            ScreenState.ScrState = GameState.Game;
                        }
                    }
                    else
                                    /*OPTION Buttons*/
                                    if (sender == OptionsButtonMusicVolDec)
                                    {
                                        // Music volume steps by 0.1 within 0 to 1;
                                        // Music.ChangeVolume is called after the rounded value is
                                        // stored.
                                        Options.MusicVolume -= 0.1f;
                                        if (Options.MusicVolume < 0.0f)
                                            Options.MusicVolume = 0.0f;

                                        Options.MusicVolume = (float)Math.Round(Options.MusicVolume, 1);
                                        Music.ChangeVolume();
                                        OptionsLabelMusicVol.Text = "Music Volume " + Options.MusicVolume.ToString();
                                    }
                                    else
                                        if (sender == OptionsButtonMusicVolInc)
                                        {
                                            Options.MusicVolume += 0.1f;
                                            if (Options.MusicVolume > 1.0f)
                                                Options.MusicVolume = 1.0f;

                                            Options.MusicVolume = (float)Math.Round(Options.MusicVolume, 1);
                                            Music.ChangeVolume();
                                            OptionsLabelMusicVol.Text = "Music Volume " + Options.MusicVolume.ToString();
                                        }
                                        else
                                            if (sender == OptionsButtonEffectVolDec)
                                            {
                                                // Effect volume needs no apply call: buttons pass
                                                // Options.EffectVolume to each Play, so the next
                                                // sound uses the new value.
                                                Options.EffectVolume -= 0.1f;
                                                if (Options.EffectVolume < 0.0f)
                                                    Options.EffectVolume = 0.0f;

                                                Options.EffectVolume = (float)Math.Round(Options.EffectVolume, 1);
                                                OptionsLabelEffectVol.Text = "Effect Volume " + Options.EffectVolume.ToString();
                                            }
                                            else
                                                if (sender == OptionsButtonEffectVolInc)
                                                {
                                                    Options.EffectVolume += 0.1f;
                                                    if (Options.EffectVolume > 1.0f)
                                                        Options.EffectVolume = 1.0f;

                                                    Options.EffectVolume = (float)Math.Round(Options.EffectVolume, 1);
                                                    OptionsLabelEffectVol.Text = "Effect Volume " + Options.EffectVolume.ToString();
                                                }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // Back-to-front sorting orders sprites by layer depth. The background at depth 1 stays
            // behind everything, and text box text at depth 0 sits over its background at 0.9.
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend);

            spriteBatch.Draw(BgTexture, DestRect, BgRect, Color.White, 0, new Vector2(0, 0), SpriteEffects.None, 1);

            PlayButton.Draw(spriteBatch);
            OptionsButton.Draw(spriteBatch);
            HighScoresButton.Draw(spriteBatch);
            CreditsButton.Draw(spriteBatch);
            QuitButton.Draw(spriteBatch);

            // Every panel's controls are drawn here; the buttons and text boxes appear only while
            // enabled.
            PlayButtonDecDiff.Draw(spriteBatch);
            PlayButtonIncDiff.Draw(spriteBatch);
            PlayButtonStartGame.Draw(spriteBatch);
            PlayLabelName.Draw(spriteBatch);
            PlayLabelDiffTitle.Draw(spriteBatch);
            PlayLabelDiff.Draw(spriteBatch);
            PlayTextBoxName.Draw(spriteBatch);

            OptionsButtonMusicVolDec.Draw(spriteBatch);
            OptionsButtonMusicVolInc.Draw(spriteBatch);
            OptionsButtonEffectVolDec.Draw(spriteBatch);
            OptionsButtonEffectVolInc.Draw(spriteBatch);
            OptionsCheckLabelFullscreen.Draw(spriteBatch);
            OptionsLabelMusicVol.Draw(spriteBatch);
            OptionsLabelResolution.Draw(spriteBatch);
            OptionsLabelEffectVol.Draw(spriteBatch);
            OptionsTextBoxResolution.Draw(spriteBatch);

            HighScoresLabel.Draw(spriteBatch);

            CreditsLabel.Draw(spriteBatch);

            // The cursor is drawn in the same untransformed batch, at its screen position.
            cursor.Draw(spriteBatch);

            spriteBatch.End();

            base.Draw(spriteBatch);
        }
    }
}
