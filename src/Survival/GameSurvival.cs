/*
 * Runs the game loop and hands each frame to either the menu screen or the game screen. The
 * constructor sets the window size, full screen and a fixed 30 frames per second; Initialize
 * creates the asset lists, LoadContent fills them and builds both screens, and Update reads input,
 * music and the global screen state before updating the chosen screen, which Draw renders over a
 * black clear.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Survival.Game;
using Survival.Menu;

namespace Survival
{
    public class GameSurvival : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager       graphics;
        SpriteBatch                 spriteBatch;

        ScreenGame                  GameScreen;
        ScreenMenu                  MenuScreen;

        Screen                      CurrentScreen;

        /// <summary>
        /// Given to the game screen as its event; the choice holds only until Update next reads
        /// ScreenState, which overrides it when that state is Game or Menu.
        /// </summary>
        public void SwitchToGame(object obj, System.EventArgs e)
        {
            CurrentScreen = GameScreen;
        }

        public void SwitchToMenu(object obj, System.EventArgs e)
        {
            CurrentScreen = MenuScreen;
        }

        public GameSurvival()
        {
            Logger.LogLine("CONSTRUCTING MAIN CLASS...");

            Content.RootDirectory = "Content";
            Window.Title = "Survival Pre-Alpha";

            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = Options.WindowWidth;
            graphics.PreferredBackBufferHeight = Options.WindowHeight;

            if (Options.FullScreen)
            {
                graphics.IsFullScreen = true;
            }

            IsMouseVisible = false;
            TargetElapsedTime = System.TimeSpan.FromSeconds(1 / 30.0);

            Logger.LogLine("CONSTRUCTING MAIN CLASS DONE");
        }
        protected override void Initialize()
        {
            Logger.LogLine("INITIALIZING MAIN CLASS...");

            // Must come before base.Initialize, which calls LoadContent, where these lists are
            // filled.
            ContentContainer.Init();

            base.Initialize();

            Logger.LogLine("INITIALIZING MAIN CLASS DONE");
        }

        protected override void LoadContent()
        {
            Logger.LogLine("CONTENT LOADING STARTED...");
            
            spriteBatch = new SpriteBatch(GraphicsDevice);

            HighScoreContainer.Load();

            ContentContainer.LoadContent(Content);

            // Both screens are built only after the assets are loaded, and the menu is shown
            // first.
            GameScreen = new ScreenGame(Content, graphics, new System.EventHandler(SwitchToGame));
            MenuScreen = new ScreenMenu(Content, new System.EventHandler(SwitchToMenu));

            CurrentScreen = MenuScreen;

            Logger.LogLine("CONTENT LOADING STARTED DONE");
        }

        protected override void UnloadContent() { }

        protected override void Update(GameTime gameTime)
        {
            Input.Update();

            Music.Start(gameTime);

            switch (ScreenState.ScrState)
            {
                case GameState.Game:
                    CurrentScreen = GameScreen;
                    break;

                case GameState.Menu:
                    CurrentScreen = MenuScreen;
                    break;

                case GameState.Quit:
                    // Exit does not return early, so the current screen still updates this frame.
                    Exit();
                    break;
            }

            CurrentScreen.Update(gameTime, graphics.GraphicsDevice);

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);

            CurrentScreen.Draw(spriteBatch);

            base.Draw(gameTime);
        }
    }
}
