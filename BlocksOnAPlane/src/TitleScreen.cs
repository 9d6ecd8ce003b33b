/*
 * Runs the animated title screen and the sign-in step before the main menu. LoadContent scatters
 * 30 textured puzzle sprites, and Update moves each one left or right, reversing it once its
 * bounds leave the camera frustum. Draw fades the sprites, the title and a pulsing "Press Start"
 * in and out with the transition. A Start press from any player records that player in static
 * state and hooks the sign-in and sign-out events once. It then opens the main menu for a
 * signed-in non-guest, or a message box that offers sign-in or continuing without saving. When the
 * recorded player signs in or out, a fresh title screen is loaded.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace Blocks_On_A_Plane
{
    class TitleScreen : GameScreen
    {
        #region Variables
        private List<Cloud> clouds = new List<Cloud>();
        string startGame = "Press Start";
        #region Settings
        /// <summary>
        /// These are half of the 1148x98 title rectangle, so the title is centred on titlePosition.
        /// </summary>
        private const int hPad = 574;
        private const int vPad = 49;
        #endregion
        #region Float Variables
        /// <summary>
        /// A phase in radians that drives the pulse of the start text.
        /// </summary>
        private float totalTime = 0;
        #endregion
        #region 3D Rendering Variables
        BasicEffect basicEffect;
        #endregion
        /// <summary>
        /// Static, so it outlives each TitleScreen instance. The sign-in handlers are subscribed
        /// only once even though sign-in and sign-out create new title screens. Those delegates
        /// stay bound to the instance that subscribed them.
        /// </summary>
        private static bool isInitialized = false;
        /// <summary>
        /// Static so the event handlers and message box callbacks can still see which player
        /// pressed Start.
        /// </summary>
        private static PlayerIndex StaticControllingPlayer;
        #endregion

        #region Initialization
        public TitleScreen()
        {
            Initialize();
        }

        private void Initialize()
        {
            EnabledGestures = GestureType.Tap;
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void LoadContent()
        {
            basicEffect = ScreenManager.BasicEffect;

            // Add the floating puzzles
            for (int i = 0; i < 30; i++)
            {
                // The ranges are X from -20 to 20, Z from -20 to -10 and Y from -5 to 15. For
                // example, NextDouble 0.5 gives X 0, Z -15 and Y 5.
                float randomX = ((float)ScreenManager.Random.NextDouble() * 40.0f) - 20.0f;
                float randomZ = ((float)ScreenManager.Random.NextDouble() * 10.0f) - 20.0f;
                float randomY = ((float)ScreenManager.Random.NextDouble() * 20.0f) - 5.0f;
                // The loop index doubles as the texture index, so FloatingPuzzles must hold at
                // least 30 entries.
                AddFloatingPuzzle(new Vector3(randomX, randomY, randomZ), i);
            }
            base.LoadContent();
        }
        #endregion

        #region Handle Input
        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            // The title screen only accepts the start button from any player
            if (input.IsPressStart(null, out playerIndex))
            {
                // Assign the current player for later use
                StaticControllingPlayer = playerIndex;

                // Add event handlers (only once)
                if (!isInitialized)
                {
                    SignedInGamer.SignedOut += new EventHandler<SignedOutEventArgs>(PlayerSignOut);
                    SignedInGamer.SignedIn += new EventHandler<SignedInEventArgs>(PlayerSignIn);
                    isInitialized = true;
                }

                // Find the signed in gamer and continue to the main menu
                SignedInGamer player = Gamer.SignedInGamers[playerIndex];
                if (player != null && !player.IsGuest)
                {
                    // This player is signed in, so we should initialize save/load now, so it can be used from various screens
                    ScreenManager.SaveLoadManager.InitializeDataDevice(playerIndex);

                    // We are signed in, so continue to the main menu
                    ScreenManager.AddScreen(new MainMenuScreen(), playerIndex);
                }
                else
                {
                    SignInMessageBox();
                }

                // Play Sound
                ScreenManager.SoundManager.PlayAdvanceScreen();
            }
        }
        #endregion

        #region Update
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Sprites freeze while the game window is inactive or another screen covers this one.
            if (ScreenManager.Game.IsActive && !coveredByOtherScreen)
            {
                BoundingFrustum frustum = new BoundingFrustum(ScreenManager.CameraManager.GetActiveCamera().view * ScreenManager.CameraManager.GetActiveCamera().projection);

                // Move the pieces
                for (int i = 0; i < clouds.Count; i++)
                {
                    clouds[i].Update(gameTime);
                    BoundingBox cloudBounding = clouds[i].GetBoundingBox();

                    // A false result means the box lies wholly outside the view, so the sprite
                    // turns back and stays roughly on screen.
                    if (!frustum.Intersects(cloudBounding))
                    {
                        clouds[i].ReverseDirection();
                    }
                }
            }
        }
        #endregion
        #region Draw
        public override void Draw(GameTime gameTime, ref Effect effect)
        {
            Draw(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.MenuFont;
            GraphicsDevice graphicsDevice = ScreenManager.GraphicsDevice;

            // The phase advances 2 radians per second and wraps at 2π to keep the float small.
            // |sin| therefore pulses once every π/2 seconds, about 1.57 s.
            totalTime += (float)gameTime.ElapsedGameTime.TotalSeconds * 2;

            if (totalTime > MathHelper.TwoPi)
            {
                totalTime -= MathHelper.TwoPi;
            }

            // Squared for easing. At TransitionPosition 0.5 it is 0.25, so sprites get 7.5 units
            // of offset, the title rises by a quarter of 0.3 * HalfScreenHeight, and the start
            // text drops by a quarter of HalfScreenHeight.
            double piece1Bounce = Math.Pow(TransitionPosition, 2.0);

            graphicsDevice.BlendState = BlendState.AlphaBlend;
            // DepthRead tests against depth without writing it, so overlapping alpha-blended
            // sprites don't hide each other through depth.
            graphicsDevice.DepthStencilState = DepthStencilState.DepthRead;
            graphicsDevice.SamplerStates[0] = SamplerState.PointClamp;

            // Draw the pieces
            for (int i = 0; i < clouds.Count; i++)
            {
                clouds[i].Draw(ref basicEffect, ScreenManager.CameraManager.GetActiveCamera(), (float)piece1Bounce * 30.0f);
            }

            Vector2 titlePosition = new Vector2(ScreenManager.HalfScreenWidth, ScreenManager.HalfScreenHeight * 0.3f);

            Color color = Color.White * TransitionAlpha;
            titlePosition.Y -= (float)piece1Bounce * ScreenManager.HalfScreenHeight * 0.3f;

            Vector2 pressStartPosition = new Vector2(ScreenManager.HalfScreenWidth, ScreenManager.HalfScreenHeight);
            pressStartPosition.Y += (float)piece1Bounce * ScreenManager.HalfScreenHeight;

            Vector2 startOrigin = new Vector2(font.MeasureString(startGame).X / 2, font.MeasureString(startGame).Y / 2);

            // The alpha swings between 0 and 1, so the prompt fades fully out and back in.
            Color startColor = Color.White * (float)Math.Abs(Math.Sin(totalTime));

            // Draw the text
            Rectangle titleRect = new Rectangle((int)titlePosition.X - hPad, (int)titlePosition.Y - vPad, 1148, 98);

            // Point sampling keeps the scaled title texture sharp instead of blurred.
            spriteBatch.Begin(SpriteSortMode.Deferred, null, SamplerState.PointClamp, null, null);
            spriteBatch.Draw(ScreenManager.TextureManager.Title, titleRect, color);
            spriteBatch.DrawString(font, startGame, pressStartPosition, startColor, 0, startOrigin, 1.0f, SpriteEffects.None, 0);

            spriteBatch.End();
            base.Draw(gameTime);
        }
        #endregion

        /// <summary>
        /// Adds a floating puzzle to the current title screen background.
        /// </summary>
        /// <param name="position">The starting position of the puzzle.</param>
        /// <param name="index">The index of the puzzle texture to show.</param>
        public void AddFloatingPuzzle(Vector3 position, int index)
        {
            Vector3 movingDirection;

            // Even indices start moving toward negative X and odd ones toward positive X, so about
            // half drift each way.
            if (index % 2 == 0)
            {
                movingDirection = new Vector3(-1, 0, 0);
            }
            else
            {
                movingDirection = new Vector3(1, 0, 0);
            }

            // The speed falls between 0.2 and 1.7.
            float randomSpeed = ((float)ScreenManager.Random.NextDouble() * 1.5f) + 0.2f;

            // A scale of 2 in X and Y and 0 in Z doubles each sprite's size and flattens its
            // depth.
            clouds.Add(new Cloud(position, movingDirection, ScreenManager.TextureManager.FloatingPuzzles[index], randomSpeed, Matrix.CreateScale(new Vector3(2, 2, 0))));
        }

        #region Sign In Methods
        void SignInMessageBox()
        {
            // The second argument replaces the default usage text, so the A and B lines describe
            // sign-in and continuing without saving.
            MessageBoxScreen messageBox = new MessageBoxScreen("Sign in if you want to save game data.", "\nA button = Sign in\nB button = Continue without saving");
            messageBox.Accepted += SignInMessageBoxAccepted;
            messageBox.Cancelled += SignInMessageBoxCancelled;
            ScreenManager.AddScreen(messageBox, StaticControllingPlayer);
        }

        void SignInMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Opens the platform sign-in guide with one pane, without requiring an online profile.
            // A successful sign-in raises SignedIn, which reloads this screen.
            Guide.ShowSignIn(1, false);
        }

        void SignInMessageBoxCancelled(object sender, PlayerIndexEventArgs e)
        {
            // Without a signed-in gamer, game data is initialised instead of a storage device.
            ScreenManager.SaveLoadManager.InitializeGameData();
            ScreenManager.AddScreen(new MainMenuScreen(), StaticControllingPlayer);
        }

        void PlayerSignOut(object sender, SignedOutEventArgs e)
        {
            // Events for other player indices are ignored, so only the player who pressed Start
            // can reset the title flow.
            if (e.Gamer.PlayerIndex == StaticControllingPlayer)
            {
                ScreenManager.SoundManager.PlayReturnScreen();
                LoadingScreen.Load(ScreenManager, false, null, new TitleScreen());
            }
        }

        void PlayerSignIn(object sender, SignedInEventArgs e)
        {
            if (e.Gamer.PlayerIndex == StaticControllingPlayer)
            {
                ScreenManager.SoundManager.PlayReturnScreen();
                LoadingScreen.Load(ScreenManager, false, null, new TitleScreen());
            }
        }
        #endregion
    }
}
