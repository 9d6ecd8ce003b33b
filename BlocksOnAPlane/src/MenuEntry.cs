using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Blocks_On_A_Plane
{
    /// <summary>
    /// Helper class represents a single entry in a MenuScreen. By default this
    /// just draws the entry text string, but it can be customized to display menu
    /// entries in different ways. This also provides an event that will be raised
    /// when the menu entry is selected.
    /// </summary>
    class MenuEntry
    {
        // Padding
        const int hPad = 228;
        /// <summary>
        /// Each entry box is hPad*2 = 456 by 70 pixels, centred on position; vPad is half of the
        /// height.
        /// </summary>
        const int vPad = 35;
        /// <summary>
        /// A pressed entry moves onto its shadow, offset by this many pixels right and down.
        /// </summary>
        const int shadowPad = 7;

        /// <summary>
        /// The text rendered for this entry.
        /// </summary>
        protected string text;

        /// <summary>
        /// Tracks a fading selection effect on the entry.
        /// </summary>
        float selectionFade;

        /// <summary>
        /// Handles if a button is pressed.
        /// </summary>
        protected bool isPressed;

        /// <summary>
        /// The position at which the entry is drawn. This is set by the MenuScreen
        /// each frame in Update.
        /// </summary>
        protected Vector2 position;

        /// <summary>
        /// The rectangle that the menu entry occupies on the menu. Useful for mouse hit tests
        /// </summary>
        protected Rectangle menuEntryRectangle;

        /// <summary>
        /// Gets or sets the text of this menu entry.
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// Gets or sets the position at which to draw this menu entry.
        /// </summary>
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        /// <summary>
        /// Gets the menu entries bounding rectangle.
        /// </summary>
        public Rectangle MenuEntryRectangle
        {
            get { return menuEntryRectangle; }
        }

        /// <summary>
        /// Event raised when the menu entry is selected.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Selected;

        /// <summary>
        /// Method for raising the Selected event.
        /// </summary>
        protected internal virtual void OnSelectEntry(PlayerIndex playerIndex)
        {
            // Set on selection and cleared only by ResetState or a TransitionOn update, so the
            // entry stays sunk while the next screen opens.
            isPressed = true;

            if (Selected != null)
                Selected(this, new PlayerIndexEventArgs(playerIndex));
        }

        /// <summary>
        /// Constructs a new menu entry with the specified text.
        /// </summary>
        public MenuEntry(string text)
        {
            this.text = text;
        }

        /// <summary>
        /// Updates the menu entry.
        /// </summary>
        public virtual void Update(MenuScreen screen,
                                   bool isSelected,
                                   GameTime gameTime)
        {
            // ignore if we are still transitioning into screen
            if (screen.ScreenState == ScreenState.TransitionOn)
            {
                // A press carried over while the screen transitions on is dropped so the entry
                // does not show as sunk.
                isPressed = false;
            }

            // The selection fades in or out over a quarter second; selectionFade is clamped to
            // 0..1.
            float fadeSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds * 4;

            // If this is the selected entry, fade in that selection.
            if (isSelected)
                selectionFade = Math.Min(selectionFade + fadeSpeed, 1);
            else
                selectionFade = Math.Max(selectionFade - fadeSpeed, 0);
        }

        /// <summary>
        /// Draws the menu entry. This can be overridden to customize the appearance.
        /// </summary>
        public virtual void Draw(MenuScreen screen, bool isSelected,
                                 GameTime gameTime)
        {
            // Draw the selected entry in yellow, otherwise white.
            Color color = isSelected ? Color.Yellow : Color.White;

            float scale = 1.0f;

            // Modify the alpha to fade text out during transitions.
            color *= screen.TransitionAlpha;

            // hack to center text in the box
            Vector2 origin = new Vector2(screen.ScreenManager.MenuFont.MeasureString(text).X / 2,
                screen.ScreenManager.MenuFont.MeasureString(text).Y / 2 - 5);

            // The rectangle is rebuilt on every draw and stores the drawn box for hit tests.
            menuEntryRectangle = new Rectangle((int)position.X - hPad, (int)position.Y - vPad, hPad * 2, 70);
            Rectangle shadowMenuEntryRectangle = new Rectangle((int)position.X - hPad + shadowPad, (int)position.Y - vPad + shadowPad, hPad * 2, 70);

            if (isPressed)
            {
                menuEntryRectangle = shadowMenuEntryRectangle;
                // The position change lasts only for this call because MenuScreen sets position
                // again each frame.
                position += new Vector2(shadowPad, shadowPad);
            }

            screen.ScreenManager.SpriteBatch.Draw(screen.ScreenManager.blankTexture, 
                shadowMenuEntryRectangle, screen.ScreenManager.ColorSettings.ButtonShadow);

            if (isSelected)
            {
                screen.ScreenManager.SpriteBatch.Draw(screen.ScreenManager.blankTexture, 
                    menuEntryRectangle, screen.ScreenManager.ColorSettings.MenuEntrySelected);
            }
            else
            {
                screen.ScreenManager.SpriteBatch.Draw(screen.ScreenManager.blankTexture, 
                    menuEntryRectangle, screen.ScreenManager.ColorSettings.MenuEntry);
            }

            // Draw text, centered on the middle of each line.
            screen.ScreenManager.SpriteBatch.DrawString(screen.ScreenManager.MenuFont, text,
                                                        position, color, 0, origin, scale,
                                                        SpriteEffects.None, 0);
        }

        /// <summary>
        /// Queries how much space this menu entry requires.
        /// </summary>
        public virtual int GetHeight(MenuScreen screen)
        {
            // The reported height is the font line spacing, not the 70-pixel box.
            return screen.ScreenManager.MenuFont.LineSpacing;
        }

        public void ResetState()
        {
            isPressed = false;
        }
    }
}
