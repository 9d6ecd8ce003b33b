#region Using Statements

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

#endregion

namespace Blocks_On_A_Plane
{
    /// <summary>
    /// Banner that slides in from the left, stays in the middle and slides out to the right, drawn
    /// with the Title texture instead of text.
    /// </summary>
    class PixelBlockedPopup : TextPopup
    {
        #region Constants

        //Value of horizontal padding from pop component to edge of sprite
        private const int hPad = 574;
        //Value of vertical padding from pop component to edge of sprite
        private const int vPad = 49;

        #endregion

        #region Construction

        public PixelBlockedPopup(GameScreen gameScreen) : base(gameScreen, "")
        {
        }

        #endregion

        #region Update and Draw Methods

        /// <summary>
        /// Update called per frame
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values</param>
        public override void Update(GameTime gameTime)
        {
            float timer = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Time runs at a quarter speed here, so each phase takes four times its nominal length
            // in real seconds.
            lifeSpan += (timer * 0.25f);

            //Perform the following for each of the possible popup window phases
            if (textPopupState == TextPopupState.TransitionOn)
            {
                // On reaching the end of the phase, lifeSpan is clamped to that end so the phase
                // value below stays at 1 or less; the sound and camera shake fire once, when the
                // banner stops in the middle.
                if (lifeSpan >= transitionOn)
                {
                    textPopupState = TextPopupState.Active;
                    lifeSpan = transitionOn;
                    GameScreen.ScreenManager.SoundManager.PlayPixelBlocked();
                    GameScreen.ScreenManager.CameraManager.Shake(2.0f, 0.7f);
                }

                float phase = lifeSpan / transitionOn;

                // SmoothStep eases X from -halfScreenWidth to halfScreenWidth, i.e. from one
                // screen width to the left of centre onto centre.
                positionXOffset = MathHelper.SmoothStep(-halfScreenWidth, halfScreenWidth, phase);
            }
            else if (textPopupState == TextPopupState.Active)
            {
                if (lifeSpan >= transitionOn + activeTime)
                {
                    textPopupState = TextPopupState.TransitionOff;
                    lifeSpan = transitionOn + activeTime;
                }

                positionXOffset = halfScreenWidth;
            }
            else if (textPopupState == TextPopupState.TransitionOff)
            {
                if (lifeSpan >= transitionOn + activeTime + transitionOff)
                {
                    // Only clears isActive; the state stays TransitionOff and lifeSpan is clamped,
                    // so any further updates keep the banner at its exit point.
                    isActive = false;
                    lifeSpan = transitionOn + activeTime + transitionOff;
                }

                float phase = (lifeSpan - transitionOn - activeTime) / transitionOff;

                // Moves from centre to two screen widths to the right of centre, fully off screen.
                positionXOffset = MathHelper.SmoothStep(halfScreenWidth, halfScreenWidth * 3, phase);

            }
        }

        /// <summary>
        /// Called once per frame to draw the component
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values</param>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = GameScreen.ScreenManager.SpriteBatch;
            SpriteFont font = GameScreen.ScreenManager.HudFont;
            Vector2 drawOrigin = new Vector2(0, positionY);

            drawOrigin.X += positionXOffset;

            // hPad of 574 is half the 1148 width, so the sprite is centred on the X offset; vPad
            // of 49 is half of 98, which centres it vertically on positionY.
            Rectangle spriteFit = new Rectangle((int)drawOrigin.X - hPad, (int)drawOrigin.Y - vPad,
                1148, 98);

            spriteBatch.Draw(GameScreen.ScreenManager.TextureManager.Title, spriteFit, Color.White);
        }

        #endregion
    }
}
