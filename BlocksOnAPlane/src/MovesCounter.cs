using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Blocks_On_A_Plane
{
    /// <summary>
    /// Records and draws the total number of moves the player has made so far, including when
    /// they change the direction of their movement.
    /// </summary>
    public class MovesCounter : GameScreenComponent
    {
        #region Constants

        // Total sum of padding factor and HUD positioning.
        private const int positionX = 790;
        /// <summary>
        /// The text is centred on (790, 63). The panel spans 670..910 by 35..91, so its centre
        /// matches.
        /// </summary>
        private const int positionY = 63;

        // The horizontal and vertical padding.
        private const int hPad = 120;
        private const int vPad = 28;
        private const int missilePad = 46;

        // Missile offset.
        private const int missileXOffset = 48;
        private const int missileYOffset = 5;

        // Total shadow padding.
        private const int shadowPad = 7;

        #endregion

        #region Private Variables

        private String movesString;
        private Int32 movesCount;
        private Rectangle backgroundRectangle;
        private HudManager hudManager;
        private Vector2 position;

        /// <summary>
        /// Seconds left to draw the panel pressed. While it is positive, the panel sits on its
        /// shadow.
        /// </summary>
        private float movesRectanglePressedTimer;

        #endregion

        #region Accessor Methods

        public Int32 MovesCount
        {
            get { return movesCount; }
        }

        public Rectangle BackgroundRectangle
        {
            get { return backgroundRectangle; }
        }

        public Vector2 Position
        {
            get { return position; }
        }

        public float MovesRectanglePressedTimer
        {
            set { movesRectanglePressedTimer = value; }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Custom constructors, where a total number of moves to start with can be set.
        /// </summary>
        /// <param name="gameScreen"></param>
        /// <param name="hudManager"></param>
        /// <param name="totalMoves"></param>
        public MovesCounter(GameScreen gameScreen, HudManager hudManager, Int32 totalMoves)
            : this(gameScreen, hudManager)
        {
            // Rebuilt because the chained constructor already built the string from a count of 0.
            movesCount = totalMoves;
            movesString = "Moves: " + movesCount.ToString();
        }

        /// <summary>
        /// Default constructors, totalMoves is set to 0.
        /// </summary>
        public MovesCounter(GameScreen gameScreen, HudManager hudManager)
            : base(gameScreen)
        {
            this.hudManager = hudManager;
            position = new Vector2(positionX, positionY);
            movesString = "Moves: " + movesCount.ToString();

            Initialize();
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Allows the component to update itself.
        /// </summary>
        /// <param name="gameTime">The current game time.</param>
        public override void Update(GameTime gameTime)
        {
            float totalSeconds = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Only counts down while positive. A slightly negative result still reads as not
            // pressed.
            if (movesRectanglePressedTimer > 0.0f)
            {
                movesRectanglePressedTimer -= totalSeconds;
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Draws the background shadow and background rectangle as well as the
        /// moves string itself.
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = GameScreen.ScreenManager.SpriteBatch;
            SpriteFont spriteFont = GameScreen.ScreenManager.MenuFont;

            // Cancel out any position modifications from previous components.
            position = new Vector2(positionX, positionY);

            // Set background rectangles X, Y, Width, and Height.
            backgroundRectangle = new Rectangle((int)position.X - hPad, (int)position.Y - vPad, 240, 56);
            Rectangle backgroundShadowRectangle = backgroundRectangle;
            // The shadow sits 7 pixels right and down from the panel.
            backgroundShadowRectangle.Offset(shadowPad, shadowPad);

            // If the rectangle has been pressed, update it and the position.
            if (movesRectanglePressedTimer > 0.0f)
            {
                // When pressed, the panel and text move onto the shadow and cover it.
                backgroundRectangle.Offset(shadowPad, shadowPad);
                position.X += shadowPad;
                position.Y += shadowPad;
            }

            // Draw background shadow and background rectangle.
            spriteBatch.Draw(GameScreen.ScreenManager.blankTexture, backgroundShadowRectangle, GameScreen.ScreenManager.ColorSettings.ButtonShadow);
            spriteBatch.Draw(GameScreen.ScreenManager.blankTexture, backgroundRectangle, GameScreen.ScreenManager.ColorSettings.HudMoveCounter);

            // Create text color and calculate string position to be center.
            Color color = Color.White;
            // The origin at the string's centre centres the text on position. The origin is in
            // unscaled units, so the 0.8 scale keeps it centred.
            Vector2 stringCenter = new Vector2(spriteFont.MeasureString(movesString).X / 2,
                spriteFont.MeasureString(movesString).Y / 2);
            
            // Draw string.
            spriteBatch.DrawString(spriteFont, movesString, position, color, 0.0f, stringCenter,
                0.8f, SpriteEffects.None, 0.0f);
        }

        #endregion

        #region Movescount Methods

        /// <summary>
        /// Adds 1 to the total moves count.
        /// </summary>
        public void IncrementMovesCount()
        {
            // Capped so the count stays within three digits and stops at 999.
            movesCount++;

            // Set a cap to 999 moves.
            if (movesCount > 999) { movesCount = 999; }

            // The string is rebuilt only when the count changes, not on every Draw.
            movesString = "Moves: " + movesCount.ToString();
        }

        /// <summary>
        /// Resets the moves count to 0.
        /// </summary>
        public void Reset()
        {
            movesCount = 0;
            movesString = "Moves: " + movesCount.ToString();
        }

        #endregion
    }
}
