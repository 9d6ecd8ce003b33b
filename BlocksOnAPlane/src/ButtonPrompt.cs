/*
 * Supplies on-screen button prompts that a screen draws and that tap handling hit-tests.
 * ButtonPrompt only stores the rectangle that a prompt last drew into and exposes it read-only.
 * BackButtonPrompt computes that rectangle again on every Draw, so a hit test always uses the
 * position from the most recent frame. Draw calls SpriteBatch without Begin or End, so the caller
 * must already have begun the batch.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Blocks_On_A_Plane
{
    public abstract class ButtonPrompt : GameScreenComponent
    {
        #region Variables
        // The rectangle of the back button
        protected Rectangle backgroundRectangle;
        #endregion

        #region Constructors
        public ButtonPrompt(GameScreen gameScreen)
            : base(gameScreen)
        {

        }
        #endregion

        #region Initialize
        public override void Initialize()
        {
            base.Initialize();
        }
        #endregion

        #region Load Content
        public override void LoadContent()
        {
            base.LoadContent();
        }
        #endregion

        #region Update/Draw
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        public virtual void Draw(GameTime gameTime, float transitionPosition)
        {
        }
        #endregion

        #region Properties
        public Rectangle BackgroundRectangle
        {
            get { return backgroundRectangle; }
        }
        #endregion
    }

    public class BackButtonPrompt : ButtonPrompt
    {
        #region Settings
        /// <summary>
        /// The horizontal and vertical pads put the 260x60 background around the text point: 150 ±
        /// 130 in X and 670 ± 30 in Y.
        /// </summary>
        const int hTextPad = 130;
        const int vTextPad = 30;
        const int buttonPad = 20;
        const int positionX = 150;
        const int positionY = 670;
        const int buttonXOffset = 90;
        const int buttonYOffest = 25;
        const int transitionY = 256;
        #endregion

        public BackButtonPrompt(GameScreen gameScreen)
            : base(gameScreen)
        {
        }

        public override void Draw(GameTime gameTime, float transitionPosition)
        {
            SpriteBatch spriteBatch = GameScreen.ScreenManager.SpriteBatch;
            SpriteFont font = GameScreen.ScreenManager.MenuFont;

            string backText = "  Back";
            Vector2 backPosition = new Vector2(positionX, positionY);
            Vector2 backOrigin = new Vector2((int)font.MeasureString(backText).X / 2, (int)font.MeasureString(backText).Y / 2);

            // Squaring eases the slide. At transitionPosition 0.5 the offset is 0.25 * 256 = 64,
            // so Y moves from 670 to 734.
            float transitionOffset = (float)Math.Pow(transitionPosition, 2);
            backPosition.Y += transitionOffset * transitionY;

            // With no transition this gives (20, 640, 260, 60). It is stored, not local, because
            // tap handling in other screens reads it through BackgroundRectangle.
            backgroundRectangle = new Rectangle((int)backPosition.X - hTextPad, (int)backPosition.Y - vTextPad, 260, 60);
            Rectangle backButtonRectangle = new Rectangle((int)backPosition.X - buttonXOffset, (int)backPosition.Y - buttonYOffest, 40, 40);

            spriteBatch.Draw(GameScreen.ScreenManager.blankTexture, backgroundRectangle, GameScreen.ScreenManager.ColorSettings.ButtonPrompt);
            spriteBatch.Draw(GameScreen.ScreenManager.TextureManager.ButtonB, backButtonRectangle, Color.White);
            // The origin is half the measured text size, so the text is centred on backPosition
            // rather than hung from its top-left corner.
            spriteBatch.DrawString(font, backText, backPosition, Color.White, 0, backOrigin, 1.0f, SpriteEffects.None, 0);

        }
    }
}
