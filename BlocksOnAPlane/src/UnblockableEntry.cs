/*
 * Draws one menu row for an unblockable: a tinted background bar, a check-box icon, a title and a
 * smaller subtitle. The constructor fixes the title scale and may wrap the subtitle onto two
 * lines. Draw reads the item's saved check-box state every time it runs, so changes to the save
 * data show without rebuilding the entry. All offsets are measured from the entry's center
 * position.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using zalveVo;
using Microsoft.Xna.Framework.Input.Touch;

namespace Blocks_On_A_Plane
{
    /// <summary>
    /// Helper class represents a single entry in a MenuScreen.
    /// </summary>
    class UnblockableEntry : MenuEntry
    {

        #region Constants
        /// <summary>
        /// The half-width and half-height of the row bar, which gives an 680x80 px bar.
        /// </summary>
        const int hAwardmentPad = 340;
        const int vAwardmentPad = 40;

        /// <summary>
        /// The icon's top-left corner sits 335 px left of and 35 px above center. That places the
        /// 70 px icon just inside the bar's left edge at -340 and inside its vertical span of
        /// -40..40.
        /// </summary>
        const int iconXOffset = 335;
        const int iconYOffset = 35;
        const int titleXOffset = -260;
        const int titleYOffset = -18;
        const int subtitleYOffset = 16;

        const int iconSize = 70;
        #endregion

        string subtitle;
        string splitSubtitleString;

        SpriteFont font;
        float titleScale = 1;

        Unblockable unlockable;
        GameScreen gameScreen;
        /// <summary>
        /// Raises a wrapped two-line subtitle by 12 px. It is set to 0 when no wrap happens.
        /// </summary>
        int splitSubtitleYOffset = -12;

        public UnblockableEntry(GameScreen screen, Unblockable unlockable,
                               string title, string subtitle)
            : base(title)
        {
            this.subtitle = subtitle;
            this.gameScreen = screen;
            font = screen.ScreenManager.MenuFont;

            splitSubtitleString = subtitle;

            this.unlockable = unlockable;

            float titleWidth = font.MeasureString(text).X;

            // Titles wider than 550 px at scale 1 are drawn at 0.7. All others are drawn at 0.8.
            if (titleWidth > 550)
            {
                titleScale = 0.7f;
            }
            else
            {
                titleScale = 0.8f;
            }

            splitSubtitleString = subtitle;

            int stringLength = splitSubtitleString.Length;
            // Subtitles over 30 characters get a line break after the first space at or beyond
            // index 30. With a space at index 33, the break goes at index 34. With no such space
            // the text stays on one line and the offset is cleared.
            if (stringLength > 30)
            {
                int spaceIndex = splitSubtitleString.IndexOf(' ', 30);
                if (spaceIndex != -1)
                    splitSubtitleString = splitSubtitleString.Insert(spaceIndex + 1, Environment.NewLine);
                else
                    splitSubtitleYOffset = 0;
            }
            else
                splitSubtitleYOffset = 0;


        }

        public override void Draw(MenuScreen screen, bool isSelected,
                                  GameTime gameTime)
        {
            ScreenManager manager = screen.ScreenManager;
            SpriteBatch spriteBatch = manager.SpriteBatch;
            Color statTextColor = manager.ColorSettings.PopupColor * 0.8f;

            // The bar rectangle is stored in the inherited menuEntryRectangle and rebuilt on each
            // draw from the current position.
            menuEntryRectangle = new Rectangle(
               (int)position.X - hAwardmentPad,
               (int)position.Y - vAwardmentPad,
               (hAwardmentPad * 2),
               vAwardmentPad * 2);

            Rectangle checkBoxRectange = new Rectangle(
                (int)position.X - iconXOffset,
                (int)position.Y - iconYOffset,
                 iconSize, iconSize);

            Vector2 titleTextPosition = new Vector2(
               position.X + titleXOffset,
               position.Y + titleYOffset);

            // The title is left-aligned at 260 px left of center and vertically centered by its
            // origin.
            Vector2 titleTextOrigin = new Vector2(0, font.MeasureString(text).Y / 2);

            Vector2 subTitleTextPosition = new Vector2(
               position.X + titleXOffset,
               position.Y + subtitleYOffset + splitSubtitleYOffset);

            // The origin is measured from the unwrapped subtitle, so it uses the height of one
            // line. A wrapped subtitle therefore grows downward from that point, and the -12
            // offset partly compensates.
            Vector2 subTitleTextOrigin = new Vector2(0, font.MeasureString(subtitle).Y / 2);

            spriteBatch.Draw(manager.blankTexture,
                menuEntryRectangle, statTextColor);

            // Picks the icon from the saved state of this unblockable. Only Locked, Empty and
            // Checked draw an icon.
            switch (gameScreen.ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)unlockable])
            {
                case CheckBox.Locked:
                    spriteBatch.Draw(manager.TextureManager.CheckBoxLocked, checkBoxRectange, Color.White);
                    break;
                case CheckBox.Empty:
                    spriteBatch.Draw(manager.TextureManager.CheckBoxEmpty, checkBoxRectange, Color.White);
                    break;
                case CheckBox.Checked:
                    spriteBatch.Draw(manager.TextureManager.CheckBoxChecked, checkBoxRectange, Color.White);
                    break;
            }


            // The selected row draws both its title and its subtitle in yellow.
            Color titleColor = isSelected ? Color.Yellow : Color.White;

            spriteBatch.DrawString(font, text,
                titleTextPosition, titleColor, 0, titleTextOrigin,
                titleScale, SpriteEffects.None, 0);

            spriteBatch.DrawString(font, splitSubtitleString,
                subTitleTextPosition, titleColor, 0, subTitleTextOrigin,
                0.6f, SpriteEffects.None, 0);
        }
    }
}
