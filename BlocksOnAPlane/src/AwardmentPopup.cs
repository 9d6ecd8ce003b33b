/*
 * Draws a popup announcing an awardment. It measures the menu-font text and passes that size and
 * the icon size to the base panel drawing, then draws the text and places the icon beside it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Blocks_On_A_Plane
{
    /// <summary>
    /// A text popup that announces an awardment, with its icon on the left.
    /// </summary>
    public class AwardmentPopup : TextPopup
    {
        const int iconSize = 48;

        private Texture2D texture;

        public AwardmentPopup(GameScreen gameScreen, string text, Texture2D texture)
            : base(gameScreen, text)
        {
            this.texture = texture;
        }

        public override void Draw(GameTime gameTime)
        {
            Vector2 textSize = GameScreen.ScreenManager.MenuFont.MeasureString(text);

            DrawPanel(textSize, iconSize);
            DrawText(text, new Vector2(positionXOffset, positionY));

            // The icon's right edge lands 10 pixels left of positionXOffset - textSize.X / 2, and
            // the icon is vertically centred on positionY; e.g. offset 400 and text width 200 give
            // x = 400 - 100 - 48 - 10 = 242.
            Rectangle icon = new Rectangle((int)(positionXOffset - textSize.X / 2) - iconSize - 10,
                (int)positionY - iconSize / 2, iconSize, iconSize);
            GameScreen.ScreenManager.SpriteBatch.Draw(texture, icon, Color.White);
        }
    }
}
