using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Blocks_On_A_Plane
{
    /// <summary>
    /// Popup that shows the moves text centred on its position, then grows and fades out over about
    /// two seconds before going inactive.
    /// </summary>
    public class MovesCounterPopup : TimerPopup
    {
        private string movesString;

        public MovesCounterPopup(Vector2 point)
        {
            position      = point;
            textColor     = Color.White;
            movesString   = "Moves: 0";

            // initialize the timer popup
            Initialize();
        }

        public override void Initialize()
        {
            // initialize the popup
            textScale = 0.8f;
            // load the content
            LoadContent();
        }

        protected override void LoadContent() { }

        public override void Update(GameTime gameTime)
        {
            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // age the popup
            lifeSpan += dt * 0.5f;
            // kill the popup if the time is up
            if (lifeSpan >= 1.0f)
            {
                // Clamping lifeSpan to 1 keeps ageFactor at 0 instead of going negative on the
                // last frame.
                isActive = false;
                lifeSpan = 1.0f;
            }

            // apply aging to the popup
            float ageFactor = 1.0f - lifeSpan;
            // apply aging to the text color and size
            textColor   = Color.White * ageFactor;
            // Scale grows from 0.8 at birth to 2.3 when lifeSpan reaches 1.
            textScale   = 0.8f + (1.5f * lifeSpan);
        }

        public override void Draw(ScreenManager screenManager, GameTime gameTime)
        {
            SpriteBatch batch = screenManager.SpriteBatch;
            SpriteFont  font  = screenManager.MenuFont;

            // Origin at the centre of the measured text so scaling grows it around the position
            // instead of from its top-left corner.
            Vector2 textOrigin = new Vector2(font.MeasureString(movesString).X / 2, 
                                             font.MeasureString(movesString).Y / 2);

            batch.DrawString(font, movesString, position, textColor, 0,
                             textOrigin, textScale, SpriteEffects.None, 0);
        }
    }
}
