/*
 * Runs the XNA game loop for a three-faction influence game in which the player picks Nomads,
 * Nature or Industry. The constructor builds the teams and the faction-choice buttons. Initialize
 * sizes the window, builds a triangle mask texture, the camera and the map, and scatters animals
 * and mines, and LoadContent supplies the fonts and sprites. Update reads the mouse and keyboard,
 * pans and zooms, waters trees under rain and dispatches button and map clicks; once a faction is
 * chosen it also runs resources, messages, the XP/power timer and object logic. Draw renders
 * everything in one SpriteBatch pass, and most shared state sits in public static fields.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using D = System.Drawing;
using Keys = Microsoft.Xna.Framework.Input.Keys;
using ButtonState = Microsoft.Xna.Framework.Input.ButtonState;

namespace Bias
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Bias : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Set by checkXP to the team level divided by ten, so level 3 gives 0.3.
        /// </summary>
        public static float colourLevel = 0;
        public static float woodColourLevel = 0;

        /// <summary>
        /// The three faction-choice buttons made by setupGUI; handleButtonClick hides all three
        /// once any of them is clicked.
        /// </summary>
        public static Button nomadButton;
        public static Button natureButton;
        public static Button industryButton;

        /// <summary>
        /// Back-buffer size in pixels. Update also uses it to turn the camera centre into a
        /// top-left corner, and Draw uses it to lay out the HUD.
        /// </summary>
        public static int graphicsWidth = 1600;
        public static int graphicsHeight = 830;

        /// <summary>
        /// Seconds the level-up banner stays on screen; Draw compares it against leveledUpTime.
        /// </summary>
        public static float levelUpDisplayTime = 5;

        public static float totalMinedResources;

        public static float cameraSpeed = 5;

        public static float rainingAnimateSpeed = 0.1f;

        public static int messageDuration = 1000;

        public static float mapResolution = 20;

        /// <summary>
        /// Shared sprite batch; Draw opens and closes it once per frame, so every other draw call
        /// must run inside Draw.
        /// </summary>
        public static SpriteBatch spriteBatch;
        public static GraphicsDevice device;

        /// <summary>
        /// A 1x1 white pixel made in LoadContent, drawn tinted and scaled to paint solid squares.
        /// </summary>
        public static Texture2D texture;
        public static Texture2D horseTexture;
        public static Texture2D wolfTexture;
        public static Texture2D cowTexture;
        public static Texture2D sheepTexture;
        public static Texture2D berryTexture;

        public static Texture2D cloudTexture1;
        public static Texture2D cloudTexture2;
        public static Texture2D cloudTexture3;

        public static Texture2D mineTexture1;
        public static Texture2D mineTexture2;

        public static Texture2D warriorTexture1;
        public static Texture2D warriorTexture2;

        public static Texture2D factoryTexture1;
        public static Texture2D factoryTexture2;

        public static Texture2D truckTexture;

        public static Texture2D treeTexture1;
        public static Texture2D treeTexture2;
        public static Texture2D treeTexture3;
        public static Texture2D treeTexture4;

        public static Texture2D hutTexture;

        public static SpriteFont font;
        public static SpriteFont font14;
        public static SpriteFont font20;
        public static SpriteFont font30;


        /// <summary>
        /// Counts Update calls made while the game is not paused.
        /// </summary>
        public static int counter = 0;
        /// <summary>
        /// fps receives frameCounter once per second of game time, and frameCounter then starts
        /// again from zero.
        /// </summary>
        public int fps = 0;
        public int frameCounter = 0;
        public TimeSpan elapsedTime = TimeSpan.Zero;
        /// <summary>
        /// The wheel value is cumulative, so only the change between frames counts as scrolling.
        /// </summary>
        public int prevMouseWheel;
        public int mouseWheel;
        public static Random random;
        public static Vector2 mousePos;
        public static bool isMainActive = false;
        /// <summary>
        /// Stays true until a faction button is clicked; while it is true Update skips the game
        /// logic but still handles input and controls.
        /// </summary>
        public static bool paused = true;
        /// <summary>
        /// Keys that fire only on the frame they go down, using isDown and prevDown.
        /// </summary>
        public static List<KeySinglePress> singlePressKeys;
        public static GameWindow gameWindow;
        public static Camera camera;
        /// <summary>
        /// Screen point where the current right-button drag began; Update measures the drag from
        /// it.
        /// </summary>
        public Vector2 startMouse = new Vector2();
        public static float frameTime;
        public static GameTime gameTime;
        public static bool mouseDown;
        public static bool prevMouseDown;
        public static bool mouseHeld = false;

        public static bool rightMouseDown;
        public static bool prevRightMouseDown;
        public static bool rightMouseHeld = false;
        /// <summary>
        /// Camera centre recorded when the right-button drag began.
        /// </summary>
        public static Vector2 startCameraPos = new Vector2();
        /// <summary>
        /// World point shown at the centre of the screen. Update derives camera.X and camera.Y, the
        /// top-left corner, from it.
        /// </summary>
        public static Vector2 cameraPosition2D = new Vector2();

        public static Map map;

        public static Vector2 size;

        /// <summary>
        /// Tile-sized texture built in Initialize: white below the main diagonal, transparent
        /// elsewhere.
        /// </summary>
        public static Texture2D diagonalTile;

        public static MessageManager messages;
        public static ObjectManager objectManager;
        /// <summary>
        /// Start of the current XP/power interval. It uses wall-clock time, not GameTime, and
        /// updateXPtimer resets it.
        /// </summary>
        public DateTime xpTimer = DateTime.Now;
        public DateTime startRaining;
        public DateTime leveledUpTime;

        /// <summary>
        /// Every on-screen control. Update hit-tests each one in order and Draw draws each one.
        /// </summary>
        public static List<Control> controls;

        public static Team team;
        public static Team AITeam1;
        public static Team AITeam2;
        /// <summary>
        /// Shows the level-up banner. checkXP sets it; Draw clears it after levelUpDisplayTime, and
        /// placing influence clears it too.
        /// </summary>
        public Boolean leveledUp = false;
        public Boolean raining = false;
        /// <summary>
        /// Seconds spent raining; it advances only while raining and picks the cloud animation
        /// frame.
        /// </summary>
        public float elapsedRaining = 0;

        public GraphicsDeviceManager graphics;

        /// <summary>
        /// Created when a faction is chosen. checkXP enables it on each level-up and a click on it
        /// disables it again.
        /// </summary>
        public Button btnInfluence;

        /// <summary>
        /// Sets up the non-graphics state; the GraphicsDeviceManager must be created here so that
        /// Initialize can size the back buffer.
        /// </summary>
        public Bias()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            random = new Random();
            MapManager.setupResources();
            controls = new List<Control>();
            objectManager = new ObjectManager();
            team = new Team(TeamType.None);
            raining = false;
            paused = true;
            // The AI teams are chosen here, before the player has picked a faction, so the choice
            // depends on the type the player team is created with.
            if (team.teamType != TeamType.Nomads)
            {
                AITeam1 = new Team(TeamType.Nomads);
            }
            else
            {
                AITeam1 = new Team(TeamType.Nature);
            }

            if (team.teamType != TeamType.Industry)
            {
                AITeam2 = new Team(TeamType.Industry);
            }
            else
            {
                AITeam2 = new Team(TeamType.Nature);
            }

            // Enter, W and S are edge-detected in Update and passed to handleSingleKeyPress.
            singlePressKeys = new List<KeySinglePress>();
            singlePressKeys.Add(new KeySinglePress(Keys.Enter));
            singlePressKeys.Add(new KeySinglePress(Keys.W));
            singlePressKeys.Add(new KeySinglePress(Keys.S));
            // Must run after controls is created above, because setupGUI adds its buttons to that
            // list.
            setupGUI();
        }

        /// <summary>
        /// Places three 150x30 buttons on one row at y 400; their commands "nomads", "nature" and
        /// "industry" are the strings handleButtonClick matches.
        /// </summary>
        public void setupGUI()
        {
            nomadButton = new Button("Nomads", "nomads", new Vector2(450, 400), 150, 30);
            natureButton = new Button("Nature", "nature", new Vector2(650, 400), 150, 30);
            industryButton = new Button("Industry", "industry", new Vector2(850, 400), 150, 30);
            controls.Add(nomadButton);
            controls.Add(natureButton);
            controls.Add(industryButton);
        }

        /// <summary>
        /// Looks up a System.Drawing known colour by name and rebuilds it as an opaque XNA Color.
        /// An unknown name gives all-zero channels, so the result is opaque black.
        /// </summary>
        public Color getColourFromName(string colourName)
        {
            D.Color systemColour = D.Color.FromName(colourName);
            Color monoColour = Color.FromNonPremultiplied(systemColour.R, systemColour.G, systemColour.B, 255);
            return monoColour;
        }

        /// <summary>
        /// Scales a named colour so that its largest channel becomes 255 and the ratios stay the
        /// same: (100, 50, 20) gives a multiplier of 2.55 and returns (255, 127, 51). The channel
        /// must be strictly larger than both others, which also keeps the division away from zero.
        /// Ties such as grey (128, 128, 128) or black fall through to White.
        /// </summary>
        public Color getMaxBrightColour(string colourName)
        {
            Color systemColour = getColourFromName(colourName);
            float mult;
            if(systemColour.R > systemColour.G && systemColour.R > systemColour.B)
            {
                mult = 255.0f / systemColour.R;
                return Color.FromNonPremultiplied(255, (int)(systemColour.G * mult), (int)(systemColour.B * mult), 255);
            }
            if (systemColour.G > systemColour.R && systemColour.G > systemColour.B)
            {
                mult = 255.0f / systemColour.G;
                return Color.FromNonPremultiplied((int)(systemColour.R * mult), 255, (int)(systemColour.B * mult), 255);
            }
            if (systemColour.B > systemColour.G && systemColour.B > systemColour.R)
            {
                mult = 255.0f / systemColour.B;
                return Color.FromNonPremultiplied((int)(systemColour.R * mult),(int) (systemColour.G * mult), 255, 255);
            }
            return Color.White;
        }
        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {

            // XNA's base.Initialize calls LoadContent, so it must stay first: font is read by
            // MeasureString below, and the content must be loaded before MapManager.loadResources.
            base.Initialize();
            // Requests the 1600x830 back buffer and applies it before the device is captured.
            graphics.PreferredBackBufferWidth = graphicsWidth;
            graphics.PreferredBackBufferHeight = graphicsHeight;
            graphics.ApplyChanges();
            device = base.GraphicsDevice;

            Window.Title = "BIAS";

            // Fills the diagonal mask by hand. With a tile size of 4, row 0 is all transparent and
            // row 3 has pixels x = 0 to 2 white, so the lower-left triangle is opaque.
            int tileSize = Map.tileSize;
            diagonalTile = new Texture2D(base.GraphicsDevice, tileSize, tileSize);
            size = font.MeasureString("+");

            Color[] tileColours = new Color[diagonalTile.Width * diagonalTile.Height];
            diagonalTile.GetData(tileColours);
            for (int y = 0; y < tileSize; y++)
            {
                for (int x = 0; x < tileSize; x++)
                {
                    if (x < y)
                    {
                        tileColours[x + y * tileSize] = Color.White;
                    }
                    else
                    {
                        tileColours[x + y * tileSize] = Color.Transparent;
                    }
                }
            }
            diagonalTile.SetData<Color>(tileColours);


            // The camera starts over the map centre, in world units of tiles times tileSize, at a
            // zoom far enough out to show a wide area.
            camera = new Camera(new Vector2(Map.mapWidth / 2 * Map.tileSize, Map.mapHeight / 2 * Map.tileSize));
            camera.zoom = 0.156f;
            // Seeds the drag centre from the camera, because Update rebuilds camera.X and camera.Y
            // from cameraPosition2D on every active frame.
            cameraPosition2D = camera.position;
            map = new Map(Map.mapWidth, Map.mapHeight);

            // The XNA window is kept so it can be placed; Update asks IsActive and skips input
            // while another window has focus.
            gameWindow = Window;
            gameWindow.Position = new Point(0, 0);

            IsMouseVisible = true;

            messages = new MessageManager();
            MapManager.loadResources();
            map.setupTeams();

            // Subscribes the empty exit handler.
            this.Exiting += new EventHandler<EventArgs>(Bias_Exiting);

            // Places 50 animals by rejection sampling in tile units. A spot is kept only if its
            // tile's blue channel is below 250 and the tile is not Teal, so the map must hold at
            // least one such tile for the loop to end.
            for (int i = 0; i < 50; i++)
            {
                Vector2 animalPos = new Vector2(0, 0);
                bool positionOk = false;
                while (!positionOk)
                {
                    animalPos.X = (float)(random.NextDouble() * Map.mapWidth);
                    animalPos.Y = (float)(random.NextDouble() * Map.mapHeight);

                    if (map.tiles[(int)animalPos.X + (int)animalPos.Y * Map.mapWidth].B < 250)
                    {
                        if (map.tiles[(int)animalPos.X + (int)animalPos.Y * Map.mapWidth] != Color.Teal)
                        {
                            positionOk = true;
                        }
                    }
                }
                // The fractional tile coordinates become world units. A sample of (12.4, 7.9) lies
                // in tile (12, 7) and is placed at 12.4 × tileSize, 7.9 × tileSize.
                animalPos *= Map.tileSize;
                objectManager.AddObject(new Animal(animalPos));
            }

            // Places 50 mines, again by rejection sampling, only on tiles whose colour exactly
            // equals the quarry colour.
            for (int i = 0; i < 50; i++)
            {
                Vector2 minePos = new Vector2(0, 0);
                bool positionOk = false;
                while (!positionOk)
                {
                    minePos.X = (float)(random.NextDouble() * Map.mapWidth);
                    minePos.Y = (float)(random.NextDouble() * Map.mapHeight);

                    if (map.tiles[(int)minePos.X + (int)minePos.Y * Map.mapWidth] == Map.quarry.colour)
                    {
                        positionOk = true;
                    }
                }
                minePos *= Map.tileSize;
                // Each mine capacity is uniform over 2000 up to, but not including, 4000.
                float mineCapacity = (float)random.NextDouble() * 2000.0f + 2000.0f;
                objectManager.AddObject(new Mine(minePos, mineCapacity));
            }
        }

        private void Bias_Exiting(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // Any solid rectangle can be drawn by stretching and tinting this single white pixel.
            texture = new Texture2D(GraphicsDevice, 1, 1, false, SurfaceFormat.Color);
            texture.SetData(new[] { Color.White });

            // Loads the spritefonts by asset name: the default font plus the 14, 20 and 30 sizes
            // used by the HUD and banners.
            font = Content.Load<SpriteFont>("Courier New");
            font14 = Content.Load<SpriteFont>("Courier New 14");
            font20 = Content.Load<SpriteFont>("Courier New 20");
            font30 = Content.Load<SpriteFont>("Courier New 30");

            Map.grass01angle0 = Content.Load<Texture2D>("grass01-0");
            Map.grass01angle90 = Content.Load<Texture2D>("grass01-90");
            Map.grass01angle180 = Content.Load<Texture2D>("grass01-180");
            Map.grass01angle270 = Content.Load<Texture2D>("grass01-270");

            treeTexture1 = Content.Load<Texture2D>("tree 01");
            treeTexture2 = Content.Load<Texture2D>("tree 02");
            treeTexture3 = Content.Load<Texture2D>("tree 03");
            treeTexture4 = Content.Load<Texture2D>("tree 04");

            berryTexture = Content.Load<Texture2D>("berry");

            horseTexture = Content.Load<Texture2D>("horse");
            wolfTexture = Content.Load<Texture2D>("wolf");
            cowTexture = Content.Load<Texture2D>("cow");
            sheepTexture = Content.Load<Texture2D>("sheep");

            cloudTexture1 = Content.Load<Texture2D>("cloud1");
            cloudTexture2 = Content.Load<Texture2D>("cloud2");
            cloudTexture3 = Content.Load<Texture2D>("cloud3");

            mineTexture1 = Content.Load<Texture2D>("mine 01");
            mineTexture2 = Content.Load<Texture2D>("mine 02");

            warriorTexture1 = Content.Load<Texture2D>("warrior 1");
            warriorTexture2 = Content.Load<Texture2D>("warrior 2");

            factoryTexture1 = Content.Load<Texture2D>("factory 01");
            factoryTexture2 = Content.Load<Texture2D>("factory 02");

            truckTexture = Content.Load<Texture2D>("truck");

            hutTexture = Content.Load<Texture2D>("hut");
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        protected override void Update(GameTime gameTime)
        {
            // Seconds since the last Update. Object logic and Draw's cloud animation step by this
            // value.
            frameTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
            Bias.gameTime = gameTime;

            // Input handling below runs only while the game window has focus.
            isMainActive = IsActive;

            // The previous button and key states are saved before the new ones are read. A press
            // is then down-now-but-not-before, and a release is the reverse.
            prevMouseDown = mouseDown;

            prevRightMouseDown = rightMouseDown;

            for (int i = 0; i < singlePressKeys.Count; i++)
            {
                singlePressKeys[i].prevDown = singlePressKeys[i].isDown;
            }

            KeyboardState keyboardState = Keyboard.GetState();
            MouseState mouseState = Mouse.GetState();

            prevMouseWheel = mouseWheel;
            mouseWheel = mouseState.ScrollWheelValue;

            mouseDown = mouseState.LeftButton == ButtonState.Pressed;
            rightMouseDown = mouseState.RightButton == ButtonState.Pressed;
            if (isMainActive)
            {
                // Integer division turns the wheel change into zoom steps. A change of 120 gives
                // two steps of ×1.05, so zoom ×1.1025; any change smaller than 60 in either
                // direction truncates to 0 and does nothing.
                int scrollAmt = (mouseWheel - prevMouseWheel) / 60;
                if (scrollAmt > 0)
                {
                    for (int i = 0; i < scrollAmt; i++)
                    {
                        camera.zoom *= 1.05f;
                    }
                }
                else if (scrollAmt < 0)
                {
                    for (int i = 0; i < -scrollAmt; i++)
                    {
                        camera.zoom *= 0.95f;
                    }
                }
                // Only wheel zoom resets these Map counters; zooming with the keys does not.
                if (scrollAmt != 0)
                {
                    Map.ticksTotal = 0;
                    Map.drawCount = 0;
                }

                // Zoom has a floor of 0.01 and no upper limit.
                if (camera.zoom < 0.01f)
                {
                    camera.zoom = 0.01f;
                }

                // Holding either key scales the zoom by 5% on every frame, not once per press.
                if (keyboardState.IsKeyDown(Keys.OemPlus))
                {
                    camera.zoom *= 1.05f;
                }
                else if (keyboardState.IsKeyDown(Keys.OemMinus))
                {
                    camera.zoom *= 0.95f;
                }

                if (mouseDown && !prevMouseDown)
                {
                    mouseHeld = true;
                }
                if (rightMouseDown && !prevRightMouseDown)
                {
                    // Read from this frame's mouse state, because mousePos is only refreshed below.
                    startMouse = new Vector2(mouseState.X, mouseState.Y);
                    // The drag is measured from this saved centre, so the camera position does not
                    // pile up frame-to-frame errors.
                    startCameraPos = cameraPosition2D;
                    rightMouseHeld = true;
                }

                mousePos = new Vector2(mouseState.X, mouseState.Y);
                
                // The screen drag is divided by zoom to turn it into world units, and the sign is
                // reversed so the map follows the cursor. Moving the mouse 100 px right at zoom
                // 0.5 moves the centre 200 units left.
                Vector2 newCameraPos = startCameraPos;

                if (rightMouseHeld)
                {
                    newCameraPos.X += (startMouse.X - mousePos.X)/camera.zoom;
                    newCameraPos.Y += (startMouse.Y - mousePos.Y)/camera.zoom;
                    cameraPosition2D = newCameraPos;
                }

                // Turns the centre into the top-left corner. At width 1600 and zoom 0.156 the
                // corner is 1600 / 0.312, about 5128 world units, left of the centre.
                camera.X = cameraPosition2D.X - graphicsWidth/(camera.zoom * 2);
                camera.Y = cameraPosition2D.Y - graphicsHeight/(camera.zoom * 2);

                // Clicks fire on release, not on press, and not on the map under a visible control
                // that was pressed.
                if (!mouseDown && prevMouseDown)
                {
                    mouseHeld = false;
                    // Each control's mouseDown still holds the previous frame's value at this
                    // point, because it is refreshed further down. It therefore shows whether a
                    // control under the cursor was pressed just before the release.
                    if (!controls.Exists(c => c.visible && c.mouseDown))
                        handleMouseClick();
                }

                // Watering fades on every active frame, even while paused, and never goes below 0.
                // Because it runs before the rain below, a tree under the cloud gains
                // waterIncreaseRate minus waterDecayAmount per frame.
                foreach (Resource woodResource in MapManager.woodResource.resources.Values)
                {
                    if (woodResource.watered > 0)
                    {
                        woodResource.watered -= Team.waterDecayAmount;
                    }
                    if (woodResource.watered < 0)
                    {
                        woodResource.watered = 0;
                    }
                }

                // In Rain mode a left press starts the rain. It drains rainCost power on every
                // frame until the button is released or power runs out.
                if (team.teamType == TeamType.Nature && team.natureMode == NatureMode.Rain)
                {
                    if (mouseDown && !prevMouseDown)
                    {
                        startRaining = DateTime.Now;
                        raining = true;
                    }

                    if (raining)
                    {
                        team.power -= Team.rainCost;
                        // Running out of power stops the rain. If power lands exactly on 0, this
                        // frame waters nothing but the rain stays on.
                        if (team.power < 0)
                        {
                            team.power = 0;
                            raining = false;
                        }
                        if (team.power > 0)
                        {
                            // The cloud sits at the cursor's world point. Only trees on
                            // Nature-influenced tiles within rainArea world units of it gain
                            // water, capped at 1.
                            Vector2 rainPos = camera.screenToWorld(mousePos);
                            foreach (Resource woodResource in MapManager.woodResource.resources.Values)
                            {
                                // getInfluenceAtPos expects the tree to lie on the map.
                                Map.Influence influence = getInfluenceAtPos(woodResource.position);

                                if (influence == Map.Influence.Nature)
                                {
                                    float distanceFromCloud = Vector2.Distance(woodResource.position, rainPos);
                                    if (distanceFromCloud < Team.rainArea)
                                    {
                                        woodResource.watered += Team.waterIncreaseRate;
                                        if (woodResource.watered > 1)
                                        {
                                            woodResource.watered = 1;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (!mouseDown && prevMouseDown)
                    {
                        raining = false;
                    }
                }
                // Ending the drag leaves cameraPosition2D at its last dragged value.
                if (!rightMouseDown && prevRightMouseDown)
                {
                    rightMouseHeld = false;
                }
            }

            // Single-press keys are read even when the window lacks focus. Each one fires once, on
            // the frame it goes down.
            for (int i = 0; i < singlePressKeys.Count; i++)
            {
                KeySinglePress singlePressKey = singlePressKeys[i];
                
                singlePressKey.isDown = keyboardState.IsKeyDown(singlePressKey.key);
                if (singlePressKey.isDown && (singlePressKey.isDown != singlePressKey.prevDown))
                {
                    handleSingleKeyPress(singlePressKey.key,keyboardState);
                }
            }

            // Each control's previous press is saved and its hover and press flags are cleared
            // before the hit test sets them again, so a control the cursor has left reads as
            // released.
            for(int i = 0; i < controls.Count; i++)
            {
                controls[i].prevMouseDown = controls[i].mouseDown;
                controls[i].mouseOver = false;
                controls[i].mouseDown = false;
            }
            for (int i = 0; i < controls.Count; i++)
            {
                Control control = controls[i];
                // The hit rectangle is half-open: a 150-wide button at x 450 covers x 450 through
                // 599.
                if ((mousePos.X >= control.position.X
                    && mousePos.X < (control.position.X + control.width)
                    && mousePos.Y >= control.position.Y
                    && mousePos.Y < (control.position.Y + control.height)))
                {
                    control.mouseOver = true;
                    if (mouseDown)
                    {
                        control.mouseDown = true;
                    }
                }
                // The type string marks which controls can be cast to Button.
                if (controls[i].type == "Button")
                {
                    Button button = (Button)controls[i];
                    // A button click fires on the frame the button is released with the cursor
                    // still over it. Disabled or hidden buttons are skipped.
                    if (button.prevMouseDown && !button.mouseDown  && button.mouseOver && button.enabled && button.visible)
                    {
                        // The loop re-reads Count on each pass, so buttons that handleButtonClick
                        // adds are also hit-tested this frame.
                        handleButtonClick(button);
                    }
                }                
            }

            // Game logic runs only after a faction is chosen.
            if (!paused)
            {
                MapManager.addResourcesToMap();

                messages.update();
                counter++;

                updateXPtimer();

                objectManager.DoLogic(frameTime);
            }

            elapsedTime += gameTime.ElapsedGameTime;
            if (elapsedTime > TimeSpan.FromSeconds(1))
            {
                // Subtracting one second, instead of zeroing, carries any leftover time into the
                // next second.
                elapsedTime -= TimeSpan.FromSeconds(1);
                fps = frameCounter;
                frameCounter = 0;
            }

            frameCounter++;

            base.Update(gameTime);
        }

        /// <summary>
        /// Clicks are handled on button release. The cursor is shown again on every click; only
        /// "rain" hides it, because Draw puts the cloud at the cursor instead.
        /// </summary>
        public void handleButtonClick (Button button){
            IsMouseVisible = true;
            // Influence mode is set on the player's own faction, and the button stays disabled
            // until checkXP enables it on the next level-up.
            if (button.command == "influence")
            {
                if (team.teamType == TeamType.Nature)
                {
                    team.natureMode = NatureMode.PlaceInfluence;
                }
                else if(team.teamType == TeamType.Industry)
                {
                    team.industryMode = IndustryMode.PlaceInfluence;
                }
                else if(team.teamType == TeamType.Nomads)
                {
                    team.warriorMode = WarriorMode.PlaceInfluence;
                }
                btnInfluence.enabled = false;
            }
            // Mode commands are matched only for the player's faction, so a command from another
            // faction's button would do nothing.
            if (team.teamType == TeamType.Nature)
            {
                if (button.command == "tree")
                {
                    team.natureMode = NatureMode.PlaceTree;
                }
                else if (button.command == "rain")
                {
                    team.natureMode = NatureMode.Rain;
                    IsMouseVisible = false;
                }
                else if (button.command == "food")
                {
                    team.natureMode = NatureMode.PlaceFood;
                }
            }
            else if (team.teamType == TeamType.Nomads)
            {
                if (button.command == "warrior")
                {
                    
                        team.warriorMode = WarriorMode.Recruit;
                    
                }
                else if (button.command == "hut")
                {
                    
                        team.warriorMode = WarriorMode.BuildHut;
                    
                }
            }

            else if(team.teamType == TeamType.Industry)
            {
                if (button.command == "factory")
                {
                    team.industryMode = IndustryMode.PlaceBuilding;
                }
                else if(button.command == "smog")
                {
                    team.industryMode = IndustryMode.Smog;
                }
            }
            // Faction choice: the team type set here decides which mode buttons are added below.
            if (button.command == "nomads")
            {
                team.teamType = TeamType.Nomads;
            }
            else if (button.command == "nature")
            {
                team.teamType = TeamType.Nature;
            }
            else if (button.command == "industry")
            {
                team.teamType = TeamType.Industry;
            }
            if(button.command == "nomads"
                || button.command == "nature"
                || button.command == "industry")
            {
                // Hidden buttons are skipped by Update, so the faction can be chosen only once.
                nomadButton.visible = false;
                natureButton.visible = false;
                industryButton.visible = false;
                paused = false;
                // The action bar runs along y = graphicsHeight − 60. The influence button starts
                // disabled until the first level-up.
                btnInfluence = new Button("Expand Influence","influence",new Vector2(40, graphicsHeight - 60), 200, 30);
                btnInfluence.enabled = false;
                controls.Add(btnInfluence);

                if (team.teamType == TeamType.Nature)
                {
                    controls.Add(new Button("Place tree (10 power)", "tree", new Vector2(275, graphicsHeight - 60), 260, 30));
                    controls.Add(new Button("Rain", "rain", new Vector2(570, graphicsHeight - 60), 150, 30));
                    controls.Add(new Button("Place food (5 power)", "food", new Vector2(750, graphicsHeight - 60), 260, 30));
                }
                else if (team.teamType == TeamType.Industry)
                {
                    controls.Add(new Button("Place Factory (50 power)", "factory", new Vector2(275, graphicsHeight - 60), 290, 30));
                    controls.Add(new Button("Smog (5 power)", "smog", new Vector2(590, graphicsHeight - 60), 200, 30));
                }
                else if (team.teamType == TeamType.Nomads)
                {
                    controls.Add(new Button("Place Warrior (20 power)", "warrior", new Vector2(275, graphicsHeight - 60), 295, 30));
                    controls.Add(new Button("Build Hut (50 power)", "hut", new Vector2(605, graphicsHeight - 60), 240, 30));
                }
            }
        }
        /// <summary>
        /// Called on every unpaused frame. secondsDiff is the wall-clock time since the interval
        /// began; the faction blocks award XP once it passes timeBetweenXP, and the shared block at
        /// the end grants power and restarts the interval.
        /// </summary>
        public void updateXPtimer()
        {
            
            DateTime time = DateTime.Now; 
            double secondsDiff = (time - xpTimer).TotalSeconds;
            if(team.teamType == TeamType.Nature)
            {
                // Nature XP: each tree on a Nature tile gives natureXPperWood. Above 0.5 watered
                // it gives (1 + watered − 0.5) times that, so watered 0.8 gives ×1.3 and fully
                // watered gives ×1.5.
                if (secondsDiff > Team.timeBetweenXP)
                {
                    float numTrees = 0;
                    float XP = 0;
                    foreach (Resource r in MapManager.woodResource.resources.Values)
                    {
                        // The world position is truncated to a tile, and the tile is looked up in
                        // row-major order.
                        int x = (int)(r.position.X / Map.tileSize);
                        int y = (int)(r.position.Y / Map.tileSize);
                        Map.Influence influence = map.influenceMap[x + y * Map.mapWidth];
                        if (influence == Map.Influence.Nature)
                        {
                            if (r.watered > 0.5f)
                            {
                                XP += (1 + (r.watered - 0.5f)) * Team.natureXPperWood;
                            }
                            else
                            {
                                XP += Team.natureXPperWood;
                            }
                            numTrees++;
                        }
                    }
                    team.XP += XP;
                    float animalXP = 0;
                    int numAnimals = 0;
                    foreach (Object2D  a in objectManager.objects)
                    {
                        // The cast filters the object list down to animals.
                        if (a as Animal != null)
                        {
                            int x = (int)(a.position.X / Map.tileSize);
                            int y = (int)(a.position.Y / Map.tileSize);
                            Map.Influence influence = map.influenceMap[x + y * Map.mapWidth];
                            if (influence == Map.Influence.Nature)
                            {
                                animalXP += Team.natureXPperAnimal;
                                numAnimals++;
                            }
                        }
                    }
                    team.XP += animalXP;
                    // The summary messages stop once the final level, 9, is reached.
                    if (team.level < 9)
                    {
                        // The tree XP is shown rounded to a whole number and the animal XP
                        // rounded to the nearest 0.5.
                        int wXP = (int)Math.Round(XP);
                        float aXP = ((int)Math.Round(animalXP * 2)) / 2.0f;
                        // With XP 12.6 and animalXP 3.3 the message reads 13 and 3.5.
                        string XPmessage = "You got " + wXP  + " XP for your " + numTrees + " trees and " + aXP + " XP for your " + numAnimals + " animals";
                        messages.addMessage(XPmessage, Color.White, 5);
                        messages.addMessage("You gained " + (int)Team.powerGainedPerTurn + " power", Color.White, 5);
                    }
                    // Nature checks for a level-up only when XP has just been added, while
                    // Industry and Nomads check on every frame.
                    checkXP();
                }
            }
            else if(team.teamType == TeamType.Industry)
            {
                // Industry XP comes from the trucks' deliveries; it turns into levels here.
                checkXP();
            }
            else if(team.teamType == TeamType.Nomads)
            {
                if(secondsDiff > Team.timeBetweenXP)
                {
                    // Each interval adds 5 XP per warrior and 2 per hut; with 4 warriors and 2
                    // huts that is 24.
                    team.XP += team.numWarriors * 5;
                    team.XP += team.numHuts * 2;
                }
                checkXP();
            }
            // Every faction gains powerGainedPerTurn per interval, capped at maxPower. The timer
            // is reset to now, so time past timeBetweenXP is not carried over.
            if (secondsDiff > Team.timeBetweenXP)
            {
                team.power += Team.powerGainedPerTurn;
                if (team.power > Team.maxPower)
                {
                    team.power = Team.maxPower;
                }
                xpTimer = DateTime.Now;
            }
        }

        /// <summary>
        /// At most one level is gained per call. The threshold grows linearly, XPtoLevelUp +
        /// XPincreasePerLevel × level, and the excess XP is kept. The return value is true if
        /// enough XP remains for another level. btnInfluence must already exist, which holds
        /// because updateXPtimer runs only after a faction is chosen.
        /// </summary>
        public bool checkXP()
        {
            bool leveled = false;
            if (team.level < 9)
            {
                if (team.XP > Team.XPtoLevelUp + Team.XPincreasePerLevel * team.level)
                {
                    // If level is 2 and XP exceeds that level's threshold by 7, the team reaches
                    // level 3 with 7 XP.
                    team.XP -= Team.XPtoLevelUp + Team.XPincreasePerLevel * team.level;
                    team.level++;
                    btnInfluence.enabled = true;
                    // A level-up refills power and shows the banner. It also redraws the influence
                    // tiles because colourLevel changed.
                    team.power = Team.maxPower;
                    leveledUp = true;
                    leveledUpTime = DateTime.Now;
                    Bias.colourLevel = team.level / 10.0f;
                    map.generateInfluenceMapTiles();
                }

                return team.XP > Team.XPtoLevelUp + Team.XPincreasePerLevel * team.level;
            }
            else
            {
                // Level 9 is the cap: XP is held at 0, no more banners appear, and Draw shows the
                // win text.
                team.XP = 0;
                team.level = 9;
                leveledUp = false;
                return false;
            }
        }

        /// <summary>
        /// Turns a world position into its tile's influence. pos must lie on the map, because the
        /// row-major index is not bounds-checked.
        /// </summary>
        public Map.Influence getInfluenceAtPos(Vector2 pos)
        {
            int x = (int)(pos.X / Map.tileSize);
            int y = (int)(pos.Y / Map.tileSize);
            Map.Influence influence = map.influenceMap[x + y * Map.mapWidth];
            return influence;
        }

        /// <summary>
        /// Keeps the referenced value within 0 to 1, inclusive.
        /// </summary>
        public void clampColourLevel(ref float colourLevel)
        {
            if (colourLevel < 0)
            {
                colourLevel = 0;
            }
            if (colourLevel > 1)
            {
                colourLevel = 1;
            }
        }
        /// <summary>
        /// Runs on a left release that was not over a pressed control. The cursor is converted to
        /// world and tile coordinates, then an action is taken for the current faction and mode.
        /// </summary>
        public void handleMouseClick()
        {
            Vector2 worldMouse = camera.screenToWorld(mousePos);
            int tileX = (int)(worldMouse.X / Map.tileSize);
            int tileY = (int)(worldMouse.Y / Map.tileSize);
            // Off-map clicks keep influence Num and colour Black, which match no faction's
            // influence or tile test, so they do nothing.
            Map.Influence influence = Map.Influence.Num;
            
            Color colour = Color.Black;
            if (!(tileX < 0  || tileX >= Map.mapWidth || tileY < 0 || tileY >= Map.mapHeight))
            {
                influence = map.influenceMap[tileX + tileY * Map.mapWidth];
                colour = map.tiles[tileX + tileY * Map.mapWidth];
            }

            if (team.teamType == TeamType.Industry)
            {
                if (influence == Map.Influence.Industry)
                {
                    if (team.industryMode == IndustryMode.PlaceBuilding)
                    {
                        // A factory costs factoryCost and brings a truck with it, both placed at
                        // the exact click point inside Industry influence.
                        if (team.power >= Team.factoryCost)
                        {
                            team.power -= Team.factoryCost;
                            objectManager.AddObject(new Building(worldMouse));
                            objectManager.AddObject(new Truck(worldMouse));
                        }
                        else
                        {
                            messages.addMessage("Not enough power", Color.White, 5);
                        }
                    }
                }
            }
            else if (team.teamType == TeamType.Nomads)
            {
                if (influence == Map.Influence.Nomads)
                {
                    // Recruiting needs room for the warrior: numHuts × 3 must exceed numWarriors.
                    // So 2 huts allow 6 warriors and no huts allow none, and a refused click shows
                    // no message.
                    if ((team.warriorMode == WarriorMode.Recruit && team.power >= Team.warriorCost) && team.numWarriors < team.numHuts * 3)
                    {
                        team.power -= Team.warriorCost;
                        objectManager.AddObject(new WarriorSoldier(worldMouse));
                        team.numWarriors++;
                    }
                    else if (team.warriorMode == WarriorMode.BuildHut && team.power >= Team.hutCost)
                    {
                        team.power -= Team.hutCost;
                        objectManager.AddObject(new Hut(worldMouse));
                        team.numHuts++;
                    }
                }
            }
            if (team.teamType == TeamType.Nature)
            {
                if (team.natureMode == NatureMode.PlaceTree)
                {
                    // Trees and food may go only on Nature-influenced tiles coloured plain Green
                    // or forest.
                    if (influence == Map.Influence.Nature && (colour == Color.Green || colour == Map.forest.colour ))
                    {
                        if (team.power >= Team.placeTreeCost)
                        {
                            team.power -= Team.placeTreeCost;
                            int patchIndex = MapManager.getPatchIndex(tileX, tileY);
                            Resource res = new Resource(ResourceType.Wood, worldMouse.X, worldMouse.Y, patchIndex);
                            int i = 0;
                            // The Resource is built again, at most 10 more times, while its id is
                            // already a key, and it is added only if a free id was found.
                            while (MapManager.woodResource.resources.ContainsKey(res.id) && i < 10)
                            {
                                res = new Resource(ResourceType.Wood, worldMouse.X, worldMouse.Y, patchIndex);
                                i++;
                            }
                            if (!MapManager.woodResource.resources.ContainsKey(res.id))
                            {
                                MapManager.woodResource.resources.Add(res.id, res);
                                
                                // Forest spreads within woodSpreadWidth / 2 world units of the
                                // tree, that is 2 tiles, kept inside the map.
                                int woodSpreadWidth = (4 * Map.tileSize);
                                // woodSpreadWidth is 4 tiles, so spreadTiles is 2 and the scan
                                // covers up to a 5x5 block clamped to the map. Only plain Green
                                // tiles whose top-left corner lies closer than 2 tiles to the tree
                                // turn into forest.
                                int spreadTiles = woodSpreadWidth / 2 / Map.tileSize;
                                for (int y = Math.Max(tileY - spreadTiles, 0); y <= Math.Min(tileY + spreadTiles, Map.mapHeight - 1); y++)
                                {
                                    for (int x = Math.Max(tileX - spreadTiles, 0); x <= Math.Min(tileX + spreadTiles, Map.mapWidth - 1); x++)
                                    {
                                        float dist = Vector2.Distance(res.position, new Vector2(x * Map.tileSize, y * Map.tileSize));
                                        Color tileColour = map.tiles[x + y * Map.mapWidth];
                                        if (dist < woodSpreadWidth/2 && tileColour == Color.Green)
                                        {
                                            map.tiles[x + y * Map.mapWidth] = Map.forest.colour;
                                            // intTiles keeps each colour packed as R + G × 256 + B
                                            // × 65536, and it must match tiles.
                                            map.intTiles[x + y * Map.mapWidth] = Map.forest.colour.R + Map.forest.colour.G * 256 + Map.forest.colour.B * 256 * 256;
                                        }
                                    }
                                }
                                // Both overlays are rebuilt because tile colours changed.
                                map.generateDiagonalTiles();
                                map.generateInfluenceMapTiles();
                            }
                        }
                        else
                        {
                            messages.addMessage("Not enough power", Color.White, 5);
                        }
                    }
                }
                else if (team.natureMode == NatureMode.PlaceFood)
                {
                    if (influence == Map.Influence.Nature && (colour == Color.Green || colour == Map.forest.colour))
                    {
                        if (team.power >= Team.placeFoodCost)
                        {
                            team.power -= Team.placeFoodCost;
                            int patchIndex = MapManager.getPatchIndex(tileX, tileY);
                            Resource res = new Resource(ResourceType.Food, worldMouse.X, worldMouse.Y, patchIndex);
                            int i = 0;
                            while (MapManager.foodResource.resources.ContainsKey(res.id) && i < 10)
                            {
                                res = new Resource(ResourceType.Food, worldMouse.X, worldMouse.Y, patchIndex);
                                i++;
                            }
                            if (!MapManager.foodResource.resources.ContainsKey(res.id))
                            {
                                MapManager.foodResource.resources.Add(res.id, res);
                            }
                        }
                        else
                        {
                            messages.addMessage("Not enough power", Color.White, 5);
                        }
                    }
                }
            }
            // Power never stays below zero after a click.
            if (team.power <= 0)
            {
                team.power = 0;
            }
            // Placing influence needs a click inside the team's own influence. Every tile whose
            // top-left corner lies within newInfluenceSize tiles of the click becomes that team's.
            // A click anywhere else leaves the mode set and the button disabled.
            if ((team.teamType == TeamType.Nature && team.natureMode == NatureMode.PlaceInfluence)
                || ((team.teamType == TeamType.Industry && team.industryMode == IndustryMode.PlaceInfluence)
                || ((team.teamType == TeamType.Nomads && team.warriorMode == WarriorMode.PlaceInfluence))))
            {
                Map.Influence teamInfluence = Map.Influence.Num;
                if (team.teamType == TeamType.Nature)
                {
                    teamInfluence = Map.Influence.Nature;
                }
                else if (team.teamType == TeamType.Industry)
                {
                    teamInfluence = Map.Influence.Industry;
                }
                else if (team.teamType == TeamType.Nomads)
                {
                    teamInfluence = Map.Influence.Nomads;
                }
                if (influence == teamInfluence)
                {
                    // The whole map is scanned, not only the area near the click.
                    for (int y = 0; y < Map.mapHeight; y++)
                    {
                        for (int x = 0; x < Map.mapWidth; x++)
                        {
                            float dist = Vector2.Distance(worldMouse, new Vector2(x * Map.tileSize, y * Map.tileSize));
                            if (dist < Team.newInfluenceSize * Map.tileSize)
                            {
                                map.influenceMap[x + y * map.width] = teamInfluence;
                                map.setInfluenceForTile(x,y);
                            }
                        }
                    }
                    // Placing influence hides the level-up banner and returns the team to its
                    // normal mode.
                    leveledUp = false;
                    map.generateInfluenceMapTiles();
                    team.resetMode();
                }
            }
        }

        public void handleSingleKeyPress(Keys key, KeyboardState keyboardState)
        {

        }

        /// <summary>
        /// Pads with trailing spaces up to length. "abc" with 5 gives "abc  ", and text already
        /// that long or longer comes back unchanged.
        /// </summary>
        public string padText(string text, int length)
        {
            string padding = "";
            for (int i = 0; i < length - text.Length; i++)
            {
                padding += " ";
            }
            return text + padding;
            
        }

            /// <summary>
            /// This is called when the game should draw itself.
            /// </summary>
            /// <param name="gameTime">Provides a snapshot of timing values.</param>
            protected override void Draw(GameTime gameTime)
        {
            // Everything is drawn in one Begin/End pass, back to front: map, trees, food, objects,
            // then messages, HUD, controls, the cloud, help text and banners on top.
            GraphicsDevice.Clear(Color.Blue);
            spriteBatch.Begin();

            map.draw();

            foreach (Resource woodResource in MapManager.woodResource.resources.Values)
            {
                woodResource.draw();
            }

            foreach (Resource foodResource in MapManager.foodResource.resources.Values)
            {
                foodResource.draw();
            }

            objectManager.DrawObjects();

            float y1 = 80;
            // Messages stack downward from y 80, 30 pixels apart, centred on the screen.
            for (int i = 0; i < messages.size(); i++)
            {
                DrawUtil.drawCentredText(messages[i].text, new Vector2(graphicsWidth / 2, y1 + i*30), Color.White);
            }

            // The HUD appears only once a faction is chosen. The level shown is level + 1, so the
            // final level 9 displays as 10.
            if(team.teamType != TeamType.None) { 
                string teamText = "";
                if(team.teamType == TeamType.Nature) { 
                    teamText = "Nature (Orange)";
                } else if(team.teamType == TeamType.Nomads) {
                    teamText = "Nomads (Gray)";
                } else if(team.teamType == TeamType.Industry) {
                    teamText = "Industry (Red)";
                }
                DrawUtil.drawCentredText(teamText, new Vector2(graphicsWidth / 2, 20), Color.White);

                DrawUtil.drawCentredText("Level " + (team.level+1).ToString(), new Vector2(170, 20), Color.White,font14);

                DrawUtil.drawText("XP", new Vector2(20, 38), Color.White,font14);

                // The XP text shows truncated whole numbers over the current level's threshold.
                int XP = (int)team.XP;
                int XPneeded = (int)(Team.XPtoLevelUp + Team.XPincreasePerLevel * team.level);
                // The grey bar is drawn full as the background, then the XP fill is drawn on top.
                DrawUtil.drawAmountBar(new Vector2(70, 48), Team.maxPower, Team.maxPower, 200, 20, Color.FromNonPremultiplied(64, 64, 64, 255));
                DrawUtil.drawAmountBar(new Vector2(70, 48), team.XP, XPneeded, 200, 20, Color.Green);
                DrawUtil.drawCentredText(XP + "/" + XPneeded, new Vector2(170, 50), Color.White, font14);

                DrawUtil.drawText("Power", (new Vector2(1080, 8)), Color.White,font14);
                DrawUtil.drawAmountBar(new Vector2(1170, 20), Team.maxPower, Team.maxPower, 300, 20, Color.FromNonPremultiplied(64, 64, 64, 255));
                DrawUtil.drawAmountBar(new Vector2(1170, 20), team.power, Team.maxPower, 300, 20, Color.White);

            }

            // Only Nature's modes get a mode caption.
            string mode = "";
            if (team.teamType == TeamType.Nature)
            {
                if (team.natureMode == NatureMode.PlaceTree)
                {
                    mode = "Place tree";
                }
                else if(team.natureMode == NatureMode.Rain)
                {
                    mode = "Rain";
                }
                else if (team.natureMode == NatureMode.PlaceFood)
                {
                    mode = "Place food";
                }
                else if (team.natureMode == NatureMode.PlaceInfluence)
                {
                    mode = "Place influence";
                }
            }

            DrawUtil.drawCentredText(mode, new Vector2(graphicsWidth / 2, 50), Color.White);
            for (int i = 0; i < controls.Count; i++)
            {
                controls[i].draw();
            }

            // In Rain mode the cloud follows the cursor. elapsedRaining / 0.1 picks one of three
            // frames, so 0.25 s gives 2 and cloud3. The animation holds still when no rain is
            // falling.
            if (team.teamType == TeamType.Nature && team.natureMode == NatureMode.Rain)
            {
                if (raining)
                {
                    elapsedRaining += frameTime;
                }
                int animFrame = (int)(elapsedRaining / rainingAnimateSpeed) % 3;
                Texture2D cloudTexture = null;
                if (animFrame == 0)
                {
                    cloudTexture = cloudTexture1;
                }
                else if(animFrame == 1)
                {
                    cloudTexture = cloudTexture2;
                }
                else if (animFrame == 2)
                {
                    cloudTexture = cloudTexture3;
                }
                // The cloud is drawn in screen space but scaled by zoom, and it is shifted up and
                // left by a zoomed offset so it hangs over the cursor.
                spriteBatch.Draw(cloudTexture, mousePos - new Vector2(cloudTexture1.Width / 2,65) * camera.zoom, null, Color.White, 0, Vector2.Zero, camera.zoom, SpriteEffects.None, 0);
            }

            float guiX = 320;
            float guiY = 0;
            if (team.teamType == TeamType.Nature)
            {
                DrawUtil.drawText("Expand Nature's influence", new Vector2(graphicsWidth - guiX, 50), Color.White, font14);
                DrawUtil.drawText("Trees", new Vector2(graphicsWidth - guiX, guiY + 100), Color.White, font20);
                DrawUtil.drawText("Each tree in your area", new Vector2(graphicsWidth - guiX, guiY + 160), Color.White, font14);
                DrawUtil.drawText("gives 0.5 XP", new Vector2(graphicsWidth - guiX, guiY + 190), Color.White, font14);
                DrawUtil.drawText("The more watered a tree is", new Vector2(graphicsWidth - guiX, guiY + 250), Color.White, font14);
                DrawUtil.drawText("the more XP it gives", new Vector2(graphicsWidth - guiX, guiY + 280), Color.White, font14);
                DrawUtil.drawText("Watered trees give up to", new Vector2(graphicsWidth - guiX, guiY + 340), Color.White, font14);
                DrawUtil.drawText("50% more XP", new Vector2(graphicsWidth - guiX, guiY + 370), Color.White, font14);
                DrawUtil.drawText("Animals", new Vector2(graphicsWidth - guiX, guiY + 430), Color.White, font20);
                DrawUtil.drawText("Each animal in your area", new Vector2(graphicsWidth - guiX, guiY + 490), Color.White, font14);
                DrawUtil.drawText("gives 0.5 XP", new Vector2(graphicsWidth - guiX, guiY + 520), Color.White, font14);
                DrawUtil.drawText("Place food to", new Vector2(graphicsWidth - guiX, guiY + 580), Color.White, font14);
                DrawUtil.drawText("attract animals", new Vector2(graphicsWidth - guiX, guiY + 610), Color.White, font14);
                
            }
            else if (team.teamType == TeamType.Industry)
            {
                DrawUtil.drawText("Expand Industry's influence", new Vector2(graphicsWidth - guiX, 50), Color.White, font14);
            }
            else if(team.teamType == TeamType.Nomads)
            {
                // Nomad population is shown against hut capacity, three warriors per hut.
                int pop = team.numWarriors;
                int max = team.numHuts * 3;
                DrawUtil.drawCentredText("Population: " + pop + "/" + max,500, 20, Color.White);
                DrawUtil.drawText("Expand Warrior's influence", new Vector2(graphicsWidth - guiX, 50), Color.White, font14);
                DrawUtil.drawText("Huts", new Vector2(graphicsWidth - guiX, guiY + 90), Color.White, font20);
                DrawUtil.drawText("Build huts to house", new Vector2(graphicsWidth - guiX, guiY + 120), Color.White, font14);
                DrawUtil.drawText("warriors (3 per hut).", new Vector2(graphicsWidth - guiX, guiY + 140), Color.White, font14);
                DrawUtil.drawText("Each hut generates 2xp.", new Vector2(graphicsWidth - guiX, guiY + 160), Color.White, font14);
                DrawUtil.drawText("Warriors", new Vector2(graphicsWidth - guiX, guiY + 190), Color.White, font20);
                DrawUtil.drawText("Kill animals and mine", new Vector2(graphicsWidth - guiX, guiY + 220), Color.White, font14);
                DrawUtil.drawText("resources. Each warrior", new Vector2(graphicsWidth - guiX, guiY + 240), Color.White, font14);
                DrawUtil.drawText("generates 5xp.", new Vector2(graphicsWidth - guiX, guiY + 260), Color.White, font14);
                DrawUtil.drawText("Animals", new Vector2(graphicsWidth - guiX, guiY + 290), Color.White, font20);
                DrawUtil.drawText("Each animal killed produces", new Vector2(graphicsWidth - guiX, guiY + 320), Color.White, font14);
                DrawUtil.drawText("100XP and 100 Power", new Vector2(graphicsWidth - guiX, guiY + 340), Color.White, font14);
                DrawUtil.drawText("Mines", new Vector2(graphicsWidth - guiX, guiY + 370), Color.White, font20);
                DrawUtil.drawText("Each miner generates 1XP/s", new Vector2(graphicsWidth - guiX, guiY + 400), Color.White, font14);
            }

            // The banner clears itself from Draw once levelUpDisplayTime seconds have passed since
            // the level-up.
            if (leveledUp)
            {
                DrawUtil.drawCentredText("You have leveled up", new Vector2(graphicsWidth/2, graphicsHeight/2 - 40), Color.White,font20);
                DrawUtil.drawCentredText("You can now expand influence",new Vector2(graphicsWidth / 2, graphicsHeight / 2 + 10), Color.White,font20);
                DrawUtil.drawCentredText("Click anywhere inside the border of your influence", new Vector2(graphicsWidth / 2, graphicsHeight / 2 + 60), Color.White,font20);
                DateTime now = DateTime.Now;
                double display = (now - leveledUpTime).TotalSeconds;
                if (display > levelUpDisplayTime)
                {
                    leveledUp = false;
                }
            }
            // Level 9 is the final level and shows the win text.
            if (team.level == 9)
            {
                DrawUtil.drawCentredText("Congratulations!", new Vector2(graphicsWidth / 2, graphicsHeight / 2 - 40), Color.White, font20);
                DrawUtil.drawCentredText("You won as " + team.teamType,new Vector2(graphicsWidth / 2, graphicsHeight / 2 + 10), Color.White, font20);
            }

            if (team.teamType != TeamType.None)
            {
                DrawUtil.drawText("Hold right mouse button", new Vector2(1150, graphicsHeight - 90), Color.White, font20);
                DrawUtil.drawText("to move around", new Vector2(1210, graphicsHeight - 60), Color.White, font20);
            }
            spriteBatch.End();

            base.Draw(gameTime);
        }

        /// <summary>
        /// Draws food as solid squares of the pixel texture scaled to Resource.width × zoom. World
        /// positions become screen positions by scaling both the position and the camera corner by
        /// zoom.
        /// </summary>
        public void drawFood(ResourceManager resourceManager)
        {

            float camX = camera.X * camera.zoom;
            float camY = camera.Y * camera.zoom;
            float sizeX = Resource.width * camera.zoom;

            foreach (System.Collections.DictionaryEntry r in resourceManager.resources)
            {
                Resource res = (Resource)r.Value;

                float posX = res.position.X * camera.zoom - camX;
                float posY = res.position.Y * camera.zoom - camY;

                        // A square is drawn only if its top-left corner is on screen, so squares
                        // at the left or top edge are skipped whole.
                        if (posX >= 0
                            && posX <= graphicsWidth
                            && posY >= 0
                            && posY <= graphicsHeight)
                        {
                            spriteBatch.Draw(texture, new Vector2(posX, posY), null, res.colour, 0, Vector2.Zero, sizeX, SpriteEffects.None, 0);
                        }
            }

        }

        /// <summary>
        /// Screen-space test with inclusive edges: a point exactly at x 1600 or y 830 counts as in
        /// bounds.
        /// </summary>
        public static bool isInBounds(Vector2 position)
        {
            if (position.X < 0)
            {
                return false;
            }
            if (position.X > graphicsWidth)
            {
                return false;
            }
            if (position.Y < 0)
            {
                return false;
            }
            if (position.Y > graphicsHeight)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
