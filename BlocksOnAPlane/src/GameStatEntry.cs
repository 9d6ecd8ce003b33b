using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Blocks_On_A_Plane
{
    /// <summary>
    /// Helper class represents a sinlge game stat in a game status screen. By default this
    /// just draws the entry text string, but it can be customized to display menu
    /// entries in different ways. We hard code the design anyway.
    /// </summary>
    class GameStatEntry : MenuEntry
    {
        // Local padding
        const int hEntryPad = 336;
        /// <summary>
        /// The title bar is 32 pixels tall and the subtitle box 54, centred on their offset
        /// positions.
        /// </summary>
        const int vTitleEntryPad = 16;
        const int vSubtitleEntryPad = 27;

        /// <summary>
        /// Title and subtitle sit 24 pixels above and below the entry position, forming one
        /// 48-pixel-apart pair.
        /// </summary>
        const int titleYOffset = -24;
        const int subtitleYOffset = 24;

        /// <summary>
        /// The text rendered for subtitle.
        /// </summary>
        string subtitle;

        /// <summary>
        /// Font for the game stat (same as what the menu entries use)
        /// </summary>
        SpriteFont font;

        /// <summary>
        /// The color to use for the subtitle
        /// </summary>
        Color subtitleColor;
        
        /// <summary>
        /// Automatically scales down the title if the text is too big for the box
        /// </summary>
        float titleScale = 0.75f;


        /// <summary>
        /// Constructs a new menu entry with the specified text.
        /// </summary>
        public GameStatEntry(GameScreen screen, string title, string subtitle, Color color)
            : base(title)
        {
            // The font is cached from the screen so the title width can be measured in the
            // constructor.
            this.subtitle = subtitle;
            this.subtitleColor = color;
            this.font = screen.ScreenManager.MenuFont;

            // Make the title as big as we can while fitting in the box, there is a certain
            // hardcoded maximum scale factor. we can fit about 17 characters in the title before we have
            // to scale it down
            float titleWidth = font.MeasureString(text).X;
            // Titles wider than 550 pixels unscaled are drawn at 0.7, all others at 0.8,
            // overriding the 0.75 field default.
            if (titleWidth > 550)
            {
                titleScale = 0.7f;
            }
            else
            {
                titleScale = 0.8f;
            }
        }

        /// <summary>
        /// Draws the game stat entry. We use the same shadow + unshadow technique as the regular menu entry.
        /// This can be overridden to customize the appearance.
        /// </summary>
        public override void Draw(MenuScreen screen, bool isSelected, GameTime gameTime)
        {
            ScreenManager manager = screen.ScreenManager;
            SpriteBatch sb = manager.SpriteBatch;
            SpriteFont font = manager.MenuFont;

            // The pressed offset used by MenuEntry is ignored here, so stat entries never sink.
            Vector2 titlePosition = position + new Vector2(0, titleYOffset);

            // hack to center text in the box
            Vector2 titleOrigin = new Vector2(font.MeasureString(text).X / 2,
                font.MeasureString(text).Y / 2 - 3);

            Vector2 subtitlePosition = position + new Vector2(0, subtitleYOffset);

            // hack to center text in the box
            Vector2 subtitleOrigin = new Vector2(font.MeasureString(subtitle).X / 2,
                font.MeasureString(subtitle).Y / 2 - 3);

            // Get the shadow colors (lower alpha values for the design we want)
            Color titleShadow = manager.ColorSettings.PopupHeader * 0.8f;
            // Both boxes use 80 percent of the popup colours so text stays readable over the
            // background.
            Color subtitleShadow = manager.ColorSettings.PopupColor * 0.8f;
            
            Rectangle titleRectangle = new Rectangle((int)titlePosition.X - hEntryPad, (int)titlePosition.Y - vTitleEntryPad, hEntryPad * 2, 32);
            Rectangle subtitleRectangle = new Rectangle((int)subtitlePosition.X - hEntryPad, (int)subtitlePosition.Y - vSubtitleEntryPad, hEntryPad * 2, 54);
          
            // Draw the two parts of the information box
            sb.Draw(manager.blankTexture, titleRectangle, titleShadow);
            sb.Draw(manager.blankTexture, subtitleRectangle, subtitleShadow);

            // Draw the text (no need to use two-step)
            sb.DrawString(font, text, titlePosition,
                Color.Yellow, 0, titleOrigin, titleScale,
                SpriteEffects.None, 0);

            sb.DrawString(font, subtitle, subtitlePosition,
                subtitleColor, 0, subtitleOrigin, 1.0f,
                SpriteEffects.None, 0);
        }
    }
}
