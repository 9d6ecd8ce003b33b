using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;


namespace Blocks_On_A_Plane {
	/// <summary>
	/// The screen manager is a component which manages one or more GameScreen
	/// instances. It maintains a stack of screens, calls their Update and Draw
	/// methods at the appropriate times, and automatically routes input to the
	/// topmost active screen.
	/// </summary>
	public class ScreenManager : DrawableGameComponent {
		#region Fields
		List<GameScreen> screens = new List<GameScreen>();
		/// <summary>
		/// Working copy rebuilt each Update. RemoveScreen also removes from it, so a screen removed
		/// mid-update is not updated afterwards.
		/// </summary>
		List<GameScreen> screensToUpdate = new List<GameScreen>();

		InputState input = new InputState();

		SpriteBatch spriteBatch;
		SpriteFont font;
		SpriteFont hudFont;
		public Texture2D blankTexture;

		BasicEffect basicEffect;
		Texture2D sketchTexture; //Texture2D used for post process sketch effect.

		Effect postprocessEffect; //Effect used for post processing.
		Effect cartoonEffect; //Effect used for cartoon effect.
		RenderTarget2D sceneRenderTarget; //Texture of rendered 3d scene.


		Random random = new Random();

		bool isInitialized;

		bool traceEnabled;

		private SaveLoadManager saveLoadManager;
		private SoundManager soundManager;
		private TextureManager textureManager;
		private CameraManager cameraManager;
		private ColorSettings colorSettings;

		/// <summary>
		/// In a 1280x720 frame this leaves 32 px left and right and 18 px top and bottom (32 + 1216
		/// + 32, 18 + 684 + 18). WindowsBackground shows in that margin.
		/// </summary>
		Rectangle gameRectangle
			= new Rectangle(32, 18, 1216, 684);

		private bool isGameplayPaused;
		private int halfScreenWidth;
		private int halfScreenHeight;

		public bool IsGameplayPaused {
			get { return isGameplayPaused; }
			set { isGameplayPaused = value; }
		} //end IsGameplayPaused

		public SpriteBatch SpriteBatch {
			get { return spriteBatch; }
		} //end spriteBatch

		public SpriteFont MenuFont {
			get { return font; }
		} //end Font

		public SpriteFont HudFont {
			get { return hudFont; }
		} //end HudFont

		public SaveLoadManager SaveLoadManager {
			get { return saveLoadManager; }
		} //end SaveLoadManager

		public SoundManager SoundManager {
			get { return soundManager; }
		} //end SoundManager

		public TextureManager TextureManager {
			get { return textureManager; }
		} //end TextureManager

		public CameraManager CameraManager {
			get { return cameraManager; }
		} //end CameraManager

		public ColorSettings ColorSettings {
			get { return colorSettings; }
		} //end ColorSettings

		public Random Random {
			get { return random; }
		} //end Random

		public BasicEffect BasicEffect {
			get { return basicEffect; }
		} //end BasicEffect

		public bool TraceEnabled {
			get { return traceEnabled; }
			set { traceEnabled = value; }
		} //end TraceEnabled
		
		public int HalfScreenWidth {
			get { return halfScreenWidth; }
		} //end HalfScreenWidth
		public int HalfScreenHeight {
			get { return halfScreenHeight; }
		} //end HalfScreenHeight
		#endregion

		#region Initialization
		/// <summary>
		/// Constructs a new screen manager component.
		/// </summary>
		public ScreenManager(Game game)
			: base(game) {
			//Disable touch gestures.
			TouchPanel.EnabledGestures = GestureType.None;
		} //end constructor


		/// <summary>
		/// Initializes the screen manager component.
		/// </summary>
		public override void Initialize () {
			base.Initialize();

			// Set after base.Initialize, which runs LoadContent. Screens added before this point
			// load in LoadContent's loop, and later ones load in AddScreen.
			isInitialized = true;
		} //end Initialize


