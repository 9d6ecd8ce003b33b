/*
 * Draws the Next prompt in the lower right: a 260 by 60 box centred on (1130, 670), an A button
 * icon right of centre, and the label. All of it is pushed down as the screen transitions.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Blocks_On_A_Plane
{
    public class NextButtonPrompt : ButtonPrompt
    {
        public NextButtonPrompt(GameScreen gameScreen)
            : base(gameScreen)
        {
        }

        public override void Draw(GameTime gameTime, float transitionPosition)
        {
            SpriteBatch spriteBatch = GameScreen.ScreenManager.SpriteBatch;
            SpriteFont spriteFont = GameScreen.ScreenManager.MenuFont;
            Vector2 position = new Vector2(1130.0f, 670.0f);
            // The trailing spaces widen the measured text, so the centred word sits left of
            // centre, away from the icon.
            string text = "Next  ";
            Vector2 originVector = new Vector2((int)spriteFont.MeasureString(text).X / 2, (int)spriteFont.MeasureString(text).Y / 2);
            // Squaring eases the slide: a transition position of 0.5 moves everything down 0.25 ×
            // 256 = 64 pixels, and 1 moves it down 256.
            float offset = (float)Math.Pow(transitionPosition, 2);
            position.Y += offset * 256;

            backgroundRectangle = new Rectangle((int)position.X - 130, (int)position.Y - 30, 260, 60);
            Rectangle imageRectangle = new Rectangle((int)position.X + 50, (int)position.Y - 25, 40, 40);

            spriteBatch.Draw(GameScreen.ScreenManager.blankTexture, backgroundRectangle, GameScreen.ScreenManager.ColorSettings.ButtonPrompt);
            spriteBatch.Draw(GameScreen.ScreenManager.TextureManager.ButtonA, imageRectangle, Color.White);
            spriteBatch.DrawString(spriteFont, text, position, Color.White, 0, originVector, 1, SpriteEffects.None, 0);

        }
    }
}
