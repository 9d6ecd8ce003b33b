/*
 * Counts elapsed level time for the HUD by adding each frame's game time, clamps it between zero
 * and 59:59.999, and shows it as minutes and seconds in a box centred at (490, 63). AddTime
 * applies bonuses and penalties in whole seconds. A pressed timer set from outside makes the box
 * draw shifted onto its shadow until the timer runs out. Reset returns the total to zero and
 * rebuilds the text through Initialize.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Blocks_On_A_Plane
{
    /// <summary>
    /// Displays the length of time elapsed in the level
    /// </summary>
    public class TimerCounter : GameScreenComponent
    {
        #region Fields

        private const int positionX = 490;
        private const int positionY = 63;
        private const int hPad = 120;
        private const int vPad = 28;
        private const int shadowPad = 7;

        private string timeToDraw;
        private TimeSpan totalTime = new TimeSpan();
        /// <summary>
        /// Only the Minutes and Seconds parts are shown, so past an hour Minutes would wrap back to
        /// 0 while the hours went unseen.
        /// </summary>
        private TimeSpan maxTimeSpan = new TimeSpan(0, 0, 59, 59, 999);
        private Color textColor;
        private Rectangle backgroundRectangle;
        private HudManager hudManager;
        private Vector2 position;
        /// <summary>
        /// Set in seconds; Update counts it down, and Draw treats any value above zero as pressed.
        /// </summary>
        private float timerRectanglePressedTimer; //timer to help indicate it is tappable

        #endregion

        #region Properties

        public TimeSpan TotalTime
        {
            get { return totalTime; }
        }

        public Rectangle BackgroundRectangle
        {
            get { return backgroundRectangle; }
        }

        public Vector2 Position
        {
            get { return position; }
        }

        public float TimerRectanglePressedTimer
        {
            set { timerRectanglePressedTimer = value; }
        }

        #endregion

        public TimerCounter(GameScreen gameScreen, HudManager hudManager)
            : base(gameScreen)
        {
            this.hudManager = hudManager;
            position = new Vector2(positionX, positionY);

            Initialize();
        }

        #region Update and Draw

        public override void Initialize()
        {
            // Built without the leading space that Update adds, so until the first Update the text
            // is one character narrower.
            timeToDraw = totalTime.Minutes.ToString("00") + ":" + totalTime.Seconds.ToString("00");
            textColor = Color.White;

            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            totalTime += gameTime.ElapsedGameTime;
            if (totalTime > maxTimeSpan)
            {
                totalTime = maxTimeSpan;
            }

            // For example, a total of 75.4 seconds gives "01:15": the fraction is dropped, not
            // rounded.
            timeToDraw = totalTime.Minutes.ToString("00") + ":" + totalTime.Seconds.ToString("00");

            float elapsedSeconds = (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (timerRectanglePressedTimer > 0)
            {
                timerRectanglePressedTimer -= elapsedSeconds;
            }

            timeToDraw = timeToDraw.Insert(0, " "); //don't ask

        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = GameScreen.ScreenManager.SpriteBatch;
            SpriteFont spriteFont = GameScreen.ScreenManager.MenuFont;

            // Rebuilt from the constants on each draw so the pressed offset never accumulates;
            // Position therefore reports the shifted point if the last draw was pressed.
            position = new Vector2(positionX, positionY);
            // A 240 by 56 box centred on the position, since hPad and vPad are half of each size.
            backgroundRectangle = new Rectangle((int)position.X - hPad, (int)position.Y - vPad, 240, 56);
            Rectangle shadowRectangle = backgroundRectangle;
            shadowRectangle.Offset(shadowPad, shadowPad);

            if (timerRectanglePressedTimer > 0)
            {
                backgroundRectangle.Offset(shadowPad, shadowPad);
                position.X += shadowPad;
                position.Y += shadowPad;
            }

            spriteBatch.Draw(GameScreen.ScreenManager.blankTexture, shadowRectangle, GameScreen.ScreenManager.ColorSettings.ButtonShadow);
            spriteBatch.Draw(GameScreen.ScreenManager.blankTexture, backgroundRectangle, GameScreen.ScreenManager.ColorSettings.HudTimer);

            Vector2 originVector = new Vector2(spriteFont.MeasureString(timeToDraw).X / 2, spriteFont.MeasureString(timeToDraw).Y / 2);
            spriteBatch.DrawString(spriteFont, timeToDraw, position, textColor, 0, originVector, 0.8f, SpriteEffects.None, 0);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds time to the total time (could be positive or negative).
        /// </summary>
        /// <param name="time">The time in seconds to add to the timer</param>
        public void AddTime(int time)
        {
            // Whole seconds only: -15 at 10 seconds gives -5 before the clamp below, and +30 at
            // 59:50 is capped to 59:59.999.
            TimeSpan timeSpan = new TimeSpan(0, 0, time);

            totalTime += timeSpan;

            if (totalTime > maxTimeSpan)
            {
                totalTime = maxTimeSpan;
            }
            // A penalty larger than the time so far stops the counter at zero.
            else if (totalTime < TimeSpan.Zero)
            {
                totalTime = TimeSpan.Zero;
            }
        }

        /// <summary>
        /// Resets the total time to zero
        /// </summary>
        public void Reset()
        {
            // The pressed timer is not cleared, so a pending pushed-in look survives the reset.
            totalTime = new TimeSpan();
            Initialize();
        }

        #endregion

    }
}