		/// <summary>
		/// Load your graphics content.
		/// </summary>
		protected override void LoadContent () {
			// Load content belonging to the screen manager.
			ContentManager content = Game.Content;

			spriteBatch = new SpriteBatch(GraphicsDevice);
			basicEffect = new BasicEffect(GraphicsDevice);

			font = content.Load<SpriteFont>("fonts\\MenuFont");
			hudFont = content.Load<SpriteFont>("fonts\\HudFont");

			blankTexture = content.Load<Texture2D>("textures\\blank");

			//Load effects.
			postprocessEffect = content.Load<Effect>("Effects\\PostprocessEffect");
			cartoonEffect = content.Load<Effect>("Effects\\CartoonEffect");

			sketchTexture = content.Load<Texture2D>("Effects\\SketchTextureHighRes");

			//Create render target for scene.
			PresentationParameters pp = Game.GraphicsDevice.PresentationParameters;

			// Matches the back buffer size and formats, including depth-stencil, so screens drawn
			// into it keep depth testing.
			sceneRenderTarget = new RenderTarget2D(GraphicsDevice, pp.BackBufferWidth,
				pp.BackBufferHeight, false, pp.BackBufferFormat, pp.DepthStencilFormat);

			//Store screen width.
			halfScreenWidth = GraphicsDevice.Viewport.Width / 2;
			halfScreenHeight = GraphicsDevice.Viewport.Height / 2;

			//Gameplay is not paused by default.
			isGameplayPaused = false;

			//Load color schemes.
			colorSettings = new ColorSettings();

			//Create screen managers.
			textureManager = new TextureManager(this);

			//Set up sound manager.
			saveLoadManager = new SaveLoadManager(this);
			soundManager = new SoundManager(this);

			//Set up camera.
			cameraManager = new CameraManager(this);

			// Tell each of the screens to load their content.
			foreach (GameScreen screen in screens) {
				// Screens load after the managers are created because their LoadContent reads
				// them; ControllerOptionsScreen reads SaveGameData.
				screen.LoadContent();
			}

			//Add random background music.
			soundManager.PlayRandomBackgroundMusic();
		} //end LoadConten


		/// <summary>
		/// Unload your graphics content.
		/// </summary>
		protected override void UnloadContent () {
			//Dispose the scene render target, if it exists.
			if (sceneRenderTarget != null) {
				sceneRenderTarget.Dispose();
				sceneRenderTarget = null;
			}

			// Tell each of the screens to unload their content.
			foreach (GameScreen screen in screens) {
				screen.UnloadContent();
			}
		} //end UnloadContent
		#endregion
		
		#region Update and Draw and Trace
		/// <summary>
		/// Allows each screen to run logic.
		/// </summary>
		public override void Update (GameTime gameTime) {
			//Read the keyboard and gamepad.
			input.Update();

			//Update camera.
			cameraManager.Update(gameTime);

			//Update sounds.
			soundManager.Update(gameTime);

			// Make a copy of the master screen list, to avoid confusion if
			// the process of updating one screen adds or removes others.
			screensToUpdate.Clear();

			foreach (GameScreen screen in screens)
				screensToUpdate.Add(screen);

			// While the game window is inactive, no screen receives input.
			bool otherScreenHasFocus = !Game.IsActive;
			bool coveredByOtherScreen = false;

			// Loop as long as there are screens waiting to be updated.
			while (screensToUpdate.Count > 0) {
				// Pop the topmost screen off the waiting list.
				GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];

				// Screens are taken from the top of the stack down.
				screensToUpdate.RemoveAt(screensToUpdate.Count - 1);

				// Update the screen.
				screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

				// Only the first screen found that is transitioning on or active gets input. Any
				// non-popup marks all screens below it as covered.
				if (screen.ScreenState == ScreenState.TransitionOn ||
					screen.ScreenState == ScreenState.Active) {
					// If this is the first active screen we came across,
					// give it a chance to handle input.
					if (!otherScreenHasFocus) {
						screen.HandleInput(input);

						otherScreenHasFocus = true;
					}

					// If this is an active non-popup, inform any subsequent
					// screens that they are covered by it.
					if (!screen.IsPopup)
						coveredByOtherScreen = true;
				}
			}

			// Print debug trace?
			if (traceEnabled)
				TraceScreens();
		} //end Update


		/// <summary>
		/// Prints a list of all the screens, for debugging.
		/// </summary>
		void TraceScreens () {
			List<string> screenNames = new List<string>();

			foreach (GameScreen screen in screens)
				screenNames.Add(screen.GetType().Name);
		} //end TraceScreens


