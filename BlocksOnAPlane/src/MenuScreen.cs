/*
 * A base menu screen that keeps a list of entries and a selected index, lets the player move the
 * selection with up/down input or pick an entry by tapping, and routes select and cancel through
 * virtual handlers that subclasses can override. Update tells each entry every frame whether it is
 * selected. Draw stacks the entries downward from a point that slides with the transition, then
 * draws a title over a tinted bar. A purchase prompt can open the marketplace and set a flag, and
 * Update watches that flag until the guide closes.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.GamerServices;

namespace Blocks_On_A_Plane
{
    internal abstract class MenuScreen : GameScreen
    {
        /// <summary>
        /// Used as both the width and the height of the tap hit box, which is offset by 5 so it is
        /// centred on the touch point.
        /// </summary>
        private const int menuEntryPadding = 10;
        /// <summary>
        /// Half the width of the title background bar, so the bar is 750 pixels wide in total.
        /// </summary>
        protected const int hPad = 375;
        /// <summary>
        /// The title bar starts vPad/2 (21) above the title and is vPad*2 (84) tall.
        /// </summary>
        protected const int vPad = 42;
        /// <summary>
        /// Extra vertical gap added after each entry's measured text height.
        /// </summary>
        protected const int menuSpacing = 60;

        /// <summary>
        /// Index into menuEntries. HandleInput wraps it at both ends.
        /// </summary>
        protected int selectedEntry = 0;
        protected string menuTitle;
        protected IList<MenuEntry> MenuEntries { get { return menuEntries; } }
        protected List<MenuEntry> menuEntries = new List<MenuEntry>();
        
        /// <summary>
        /// Set when the marketplace is shown and cleared in Update once the guide is no longer
        /// visible, so the reload after a purchase runs once.
        /// </summary>
        private bool PurchaseGame = false;

        public MenuScreen(String menuTitle)
        {
            this.menuTitle = menuTitle;

            // Only taps are enabled, and they are the only gesture type HandleInput checks.
            EnabledGestures = GestureType.Tap;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void LoadContent()
        {
            base.LoadContent();
        }

        public override void HandleInput(InputState input)
        {
            // Move to the previous menu entry?
            if (input.IsMenuUp(ControllingPlayer))
            {
                this.ScreenManager.SoundManager.PlayMenuUp();
                // Wraps to the last entry: with 3 entries, pressing up at index 0 selects index 2.
                selectedEntry--;

                if (selectedEntry < 0)
                    selectedEntry = menuEntries.Count - 1;
            }

            // Move to the next menu entry?
            if (input.IsMenuDown(ControllingPlayer))
            {
                this.ScreenManager.SoundManager.PlayMenuDown();
                // Wraps to the first entry: with 3 entries, pressing down at index 2 selects index
                // 0.
                selectedEntry++;

                if (selectedEntry >= menuEntries.Count)
                    selectedEntry = 0;
            }

            PlayerIndex p;
            // Select is checked before cancel, so if both happen in the same frame only the select
            // is acted on. The out parameter reports which player pressed.
            if (input.IsMenuSelect(ControllingPlayer, out p))
                OnSelectEntry(selectedEntry, p);
            else if (input.IsMenuCancel(ControllingPlayer, out p))
                OnCancel(p);

            //GetTap for Windows Phone
            foreach(GestureSample gesture in input.Gestures)
            {
                if (gesture.GestureType == GestureType.Tap)
                {
                    // A tap at (100, 200) gives a box spanning x 95–105 and y 195–205.
                    Rectangle r = new Rectangle(
                        (int)(gesture.Position.X) - 5, (int)(gesture.Position.Y) - 5,
                        menuEntryPadding,menuEntryPadding);

                    for (int i = 0; i < menuEntries.Count; i++)
                    {
                        var entry = menuEntries[i];

                        // The loop does not stop at the first hit, so every entry whose rectangle
                        // overlaps the tap box is selected.
                        if (entry.MenuEntryRectangle.Intersects(r))
                        {
                            OnSelectEntry(i, PlayerIndex.One);
                        }
                    }
                    // A tap on any button prompt's background is handled as a cancel.
                    for (int i = 0; i < buttonPrompts.Count; i++)
                    {
                        var bp = buttonPrompts[i];

                        if (bp.BackgroundRectangle.Intersects(r))
                        {
                            OnCancel(p);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// By default the entry's own select handler runs; overrides can intercept it.
        /// </summary>
        protected virtual void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
            menuEntries[entryIndex].OnSelectEntry(playerIndex);
        }
        protected virtual void OnCancel(PlayerIndex playerIndex)
        {
            // The return sound plays before the screen begins exiting.
            this.ScreenManager.SoundManager.PlayReturnScreen();
            ExitScreen();
        }
        /// <summary>
        /// This signature matches EventHandler&lt;PlayerIndexEventArgs&gt;, so the method can be
        /// attached directly to entry or message-box events.
        /// </summary>
        protected void OnCancel(object sender, PlayerIndexEventArgs e)
        {
            OnCancel(e.PlayerIndex);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // The guide is hidden again once the marketplace closes. The flag is cleared first so
            // the title and main menu are loaded only once.
            if (PurchaseGame && Guide.IsVisible == false)
            {
                PurchaseGame = false;
                this.ScreenManager.SoundManager.PlayReturnScreen();
                LoadingScreen.Load(this.ScreenManager, false, ControllingPlayer,
                    new TitleScreen(),
                    new MainMenuScreen()
                );
            }

            for (int i = 0; i < menuEntries.Count; i++)
            {
                // An entry counts as selected only while this screen is active.
                bool isSelected = IsActive && (i == selectedEntry);

                menuEntries[i].Update(this, isSelected, gameTime);
            }
        }

        public override void Draw(GameTime gameTime, ref Effect effect)
        {
            Draw(gameTime);
        }
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = this.ScreenManager.SpriteBatch;
            SpriteFont font = this.ScreenManager.MenuFont;
            GraphicsDevice gfx = this.ScreenManager.GraphicsDevice;

            // Entries start at the horizontal centre, 60% of the way down the upper half of the
            // screen.
            Vector2 position = new Vector2(this.ScreenManager.HalfScreenWidth, this.ScreenManager.HalfScreenHeight * 0.6f);


            // Squaring TransitionPosition eases the slide. For example, a position of 0.5 gives an
            // offset of 0.25; with HalfScreenHeight 360 and a non-active state, that moves the
            // entries down 0.25 × 360 × 1.42 ≈ 128 pixels.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            // In any state other than Active the factor is doubled, so the entries travel twice as
            // far.
            if (this.ScreenState == ScreenState.Active)
                position.Y += transitionOffset * this.ScreenManager.HalfScreenHeight * 0.71f;
            else
                position.Y += transitionOffset * this.ScreenManager.HalfScreenHeight * (1.42f);

            // Draw each menu entry in turn.
            spriteBatch.Begin(SpriteSortMode.Deferred, null, SamplerState.PointClamp, null, null);

            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];

                bool isSelected = IsActive && (i == selectedEntry);

                // The position must be set before Draw, because each entry draws at the stacked
                // point it is given.
                menuEntry.Position = position;

                menuEntry.Draw(this, isSelected, gameTime);

                // Each row advances by its measured text height plus menuSpacing.
                position.Y += (font.MeasureString(menuEntry.Text).Y + menuSpacing);
            }

            Vector2 titlePosition = new Vector2(this.ScreenManager.HalfScreenWidth, this.ScreenManager.HalfScreenHeight * 0.19f);
            // The origin is half the unscaled text width, which centres the title horizontally on
            // HalfScreenWidth.
            Vector2 titleOrigin = new Vector2(font.MeasureString(menuTitle).X / 2f, 0);
            Color titleColor = new Color(255, 255, 255) * TransitionAlpha;
            float titleScale = 1.25f;

            // The title moves upward as the transition advances, in the opposite direction to the
            // entries.
            titlePosition.Y -= (transitionOffset * this.ScreenManager.HalfScreenHeight * 0.31f);
            
            Color backgroundColor = this.ScreenManager.ColorSettings.MenuTitle * TransitionAlpha;
            
            // The bar is centred horizontally on the title.
            Rectangle backgroundRectangle = new Rectangle(
                (int)titlePosition.X - hPad,
                (int)titlePosition.Y - vPad/2,
                hPad*2, vPad*2);

            // The bar is drawn before the title text, so in deferred mode the text appears on top
            // of it.
            spriteBatch.Draw(this.ScreenManager.blankTexture, backgroundRectangle, backgroundColor);

            spriteBatch.DrawString(font, menuTitle, titlePosition, titleColor, 0, titleOrigin, titleScale, SpriteEffects.None, 0);

            spriteBatch.End();
            // The blend state is reset to Opaque after the sprite batch, ready for later drawing.
            gfx.BlendState = BlendState.Opaque;

            base.Draw(gameTime);
        }

        /// <summary>
        /// Runs only GameScreen's drawing and skips the menu itself.
        /// </summary>
        public void GameScreenDraw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }

        /// <summary>
        /// Called after every message-box outcome so the entries return to their reset state.
        /// </summary>
        public void ResetMenuEntries()
        {
            for (int i = 0; i < menuEntries.Count; i++)
            {
                menuEntries[i].ResetState();
            }
        }

        protected void PurchaseGameMessageBox()
        {
            MessageBoxScreen messageBox = new MessageBoxScreen(
                "      Thank you for playing!     \nUnlock the full game to access all\n180+ increasingly challenging puzzles,\nawardments and many unique unlockables.",
                "\n      A button = Purchase\n      B button = Exit");
            // Accepting leads to the marketplace or to a sign-in prompt; cancelling only plays a
            // sound and resets the entries.
            messageBox.Accepted += new EventHandler<PlayerIndexEventArgs>(PurchaseGameMessageBoxAccepted);
            messageBox.Cancelled += new EventHandler<PlayerIndexEventArgs>(PurchaseGameMessageBoxCancelled);
            this.ScreenManager.AddScreen(messageBox, ControllingPlayer);
        }
        private void PurchaseGameMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            SignedInGamer gamer = Gamer.SignedInGamers[e.PlayerIndex];
            // A signed-in gamer with the purchase privilege is required; otherwise the sign-in
            // prompt is shown instead.
            if (gamer != null && gamer.Privileges.AllowPurchaseContent)
            {
                Guide.ShowMarketplace(e.PlayerIndex);

                // The flag is set after the marketplace is opened so that Update waits until the
                // guide is dismissed.
                PurchaseGame = true;
            }
            else
            {
                SignInPurchaseMessageBox();
            }
            ResetMenuEntries();
        }
        private void PurchaseGameMessageBoxCancelled(object sender, PlayerIndexEventArgs e)
        {
            this.ScreenManager.SoundManager.PlayReturnScreen();
            ResetMenuEntries();
        }

        private void SignInPurchaseMessageBox()
        {
            MessageBoxScreen messageBox = new MessageBoxScreen(
                "Sign in to an Xbox Live account to purchase\nthe game.",
                "\nA button = Sign in\nB button = Cancel");
            messageBox.Accepted += new EventHandler<PlayerIndexEventArgs>(SignInPurchaseMessageBoxAccepted);
            messageBox.Cancelled += new EventHandler<PlayerIndexEventArgs>(SignInPurchaseMessageBoxCancelled);
            this.ScreenManager.AddScreen(messageBox, ControllingPlayer);
        }
        private void SignInPurchaseMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Shows the sign-in guide with one pane and online accounts only.
            Guide.ShowSignIn(1, true);
            ResetMenuEntries();
        }
        private void SignInPurchaseMessageBoxCancelled(object sender, PlayerIndexEventArgs e)
        {
            this.ScreenManager.SoundManager.PlayReturnScreen();
            ResetMenuEntries();
        }
        
    }
}
