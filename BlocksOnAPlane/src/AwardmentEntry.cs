/*
 * Draws one award row in a menu: a translucent 680×80 panel centred on the entry position, a 70×70
 * icon near its left edge, a yellow title and a smaller white subtitle. The constructor lays out
 * the text once, choosing the title scale and possibly breaking the subtitle onto two lines, so
 * Draw only derives positions from the current entry position.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Blocks_On_A_Plane
{
    class AwardmentEntry:MenuEntry
    {
        #region Fields
        const int hAwardmentPad = 340;
        const int vAwardmentPad = 40;
        const int iconXOffset = 335;
        const int iconYOffset = 35;
        const int titleXOffset = -260;
        const int subtitleYOffset = 16;

        const int iconSize = 70;
        string subtitle;
        Texture2D texture;
        SpriteFont font;

        string splitSubtitleString;

        int titleYOffset = -18;
        int splitSubtitleYOffset = -12;
        float titleScale = 1;
        #endregion
        #region Initialization

        public AwardmentEntry(GameScreen screen, Texture2D texture, string title, string subTitle)
            : base(title)
        {
            this.texture = texture;
            this.subtitle = subTitle;
            this.font = screen.ScreenManager.MenuFont;
            this.splitSubtitleString = subTitle;

            // split text if long
            float titleWidth = font.MeasureString(text).X;
            // Titles wider than 550 pixels at full font size are drawn at 0.7 instead of 0.8 so
            // they fit the panel.
            if (titleWidth > 550)
            {
                titleScale = 0.7f;
            }
            else
            {
                titleScale = 0.8f;
            }


            splitSubtitleString = subTitle;
            int length = splitSubtitleString.Length;
            // Subtitles over 30 characters break after the first space at or past index 30; e.g. a
            // 40-character subtitle whose first such space is at index 33 gets a newline inserted
            // at 34. The -12 offset is kept only when a break is made, lifting the two-line block;
            // otherwise it is zeroed and the subtitle sits 16 pixels below centre.
            if (length > 30)
            {
                int index = splitSubtitleString.IndexOf(' ', 30);
                if (index != -1)
                {
                    splitSubtitleString = splitSubtitleString.Insert(index + 1, Environment.NewLine);
                }
                else
                {
                    splitSubtitleYOffset = 0;
                }
            }
            else
            {
                splitSubtitleYOffset = 0;
            }

        }

        #endregion

        #region Draw
        public override void Draw(MenuScreen screen, bool isSelected, GameTime gameTime)
        {
            ScreenManager screenManager = screen.ScreenManager;
            SpriteBatch spriteBatch = screenManager.SpriteBatch;
            Color menuTitleBackgroundColor = screenManager.ColorSettings.PopupColor * 0.8f;

            // The pads are half the panel size, so the panel is centred on position; the icon
            // offsets are 5 pixels less than the pads, putting the icon 5 pixels inside the
            // panel's top-left corner.
            Rectangle rectangle = new Rectangle((int)position.X - hAwardmentPad, (int)position.Y - vAwardmentPad, 680, 80);
            Rectangle iconRectangle = new Rectangle((int)position.X - iconXOffset, (int)position.Y - iconYOffset, iconSize, iconSize);
            
            Vector2 textPosition = position + new Vector2(titleXOffset, titleYOffset);
            Vector2 textOrigin = new Vector2(0, font.MeasureString(text).Y / 2);
            Vector2 subTextPosition = position + new Vector2(titleXOffset, subtitleYOffset + splitSubtitleYOffset);
            // The origin is half the height of the unsplit subtitle, one line, so a split subtitle
            // extends downward from its first line.
            Vector2 subTextOrigin = new Vector2(0, font.MeasureString(subtitle).Y / 2);

            spriteBatch.Draw(screenManager.blankTexture, rectangle, menuTitleBackgroundColor);
            spriteBatch.Draw(texture, iconRectangle, Color.White);
            spriteBatch.DrawString(font, text, textPosition, Color.Yellow, 0f, textOrigin, titleScale, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, splitSubtitleString, subTextPosition, Color.White, 0f, subTextOrigin, 0.6f, SpriteEffects.None, 0);
        }
        #endregion
    }
}
