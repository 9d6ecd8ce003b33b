using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Blocks_On_A_Plane
{
    /// <summary>
    /// A message that slides in from the left, stays for its active time, slides out to the right
    /// and then becomes inactive. Its owner draws it inside an open sprite batch.
    /// </summary>
    public class TextPopup : GameScreenComponent
    {
        #region Fields
        public bool isActive = true;

        protected string text;
        /// <summary>
        /// Seconds since the popup started; the phases end at transitionOn, then
        /// transitionOn + activeTime, then the sum of all three.
        /// </summary>
        protected float lifeSpan;
        protected TextPopupState textPopupState = TextPopupState.TransitionOn;
        protected float transitionOn = 0.5f;
        protected float activeTime = 2.0f;
        protected float transitionOff = 0.5f;

        /// <summary>
        /// The horizontal centre of the popup, from one screen width left of the middle to one
        /// right of it.
        /// </summary>
        protected float positionXOffset;
        protected float positionY;
        protected float halfScreenWidth;
        #endregion

        public TextPopup(GameScreen gameScreen, string text)
            : this(gameScreen, text, 2.0f)
        {
        }

        public TextPopup(GameScreen gameScreen, string text, float activeTime)
            : base(gameScreen)
        {
            this.text = text;
            this.activeTime = activeTime;

            halfScreenWidth = gameScreen.ScreenManager.HalfScreenWidth;
            positionY = gameScreen.ScreenManager.HalfScreenHeight * 0.5f;
            positionXOffset = -halfScreenWidth;
        }

        #region Update and Draw
        public override void Update(GameTime gameTime)
        {
            if (lifeSpan == 0)
                GameScreen.ScreenManager.SoundManager.PlayTextPopup();

            lifeSpan += (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (textPopupState == TextPopupState.TransitionOn)
            {
                if (lifeSpan >= transitionOn)
                {
                    textPopupState = TextPopupState.Active;
                    lifeSpan = transitionOn;
                }

                positionXOffset = MathHelper.SmoothStep(-halfScreenWidth, halfScreenWidth, lifeSpan / transitionOn);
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
                    isActive = false;
                    lifeSpan = transitionOn + activeTime + transitionOff;
                }

                float phase = (lifeSpan - transitionOn - activeTime) / transitionOff;
                positionXOffset = MathHelper.SmoothStep(halfScreenWidth, halfScreenWidth * 3, phase);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            DrawPanel(GameScreen.ScreenManager.MenuFont.MeasureString(text), 0);
            DrawText(text, new Vector2(positionXOffset, positionY));
        }

        /// <summary>
        /// Draws the popup's background, sized to its content plus room for an icon on the left.
        /// </summary>
        protected void DrawPanel(Vector2 contentSize, int iconSize)
        {
            Rectangle panel = new Rectangle((int)(positionXOffset - contentSize.X / 2 - iconSize) - 20,
                (int)(positionY - contentSize.Y / 2) - 10, (int)contentSize.X + iconSize + 40, (int)contentSize.Y + 20);

            GameScreen.ScreenManager.SpriteBatch.Draw(GameScreen.ScreenManager.blankTexture, panel,
                GameScreen.ScreenManager.ColorSettings.PopupColor);
        }

        protected void DrawText(string line, Vector2 centre)
        {
            SpriteFont font = GameScreen.ScreenManager.MenuFont;

            GameScreen.ScreenManager.SpriteBatch.DrawString(font, line, centre, Color.White, 0,
                font.MeasureString(line) / 2, 1, SpriteEffects.None, 0);
        }
        #endregion
    }
}
