/*
 * Draws a level clear menu button as a 240 by 80 box centred on the entry's position, with a
 * shadow box 7 pixels lower and to the right and the label centred on top. When the button is
 * pressed, the box and label move onto the shadow so it looks pushed in.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Blocks_On_A_Plane
{
    class LevelClearMenuEntry : MenuEntry
    {
        #region Fields

        /// <summary>
        /// Half of the 240-pixel width, so the box is centred horizontally on position; vPad is
        /// likewise half of the 80-pixel height.
        /// </summary>
        private const int hPad = 120;
        private const int vPad = 40;
        private const int shadowPad = 7;

        public static int Width
        {
            get { return 240; }
        }
        public static int Height
        {
            get { return 80; }
        }
        #endregion

        public LevelClearMenuEntry(string text)
            : base(text)
        {
        }

        #region Update and Draw

        public override void Draw(MenuScreen screen, bool isSelected, GameTime gameTime)
        {
            float scale = 1;

            // Modify the alpha to fade text out during transitions.
            Color color = isSelected ? Color.Yellow : Color.White;
            color *= screen.TransitionAlpha;

            ScreenManager screenManager = screen.ScreenManager;
            SpriteBatch spriteBatch = screenManager.SpriteBatch;
            SpriteFont spriteFont = screenManager.MenuFont;
            // The origin is the text's centre, so the label is centred on position.
            Vector2 origin = new Vector2(spriteFont.MeasureString(text).X / 2, spriteFont.MeasureString(text).Y / 2);

            // These literal sizes match Width and Height, and the rectangle is rebuilt on every
            // draw. For example, position (640, 400) gives a box from (520, 360) to (760, 440),
            // with the shadow starting at (527, 367).
            menuEntryRectangle = new Rectangle(
                 (int)position.X - hPad,
                 (int)position.Y - vPad,
                 240,
                 80);

            Rectangle shadowRectangle = new Rectangle(
                 (int)position.X - hPad + shadowPad,
                 (int)position.Y - vPad + shadowPad,
                 240,
                 80);

            if (isPressed)
            {
                menuEntryRectangle = shadowRectangle;
                position += new Vector2(shadowPad, shadowPad);
            }

            spriteBatch.Draw(screenManager.blankTexture, shadowRectangle, screenManager.ColorSettings.ButtonShadow);

            if (isSelected)
            {
                spriteBatch.Draw(screenManager.blankTexture, menuEntryRectangle, screenManager.ColorSettings.MenuEntrySelected);
            }
            else
            {
                spriteBatch.Draw(screenManager.blankTexture, menuEntryRectangle, screenManager.ColorSettings.MenuEntry);
            }

            spriteBatch.DrawString(spriteFont, text, position, color, 0,
                origin, scale, SpriteEffects.None, 0);
        }

        #endregion

    }
}
