/*
 * Draws an unblockable's popup as a title line over a text line, both centred in one panel, with a
 * square icon to their left. The slide timing and state come unchanged from the base popup, so all
 * three parts move together with the position its Update sets.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Blocks_On_A_Plane
{
    /// <summary>
    /// A text popup that announces an unlocked unblockable: its title over what it gives, with
    /// its icon on the left.
    /// </summary>
    public class UnblockablePopup : TextPopup
    {
        const int iconSize = 48;

        private string title;
        private Texture2D texture;

        public UnblockablePopup(GameScreen gameScreen, string title, string text, Texture2D texture)
            : base(gameScreen, text)
        {
            this.title = title;
            this.texture = texture;
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteFont font = GameScreen.ScreenManager.MenuFont;
            Vector2 titleSize = font.MeasureString(title);
            Vector2 textSize = font.MeasureString(text);
            // The block is as wide as the wider line and as tall as both lines together. Each
            // line's centre is then shifted by half the other line's height. For example, a title
            // 30 high and a text 20 high centre at positionY - 10 and positionY + 15, filling
            // positionY - 25 to positionY + 25 with no gap.
            Vector2 size = new Vector2(Math.Max(titleSize.X, textSize.X), titleSize.Y + textSize.Y);

            DrawPanel(size, iconSize);
            DrawText(title, new Vector2(positionXOffset, positionY - textSize.Y / 2));
            DrawText(text, new Vector2(positionXOffset, positionY + titleSize.Y / 2));

            // The icon's right edge stops 10 pixels short of the text block. Its left edge is 10
            // pixels inside the panel, whose extra iconSize + 20 on the left covers it. It is
            // centred vertically on positionY.
            Rectangle icon = new Rectangle((int)(positionXOffset - size.X / 2) - iconSize - 10,
                (int)positionY - iconSize / 2, iconSize, iconSize);
            GameScreen.ScreenManager.SpriteBatch.Draw(texture, icon, Color.White);
        }
    }
}
