/*
 * Shows the puzzles of one difficulty as horizontally scrolling pages of six entries, two rows of
 * three, with one page per level and sublevels A to F within it. LoadContent builds the entries,
 * HandleInput moves selectedEntry within a page or across pages, and crossing a page starts a
 * scroll that Update animates by easing xOffset by one page width over half a second. Draw lays
 * out every page shifted left by xOffset, draws only entries near the screen, and shows page
 * arrows and the level name of the selected page. Choosing an entry opens that puzzle's info
 * screen, or a purchase prompt for later levels in trial mode.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
#endregion

namespace Blocks_On_A_Plane
{
    /// <summary>
    /// The puzzle menu screen is similar to the options screen, but with
    /// interesting layout and transitions.
    /// </summary>
    class PuzzleMenuScreen : MenuScreen
    {
        #region Fields
        // Constants for menu locations
        const int menuStartingPositionX = 420;
        const int menuStartingPositionY = 180;
        /// <summary>
        /// Distance one page scroll moves xOffset; the constructor that restores a saved level also
        /// multiplies it by the page index to start on that page.
        /// </summary>
        const int xOffsetTransition = 880;
        const int puzzleMenuSpaceX = 60;
        const int puzzleMenuSpaceY = 100;
        const int hArrowPad = 45;
        const int vArrowPad = 45;
        const int leftArrowPositionX = 165;
        const int leftArrowPositionY = 92;
        const int rightArrowPositionX = 1115;
        const int rightArrowPositionY = 92;
        /// <summary>
        /// Pixels the arrow face is raised up and left of its shadow when not pressed.
        /// </summary>
        const int shadowPad = 7;

        const int row = 2;
        const int column = 3;

        const int puzzleGroupMenuSpaceX = 220;

        /// <summary>
        /// Number of entries, not levels: six per level. Set in LoadContent and used to stop paging
        /// past the last page.
        /// </summary>
        private int totalLevels = 0;
        /// <summary>
        /// The pressed flags are set when a page scroll starts and cleared by Update after 0.4
        /// seconds; while set, Draw leaves the arrow face on its shadow so it looks pushed in.
        /// </summary>
        bool isLeftPressed = false;
        float elapsedLeftPressedTime = 0;
        bool isRightPressed = false;
        float elapsedRightPressedTime = 0;

        /// <summary>
        /// A new page scroll can start only in the Active state; the two transition states tell
        /// Update which way to ease xOffset and keep the matching arrow visible in Draw.
        /// </summary>
        PuzzleMenuScreenState puzzleMenuScreenState;
        /// <summary>
        /// Runs from 0 to 1 during a scroll. xOffset is the current horizontal scroll in pixels,
        /// and xOffsetTemp is the value it had when the scroll began.
        /// </summary>
        float transitionTime = 0;
        float xOffset = 0;
        float xOffsetTemp = 0;

        Difficulty difficulty;
        /// <summary>
        /// Level index of the first page, used to name entries and to look up the page title.
        /// </summary>
        int startingLevel;

        /// <summary>
        /// Rebuilt in every Draw, so the shadow offset applied there does not build up from frame
        /// to frame.
        /// </summary>
        Rectangle leftArrowRectangle;
        Rectangle rightArrowRectangle;
        #endregion

        #region Initialization
        /// <summary>
        /// Constructor.
        /// </summary>
        public PuzzleMenuScreen(Difficulty difficulty)
            : base("")
        {
            EnabledGestures = GestureType.FreeDrag | GestureType.Tap | GestureType.Flick | GestureType.DragComplete;
            this.difficulty = difficulty;
            puzzleMenuScreenState = PuzzleMenuScreenState.Active;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public PuzzleMenuScreen(int lastLevel, char lastSubLevel)
            : base("")
        {
            // Maps the saved level to its difficulty by tens: 0-9, 10-19, 20-29, and 30 or more.
            if (lastLevel < 10)
            {
                difficulty = Difficulty.Apprentice;
            }
            else if (lastLevel < 20)
            {
                difficulty = Difficulty.Artisan;
            }
            else if (lastLevel < 30)
            {
                difficulty = Difficulty.Master;
            }
            else
            {
                difficulty = Difficulty.Bonus;
            }

            // -65 to get start from A
            selectedEntry = lastLevel * 6 - (int)difficulty * 10 * 6 + (lastSubLevel - 65);
            // selectedEntry above is the level's page within this difficulty times six plus the
            // sublevel letter's distance from 'A'. This matches LoadContent only if
            // (int)difficulty * 10 equals the startingLevel set there. For example, level 12,
            // sublevel 'C', with Artisan casting to 1, gives 72 - 60 + 2 = 14; the scroll then
            // starts at floor(14 / 6) * 880 = 1760, the third page.
            xOffset = (float)Math.Floor((double)(selectedEntry / 6f)) * xOffsetTransition;
            
            EnabledGestures = GestureType.FreeDrag | GestureType.Tap | GestureType.Flick | GestureType.DragComplete;
            puzzleMenuScreenState = PuzzleMenuScreenState.Active;
        }

        /// <summary>
        /// Loads the background texture and fonts needed by this screen.
        /// </summary>
        public override void LoadContent()
        {
            PuzzleMenuEntry menuEntry;
            string name;
            char subLevel = 'A';
            // Each difficulty except Bonus has ten levels of six sublevels, so 60 entries; Bonus
            // has one level, so 6.
            switch (difficulty)
            {
                case Difficulty.Apprentice:
                    menuTitle = "Apprentice";
                    startingLevel = 0;
                    totalLevels = 60;
                    break;
                case Difficulty.Artisan:
                    menuTitle = "Artisan";
                    startingLevel = 10;
                    totalLevels = 60;
                    break;
                case Difficulty.Master:
                    menuTitle = "Master";
                    startingLevel = 20;
                    totalLevels = 60;
                    break;
                case Difficulty.Bonus:
                    menuTitle = "Bonus";
                    startingLevel = 30;
                    totalLevels = 6;
                    break;
            }


            int currentLevel = startingLevel;
            for (int i = 0; i < totalLevels; i++)
            {
                // Names pair the one-based level number with the letter; e.g. level index 0 with
                // 'A' gives "1A".
                name = (currentLevel + 1).ToString() + subLevel;

                menuEntry = new PuzzleMenuEntry(name, currentLevel, subLevel);
                menuEntry.Selected += StageMenuEntrySelected;

                MenuEntries.Add(menuEntry);
                subLevel++;
                // Character 71 is 'G', so after 'F' the letter resets to 'A' and the level
                // advances; each level therefore fills exactly one page of six.
                if (subLevel == 71)
                {
                    currentLevel++;
                    subLevel = 'A';
                }
            }
            // Resets the game clock so the time spent building entries is not counted in the next
            // frame's elapsed time.
            ScreenManager.Game.ResetElapsedTime();

            // Replaces the difficulty name set above with the level name for the page holding
            // selectedEntry.
            UpdateTitle();

            base.LoadContent();
        }
        #endregion

        #region Handle Input
        /// <summary>
        /// Responds to user input, changing the selected entry and accepting
        /// or cancelling the menu.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // We pass in our ControllingPlayer
            PlayerIndex playerIndex;

            // Move to the previous Entry
            if (input.IsMenuUp(ControllingPlayer))
            {
                ScreenManager.SoundManager.PlayMenuUp();
                // Within a page, indices 0-2 are the top row and 3-5 the bottom, so up and down
                // both just swap rows in the same column. For example, from 7 (second page, top
                // middle) up gives 10, and from 10 up gives 7.
                int column = selectedEntry % 6;
                column -= 3;
                if (column < 0)
                {
                    selectedEntry += 3;
                }
                else
                {
                    selectedEntry -= 3;
                }
            }
            // Move to the next Entry
            else if (input.IsMenuDown(ControllingPlayer))
            {
                ScreenManager.SoundManager.PlayMenuDown();
                // Mirror of the up case: bottom-row entries move up by 3, top-row entries down by
                // 3.
                int column = selectedEntry % 6;
                column += 3;
                if (column > 5)
                {
                    selectedEntry -= 3;
                }
                else
                {
                    selectedEntry += 3;
                }
            }
            // Transit to the previous Entry
            else if (input.IsMenuLeft(ControllingPlayer))
            {
                // Only the left column (page slots 0 and 3) leaves the page; minus 4 lands on the
                // right column of the previous page in the same row, e.g. 6 to 2 or 9 to 5. On the
                // first page, or while a scroll is running, the press is ignored.
                if ((selectedEntry % 6) == 0 || (selectedEntry % 6) == 3)
                {
                    if (puzzleMenuScreenState == PuzzleMenuScreenState.Active
                        && (selectedEntry != 0 && selectedEntry != 3))
                    {
                        ScreenManager.SoundManager.PlayMenuUp();
                        selectedEntry -= 4;
                        // selectedEntry is changed before the scroll starts so UpdateTitle reads
                        // the new page.
                        TransitionPrevious();
                    }
                }
                else
                {
                    ScreenManager.SoundManager.PlayMenuUp();
                    selectedEntry -= 1;
                }
            }
            // Transit to the next Entry
            else if (input.IsMenuRight(ControllingPlayer))
            {
                // Right-column slots 2 and 5 cross to the next page by adding 4, e.g. 2 to 6;
                // totalLevels - 4 and totalLevels - 1 are the last page's right column, where
                // nothing happens.
                if ((selectedEntry % 6) == 2 || (selectedEntry % 6) == 5)
                {
                    if (puzzleMenuScreenState == PuzzleMenuScreenState.Active
                        && (selectedEntry != totalLevels - 4 && selectedEntry != totalLevels - 1))
                    {
                        ScreenManager.SoundManager.PlayMenuDown();
                        selectedEntry += 4;
                        TransitionNext();
                    }
                }
                else
                {
                    ScreenManager.SoundManager.PlayMenuDown();
                    selectedEntry += 1;
                }
            }

            // Triggers and page keys jump a whole page and keep the same slot; the check stops at
            // the last page, e.g. with 60 entries only indices below 54 can move on.
            if (input.IsNewButtonPress(Buttons.RightTrigger, ControllingPlayer, out playerIndex)
                || input.IsNewKeyPress(Keys.PageUp, ControllingPlayer, out playerIndex))
            {
                if (puzzleMenuScreenState == PuzzleMenuScreenState.Active
                    && selectedEntry < totalLevels - 6)
                {
                    ScreenManager.SoundManager.PlayMenuDown();
                    selectedEntry += 6;
                    TransitionNext();
                }

            }
            // Only pages after the first can go back.
            if (input.IsNewButtonPress(Buttons.LeftTrigger, ControllingPlayer, out playerIndex)
                || input.IsNewKeyPress(Keys.PageDown, ControllingPlayer, out playerIndex))
            {
                if (puzzleMenuScreenState == PuzzleMenuScreenState.Active
                    && selectedEntry >= 6)
                {
                    ScreenManager.SoundManager.PlayMenuUp();
                    selectedEntry -= 6;
                    TransitionPrevious();
                }
            }


            // Accept or cancel the menu? We pass in our ControllingPlayer, which may
            // either be null (to accept input from any player) or a specific index.
            // If we pass a null controlling player, the InputState helper returns to
            // us which player actually provided the input. We pass that through to
            // OnSelectEntry and OnCancel, so they can tell which player triggered them.
            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                OnSelectEntry(selectedEntry, playerIndex);
            }
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                OnCancel(playerIndex);
            }
        }
        #endregion

        #region Update and Draw
        /// <summary>
        /// Updates the menu for arrow effect.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            // The pressed look of an arrow lasts 0.4 seconds of game time after a page scroll
            // starts.
            if (isLeftPressed)
            {
                elapsedLeftPressedTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (elapsedLeftPressedTime >= 0.4f)
                {
                    isLeftPressed = false;
                    elapsedLeftPressedTime = 0;
                }
            }
            if (isRightPressed)
            {
                elapsedRightPressedTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (elapsedRightPressedTime >= 0.4f)
                {
                    isRightPressed = false;
                    elapsedRightPressedTime = 0;
                }
            }

            // Doubling the elapsed seconds makes a page scroll take half a second.
            float totalTransitionTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (puzzleMenuScreenState != PuzzleMenuScreenState.Active)
            {
                transitionTime += totalTransitionTime * 2f;
                if (transitionTime > 1)
                    transitionTime = 1;

                if (puzzleMenuScreenState == PuzzleMenuScreenState.TransitionNext)
                {
                    // SmoothStep eases from 0 to 880 as transitionTime goes from 0 to 1, and
                    // adding it to the offset saved at the start lands exactly one page away; e.g.
                    // starting from 0, at t = 0.5 the offset is 440.
                    xOffset = xOffsetTemp + MathHelper.SmoothStep(0, xOffsetTransition, transitionTime);
                }
                else
                {
                    xOffset = xOffsetTemp - MathHelper.SmoothStep(0, xOffsetTransition, transitionTime);
                }

                // Returning to Active lets the next page change start; until then TransitionNext
                // and TransitionPrevious do nothing.
                if (transitionTime >= 1)
                {
                    puzzleMenuScreenState = PuzzleMenuScreenState.Active;
                }
            }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        /// <summary>
        /// Draws the menu.
        /// </summary>
        public override void Draw(GameTime gameTime, ref Effect effect)
        {
            Draw(gameTime);
        }
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.MenuFont;
            GraphicsDevice gDevice = ScreenManager.GraphicsDevice;

            Vector2 position = new Vector2(menuStartingPositionX, menuStartingPositionY);

            // TransitionPosition is 0 when the screen is fully on, so the layout stays in place
            // once shown, and squaring it eases the slide. The entries drop below their rest
            // position during transitions, twice as far when leaving as when arriving.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);
            if (ScreenState == ScreenState.TransitionOn)
            {
                position.Y += transitionOffset * ScreenManager.HalfScreenHeight * 0.71f;
            }
            else
            {
                position.Y += transitionOffset * ScreenManager.HalfScreenHeight * 1.42f;
            }

            // Shifting the start left by xOffset scrolls every page at once.
            position.X -= xOffset;

            spriteBatch.Begin(SpriteSortMode.Deferred,
                null, SamplerState.PointClamp, null, null);

            // Entries are visited page by page, row by row, column by column, giving index j * 6 +
            // i * 3 + k, the order HandleInput assumes. Integer division leaves out any entries
            // past the last full page.
            for (int j = 0; j < menuEntries.Count / 6; j++)
            {
                for (int i = 0; i < 2; i++)
                {
                    for (int k = 0; k < 3; k++)
                    {
                        // Current Entry
                        int currentEntry = j * 6 + k + i * 3;

                        MenuEntry entry = menuEntries[currentEntry];

                        bool isSelected = IsActive && (currentEntry == selectedEntry);

                        // Every entry gets its position, even those that are not drawn.
                        entry.Position = position;

                        // Only entries within one entry width of the screen edges are drawn, so
                        // distant pages are skipped.
                        if (position.X > -PuzzleMenuEntry.Width && position.X < ScreenManager.HalfScreenWidth * 2 + PuzzleMenuEntry.Width)
                        {
                            entry.Draw(this, isSelected, gameTime);
                        }

                        position.X += PuzzleMenuEntry.Width + puzzleMenuSpaceX;
                    }
                    // After a row, return three columns to the left and drop one row.
                    position.X -= (PuzzleMenuEntry.Width + puzzleMenuSpaceX) * 3;
                    position.Y += PuzzleMenuEntry.Height + puzzleMenuSpaceY;
                }
                // After a page, move past its three columns plus the gap between pages, and climb
                // back to the top row.
                position.X += (PuzzleMenuEntry.Width + puzzleMenuSpaceX) * 3 + puzzleGroupMenuSpaceX;
                position.Y -= (PuzzleMenuEntry.Height + puzzleMenuSpaceY) * 2;
            }

            Vector2 leftArrowPosition = new Vector2(leftArrowPositionX, leftArrowPositionY);
            Vector2 rightArrowPosition = new Vector2(rightArrowPositionX, rightArrowPositionY);

            // The arrows, like the title below, rise toward the top while the entries drop.
            leftArrowPosition.Y -= transitionOffset * ScreenManager.HalfScreenHeight * 0.28f;
            rightArrowPosition.Y -= transitionOffset * ScreenManager.HalfScreenHeight * 0.28f;

            // The pads are half the 90-pixel size, so each arrow box is centred on its position.
            leftArrowRectangle = new Rectangle((int)leftArrowPosition.X - hArrowPad, (int)leftArrowPosition.Y - vArrowPad, 90, 90);
            rightArrowRectangle = new Rectangle((int)rightArrowPosition.X - hArrowPad, (int)rightArrowPosition.Y - vArrowPad - 3, 90, 90);
            Rectangle leftTriggerRectangle = new Rectangle((int)leftArrowPosition.X + hArrowPad, (int)rightArrowPosition.Y - vArrowPad, 45, 90);
            Rectangle rightTriggerRectangle = new Rectangle((int)rightArrowPosition.X - 90, (int)rightArrowPosition.Y - vArrowPad, 45, 90);
            rightArrowRectangle.Offset(ScreenManager.TextureManager.Arrow.Width / 2, ScreenManager.TextureManager.Arrow.Height / 2);

            Vector2 titlePosition = new Vector2(ScreenManager.HalfScreenWidth, ScreenManager.HalfScreenHeight * 0.19f);
            Vector2 titleOrigin = new Vector2(font.MeasureString(menuTitle).X / 2, 0);
            Color titleColor = Color.White * TransitionAlpha;
            float titleScale = 1.25f;

            titlePosition.Y -= transitionOffset * ScreenManager.HalfScreenHeight * 0.31f;

            Color colorMenuSelected = ScreenManager.ColorSettings.MenuEntrySelected * TransitionAlpha;
            Color menuTitleBackgroundColor = ScreenManager.ColorSettings.MenuTitle * TransitionAlpha;

            Rectangle backgroundRectangle = new Rectangle((int)titlePosition.X - hPad, (int)titlePosition.Y - 21, 750, 84);
            spriteBatch.Draw(ScreenManager.blankTexture, backgroundRectangle, menuTitleBackgroundColor);
            spriteBatch.DrawString(font, menuTitle, titlePosition, titleColor, 0,
                titleOrigin, titleScale, SpriteEffects.None, 0);

            // The left arrow shows whenever an earlier page exists, and also during a backward
            // scroll so it stays visible while moving onto the first page.
            if (selectedEntry >= 6 || puzzleMenuScreenState == PuzzleMenuScreenState.TransitionPrevious)
            {
                // Draw the left Icon
                spriteBatch.Draw(ScreenManager.TextureManager.Arrow, leftArrowRectangle,
                    null, menuTitleBackgroundColor, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);

                // The arrow is drawn twice: first in the title background colour as a shadow,
                // then, unless recently pressed, shadowPad pixels up and left in the selected
                // colour, so a press makes the face sink onto its shadow.
                if (!isLeftPressed)
                {
                    leftArrowRectangle.X -= shadowPad;
                    leftArrowRectangle.Y -= shadowPad;
                }

                spriteBatch.Draw(ScreenManager.TextureManager.Arrow, leftArrowRectangle,
                    null, colorMenuSelected, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);

                spriteBatch.Draw(ScreenManager.TextureManager.LeftTrigger, leftTriggerRectangle, titleColor);
            }

            // The right arrow works the same way, shown while a later page exists or during a
            // forward scroll.
            if (selectedEntry < totalLevels - 6 || puzzleMenuScreenState == PuzzleMenuScreenState.TransitionNext)
            {
                // Draw the right Icon
                spriteBatch.Draw(ScreenManager.TextureManager.Arrow, rightArrowRectangle,
                    null, menuTitleBackgroundColor);

                if (!isRightPressed)
                {
                    rightArrowRectangle.X -= shadowPad;
                    rightArrowRectangle.Y -= shadowPad;
                }

                spriteBatch.Draw(ScreenManager.TextureManager.Arrow, rightArrowRectangle,
                    null, colorMenuSelected);

                spriteBatch.Draw(ScreenManager.TextureManager.RightTrigger, rightTriggerRectangle, titleColor);
            }

            for (int i = 0; i < buttonPrompts.Count; i++)
            {
                buttonPrompts[i].Draw(gameTime, TransitionPosition);
            }

            spriteBatch.End();

            // Restores opaque blending after the batch, which leaves its own blend state on the
            // device.
            gDevice.BlendState = BlendState.Opaque;
        }
        #endregion
        #region Event Handlers
        /// <summary>
        /// Event handler for when a puzzle menu entry is selected.
        /// </summary>
        void StageMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // The sender is the PuzzleMenuEntry whose Selected event was wired to this handler in
            // LoadContent.
            PuzzleMenuEntry currentPuzzle = (PuzzleMenuEntry)sender;

            // check if the game is in trial mode, if not open the puzzle info screen
            if (Guide.IsTrialMode && currentPuzzle.Level > 4)
            {
                // Level is zero-based, so in trial mode entries from level index 5 onward, named
                // "6A" and up, open the purchase prompt instead.
                PurchaseGameMessageBox();
            }
            else
            {
                ScreenManager.SoundManager.PlayAdvanceScreen();
                ScreenManager.AddScreen(new PuzzleInfoScreen(currentPuzzle.Level, currentPuzzle.SubLevel), e.PlayerIndex);
            }
        }

        void TransitionNext()
        {
            // Ignored while a scroll runs; the caller has already moved selectedEntry.
            if (puzzleMenuScreenState == PuzzleMenuScreenState.Active)
            {
                puzzleMenuScreenState = PuzzleMenuScreenState.TransitionNext;
                transitionTime = 0;
                // The start offset is saved because Update adds the eased distance to it each
                // frame instead of accumulating.
                xOffsetTemp = xOffset;

                isRightPressed = true;
                elapsedRightPressedTime = 0;

                UpdateTitle();
            }
        }

        void TransitionPrevious()
        {
            if (puzzleMenuScreenState == PuzzleMenuScreenState.Active)
            {
                puzzleMenuScreenState = PuzzleMenuScreenState.TransitionPrevious;
                transitionTime = 0;
                xOffsetTemp = xOffset;

                isLeftPressed = true;
                elapsedLeftPressedTime = 0;

                UpdateTitle();
            }
        }

        void UpdateTitle()
        {
            // The page index is selectedEntry / 6, and each page is one level; e.g. entry 14 on
            // the Artisan screen shows LevelNames[10 + 2].
            int levelOffset = (int)Math.Floor(selectedEntry / 6f);
            menuTitle = LevelSettings.LevelNames[startingLevel + levelOffset];
        }
        #endregion
    }
}
