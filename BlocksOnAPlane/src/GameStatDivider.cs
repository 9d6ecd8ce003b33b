/*
 * Heading row that splits the statistics list into sections: a translucent 750×60 panel with a
 * centred yellow title drawn over it.
 */
#region Using Statements

using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

#endregion

namespace Blocks_On_A_Plane
{
    class GameStatDivider : MenuEntry
    {
        #region Constants

        //Border padding representing the distance from the left to where it asterisk should start 
        private const int hEntryPad = 375;
        //Vertical padding for title entries, the total panel height (60) / 2
        private const int vTitleEntryPad = 30;

        #endregion

        #region Fields

        private SpriteFont font;
        private float titleScale = 0.75f;

        #endregion

        #region Construction

        public GameStatDivider(GameScreen screen, string title) : base(title)
        {
            font = screen.ScreenManager.MenuFont;

            // Titles wider than 550 pixels at full size are drawn at 0.7 so they stay inside the
            // 750-pixel panel; shorter ones are drawn at 0.8.
            if (font.MeasureString(text).X > 550)
            {
                titleScale = 0.7f;
            }
            else
            {
                titleScale = 0.8f;
            }
        }

        #endregion

        #region Draw Method

        public override void Draw(MenuScreen screen, bool isSelected, GameTime gameTime)
        {
            ScreenManager manager = screen.ScreenManager;
            SpriteBatch batch = manager.SpriteBatch;
            SpriteFont font = manager.MenuFont;
            Vector2 drawPosition = position;
            // Setting the origin to half the text's measured size centres the string on position,
            // which lines up with the panel, shifted left and up by half its size (375, 30).
            Vector2 origin = new Vector2(font.MeasureString(text).X / 2,
                font.MeasureString(text).Y / 2);
            // Scaling by 0.95 leaves the header colour slightly see-through.
            Color overlayColor = manager.ColorSettings.PopupHeader * 0.95f;

            Rectangle menuEntry = new Rectangle((int)drawPosition.X - hEntryPad,
                    (int)drawPosition.Y - vTitleEntryPad, 750, 60);


            // The panel is drawn first so the title text lands on top of it.
            batch.Draw(manager.blankTexture, menuEntry, overlayColor);

            batch.DrawString(font, text, drawPosition, Color.Yellow, 0,
                origin, titleScale, SpriteEffects.None, 0);
        }

        #endregion
    }
}