		/// <summary>
		/// Tells each screen to draw itself.
		/// </summary>
		public override void Draw (GameTime gameTime) {
			//Render the screen off-screen.
			GraphicsDevice.SetRenderTarget(sceneRenderTarget);
			GraphicsDevice.Clear(colorSettings.Background);

			//Set the technique base on what screen is active.
			cartoonEffect.CurrentTechnique = cartoonEffect.Techniques["Toon"];

			// Drawn bottom to top so later screens paint over earlier ones.
			foreach (GameScreen screen in screens) {
				if (screen.ScreenState == ScreenState.Hidden)
					continue;

				screen.Draw(gameTime, ref cartoonEffect);
			}

			//Set render target to the screen.
			GraphicsDevice.SetRenderTarget(null);
			GraphicsDevice.Clear(colorSettings.WindowsBackground);

			//Set parameters for the postprocess effect.
			EffectParameterCollection parameters = postprocessEffect.Parameters;

			parameters["SketchThreshold"].SetValue(0.2f);
			parameters["SketchBrightness"].SetValue(0.5f);
			parameters["SketchTexture"].SetValue(sketchTexture);

			//Export variables.
			int sceneResWidth = sceneRenderTarget.Width;
			int sceneResHeight = sceneRenderTarget.Height;

			Vector2 resolution = new Vector2(sceneResWidth, sceneResHeight);
			parameters["EdgeWidth"].SetValue(0.5f);
			parameters["EdgeIntensity"].SetValue(0.3f);
			parameters["ScreenResolution"].SetValue(resolution);

			//Set technique.
			string technique = "EdgeDetectColorSketch";
			postprocessEffect.CurrentTechnique = postprocessEffect.Techniques[technique];

			//Draw with effect on the scene render target.
			spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Opaque);

			postprocessEffect.CurrentTechnique.Passes[0].Apply();

			// The full-size scene is scaled down into gameRectangle.
			spriteBatch.Draw(sceneRenderTarget, gameRectangle, Color.White);

			spriteBatch.End();
		} //end Draw
		#endregion
		
		#region Public Methods
		/// <summary>
		/// Adds a new screen to the screen manager.
		/// </summary>
		public void AddScreen (GameScreen screen, PlayerIndex? controllingPlayer) {
			screen.ControllingPlayer = controllingPlayer;
			screen.ScreenManager = this;
			screen.IsExiting = false;

			// If we have a graphics device, tell the screen to load content.
			if (isInitialized) {
				// Content is loaded before the screen joins the list, so it is never updated or
				// drawn unloaded.
				screen.LoadContent();
			}

			screens.Add(screen);

			// Gestures always follow the most recently added screen.
			TouchPanel.EnabledGestures = screen.EnabledGestures;
		} //end AddScreen


		/// <summary>
		/// Removes a screen from the screen manager. You should normally
		/// use GameScreen.ExitScreen instead of calling this directly, so
		/// the screen can gradually transition off rather than just being
		/// instantly removed.
		/// </summary>
		public void RemoveScreen (GameScreen screen) {
			// If we have a graphics device, tell the screen to unload content.
			if (isInitialized)
				screen.UnloadContent();

			screens.Remove(screen);
			screensToUpdate.Remove(screen);

			// if there is a screen still in the manager, update TouchPanel
			// to respond to gestures that screen is interested in.
			if (screens.Count > 0) {
				// When the stack empties, the last screen's gestures stay enabled.
				TouchPanel.EnabledGestures = screens[screens.Count - 1].EnabledGestures;
			}
		} //end RemoveScreen


		/// <summary>
		/// Expose an array holding all the screens. We return a copy rather
		/// than the real master list, because screens should only ever be added
		/// or removed using the AddScreen and RemoveScreen methods.
		/// </summary>
		public GameScreen[] GetScreens () {
			return screens.ToArray();
		} //end GetScreens


		/// <summary>
		/// Helper draws a translucent black fullscreen sprite, used for fading
		/// screens in and out, and for darkening the background behind popups.
		/// </summary>
		public void FadeBackBufferToBlack (float alpha) {
			Viewport viewport = GraphicsDevice.Viewport;

			// The alpha scales black, so 0 draws nothing and 1 covers the whole viewport.
			spriteBatch.Begin();

			spriteBatch.Draw(blankTexture,
				new Rectangle(0, 0, viewport.Width, viewport.Height),
				Color.Black * alpha);

			spriteBatch.End();
		} //end FadeBackBufferToBlack
		#endregion
	} //end ScreenManager
} //end namespace
