using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using zalveVo;

namespace Blocks_On_A_Plane
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class BlocksOnAPlane : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;

        ScreenManager screenManager;

        public GraphicsDeviceManager Graphics
        {
            get { return graphics; }
        }

        // TouchStuff
        public TouchLocation? touchLocation;
        
        public BlocksOnAPlane()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            // Requests a 1280x720 landscape back buffer.
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // Initialize the GamerServices (live) component.
            Components.Add(new GamerServicesComponent(this));

            // Initialize the VibrationManager.
            Components.Add(new VibrationManager(this));

            // Initialize the Screen Manager.
            screenManager = new ScreenManager(this);
            // Registered as a component so base.Update and base.Draw run the screens.
            Components.Add(screenManager);

            // Initialize the Screens.
            screenManager.AddScreen(new BackgroundScreen(), null);
            screenManager.AddScreen(new TitleScreen() as GameScreen, null);

            // Must come after the components are added, since it initializes every registered
            // component.
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
        
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {

        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Touch is polled once per frame, before base.Update, so components see this frame's
            // touch.
            TouchCollection tc = TouchPanel.GetState();

            // Only a single finger is tracked. No touch, or several at once, clears touchLocation.
            if (tc.Count == 1)
            {
                touchLocation = tc[0];
            }
            else
            {
                touchLocation = null;
            }

            base.Update(gameTime);
        }
    }
}
