using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace Blocks_On_A_Plane
{
    /// <summary>
    /// Event arguments for the PlayerIndexEventArgs class.
    /// </summary>
    class PlayerIndexEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public PlayerIndexEventArgs(PlayerIndex playerIndex)
        {
            this.playerIndex = playerIndex;
        }


        /// <summary>
        /// Gets the player who triggered this event.
        /// </summary>
        public PlayerIndex PlayerIndex
        {
            get { return playerIndex; }
        }

        PlayerIndex playerIndex;
    }

    /// <summary>
    /// A popup message box screen, used to display "are you sure?"
    /// confirmation messages.
    /// </summary>
    class MessageBoxScreen : GameScreen
    {
        #region Variables
        const int hPad = 32;
        const int vPad = 16;

        private string completeMessage;
        private string message;
        private string usageText;
        private Rectangle backgroundRectangle;
        #endregion

        #region Events
        public event EventHandler<PlayerIndexEventArgs> Accepted;
        public event EventHandler<PlayerIndexEventArgs> Cancelled;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructs a new message box screen class.
        /// </summary>
        public MessageBoxScreen(string message)
            : this()
        {
            this.message = message;
            usageText = "\nA button = Ok\nB button = Cancel";
            // The usage text is part of the measured string, so the box grows to fit the
            // instructions as well.
            completeMessage = message + usageText;
        }

        /// <summary>
        /// Constructs a new message box screen class.
        /// </summary>
        public MessageBoxScreen(string message, string usageText)
            : this()
        {
            this.message = message;
            this.usageText = usageText;
            completeMessage = message + usageText;
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public MessageBoxScreen()
        {
            EnabledGestures = GestureType.Tap;
            // Not serialized with the screen stack, so it is never restored on its own.
            IsSerializable = false;
            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2f);
            TransitionOffTime = TimeSpan.FromSeconds(0.2f);
        }
        #endregion

        #region Handle Input
        /// <summary>
        /// Responds to user input, accepting or cancelling the message box.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            // We pass in our ControllingPlayer, which may either be null (to
            // accept input from any player) or a specific index. If we pass a null
            // controlling player, the InputState helper returns to us which player
            // actually provided the input. We pass that through to our Accepted and
            // Cancelled events, so they can tell which player triggered them.
            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                // Raise the accepted event, then exit the message box.
                if (Accepted != null)
                {
                    Accepted(this, new PlayerIndexEventArgs(playerIndex));
                }

                // The event is raised before the exit, so a handler can add a screen that then
                // stacks above this one.
                ExitScreen();
            }
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                // Raise the cancelled event, then exit the message box.
                if (Cancelled != null)
                {
                    Cancelled(this, new PlayerIndexEventArgs(playerIndex));
                }

                ExitScreen();
            }

            foreach (GestureSample gesture in input.Gestures)
            {
                if (gesture.GestureType == GestureType.Tap)
                {
                    Rectangle tapLocationRectangle = new Rectangle((int)gesture.Position.X - 5, (int)gesture.Position.Y - 5, 10, 10);

                    // Tapping the message box accepts it; backgroundRectangle is empty until the
                    // first Draw.
                    if (backgroundRectangle.Intersects(tapLocationRectangle))
                    {
                        if (Accepted != null)
                        {
                            // For taps playerIndex comes from the last keyboard or pad check, not
                            // from the touch.
                            Accepted(this, new PlayerIndexEventArgs(playerIndex));
                        }
                        ExitScreen();
                    }

                    // Tapping any prompt cancels, and a tap can hit both the box and a prompt,
                    // raising both events.
                    for (int i = 0; i < buttonPrompts.Count; i++)
                    {
                        ButtonPrompt buttonPrompt = buttonPrompts[i];

                        if (buttonPrompt.BackgroundRectangle.Intersects(tapLocationRectangle))
                        {
                            if (Cancelled != null)
                            {
                                Cancelled(this, new PlayerIndexEventArgs(playerIndex));
                            }
                            ExitScreen();
                        }
                    }
                }
            }
        }
        #endregion

        #region Draw
        /// <summary>
        /// Draws the message box.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.MenuFont;

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            Vector2 textSize = font.MeasureString(completeMessage);
            // The text is centred in the viewport; the box adds 32 pixels each side horizontally
            // and 16 vertically.
            Vector2 textPosition = (viewportSize - textSize) / 2;

            backgroundRectangle = new Rectangle((int)textPosition.X - hPad, (int)textPosition.Y - vPad, (int)textSize.X + hPad * 2, (int)textSize.Y + vPad * 2);
            Color color = ScreenManager.ColorSettings.PopupColor * TransitionAlpha;
            Color textColor = Color.White * TransitionAlpha;

            // Draw the messagebox
            spriteBatch.Begin();
            spriteBatch.Draw(ScreenManager.blankTexture, backgroundRectangle, color);
            spriteBatch.DrawString(font, completeMessage, textPosition, textColor);

            for (int i = 0; i < buttonPrompts.Count; i++)
            {
                // Position 0 keeps the prompts in place while the box itself fades.
                buttonPrompts[i].Draw(gameTime, 0);
            }

            spriteBatch.End();
        }

        public override void Draw(GameTime gameTime, ref Effect effect)
        {
            Draw(gameTime);
        }
        #endregion
    }
}
