/*
 * Shows the puzzle difficulty menu and opens a puzzle list for the chosen tier, with Artisan,
 * Master and Bonus each locked behind progress in the tier before. Input, update and drawing all
 * wait until the save manager is initialized, so the unlock checks only read save data after that.
 * Each lock counts the 60 LevelData slots of the previous tier whose Moves is not -1 and needs 30
 * of them. When the player falls short, a message box shows the count, and closing it either way
 * resets the menu entries.
 */
using Microsoft.Xna.Framework;

namespace Blocks_On_A_Plane
{
    /// <summary>
    /// the menu for the puzzles, allows the user to select difficulty
    /// </summary>
    class DifficultyMenuScreen : MenuScreen
    {
        /// <summary>
        /// The base constructor sets the menu title, and the entries below are added in display
        /// order; a derived screen can replace menuTitle afterwards.
        /// </summary>
        public DifficultyMenuScreen() : base("Puzzles")
        {
            // Create our menu entries.
            MenuEntry easyMenuEntry = new MenuEntry("Apprentice");
            MenuEntry normalMenuEntry = new MenuEntry("Artisan");
            MenuEntry hardMenuEntry = new MenuEntry("Master");
            MenuEntry bonusMenuEntry = new MenuEntry("Bonus");

            // Hook up menu event handlers.
            easyMenuEntry.Selected += EasyMenuEntrySelected;
            // Each handler is protected virtual, so a subclass can send the same entries to other
            // screens without rewiring these events.
            normalMenuEntry.Selected += NormalMenuEntrySelected;
            hardMenuEntry.Selected += HardMenuEntrySelected;
            bonusMenuEntry.Selected += BonusMenuEntrySelected;

            // Add entries to the menu.
            MenuEntries.Add(easyMenuEntry);
            MenuEntries.Add(normalMenuEntry);
            MenuEntries.Add(hardMenuEntry);
            MenuEntries.Add(bonusMenuEntry);

            // Create our button prompts
            AddButtonPrompt(new NextButtonPrompt(this));
            AddButtonPrompt(new BackButtonPrompt(this));
        }

        /// <summary>
        /// Load graphics content for the menu.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
        }
        
        public override void HandleInput(InputState input)
        {
            // No input is handled until IsInitialized is true, so the unlock checks below never
            // read LevelData before that.
            if (!ScreenManager.SaveLoadManager.IsInitialized)
            {
                return;
            }
            
            base.HandleInput(input);
        }

        /// <summary>
        /// Override Update so no input processed on screen deactivated or transition
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                       bool coveredByOtherScreen)
        {
            // Update and Draw are skipped too, so the menu neither animates nor appears until the
            // save manager is initialized.
            if (!ScreenManager.SaveLoadManager.IsInitialized)
            {
                return;
            }
            
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        /// <summary>
        /// Draw the Menu
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            if (!ScreenManager.SaveLoadManager.IsInitialized)
            {
                return;
            }
            
            base.Draw(gameTime);
        }

        #region Handle Input
        /// <summary>
        /// Event handler for when the Apprentice menu entry is selected.
        /// </summary>
        protected virtual void EasyMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {   
            // Apprentice has no unlock condition.
            ScreenManager.SoundManager.PlayAdvanceScreen();
            ScreenManager.AddScreen(new PuzzleMenuScreen(Difficulty.Apprentice), e.PlayerIndex);
        }

        /// <summary>
        /// Event handler for when the Artisan menu entry is selected.
        /// </summary>
        protected virtual void NormalMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            int count = 0;
            // Counts Apprentice puzzles cleared: a slot in LevelData 0 to 59 counts when its Moves
            // is anything but -1.
            for (int i = 0; i < 60; i++)
            {
                if (ScreenManager.SaveLoadManager.SaveGameData.LevelData[0 + i].Moves != -1)
                {
                    count += 1;
                }
            }

            // Artisan opens at 30 of 60, half the tier; with 29 cleared, the message below reads
            // 29/60.
            if (count >= 30)
            {
                ScreenManager.SoundManager.PlayAdvanceScreen();
                ScreenManager.AddScreen(new PuzzleMenuScreen(Difficulty.Artisan), e.PlayerIndex);
            }
            else
            {
                string message = "Clear half the puzzles in Apprentice!\nApprentice Puzzles Cleared: " + count.ToString() + "/" + "60";
                MessageBoxScreen confirmExitMessageBox = new MessageBoxScreen(message, "");

                // Both Accepted and Cancelled go to AcknowledgeMessageBox, so the entries are
                // reset however the box is closed.
                confirmExitMessageBox.Accepted += AcknowledgeMessageBox;
                confirmExitMessageBox.Cancelled += AcknowledgeMessageBox;

                // The box is added for ControllingPlayer, while the puzzle screen in the other
                // branch uses the selecting player from e.
                ScreenManager.AddScreen(confirmExitMessageBox, ControllingPlayer);
            }
        }

        /// <summary>
        /// Event handler for when the Master menu entry is selected.
        /// </summary>
        protected virtual void HardMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            int count = 0;
            // Same rule as Artisan shifted by 60: slots 60 to 119, the Artisan tier, lock Master.
            for (int i = 0; i < 60; i++)
            {
                if (ScreenManager.SaveLoadManager.SaveGameData.LevelData[60 + i].Moves != -1)
                {
                    count += 1;
                }
            }

            if (count >= 30)
            {
                ScreenManager.SoundManager.PlayAdvanceScreen();
                ScreenManager.AddScreen(new PuzzleMenuScreen(Difficulty.Master), e.PlayerIndex);
            }
            else
            {
                string message = "Clear half the puzzles in Artisan!\nArtisan Puzzles Cleared: " + count.ToString() + "/" + "60";
                MessageBoxScreen confirmExitMessageBox = new MessageBoxScreen(message, "");

                confirmExitMessageBox.Accepted += AcknowledgeMessageBox;
                confirmExitMessageBox.Cancelled += AcknowledgeMessageBox;

                ScreenManager.AddScreen(confirmExitMessageBox, ControllingPlayer);
            }
        }

        /// <summary>
        /// Event handler for when the Bonus menu entry is selected.
        /// </summary>
        protected virtual void BonusMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            int count = 0;
            // Slots 120 to 179, the Master tier, lock Bonus, so LevelData must hold at least 180
            // entries.
            for (int i = 0; i < 60; i++)
            {
                if (ScreenManager.SaveLoadManager.SaveGameData.LevelData[120 + i].Moves != -1)
                {
                    count += 1;
                }
            }

            if (count >= 30)
            {
                ScreenManager.SoundManager.PlayAdvanceScreen();
                ScreenManager.AddScreen(new PuzzleMenuScreen(Difficulty.Bonus), e.PlayerIndex);
            }
            else
            {
                string message = "Clear half the puzzles in Master!\nMaster Puzzles Cleared: " + count.ToString() + "/" + "60";
                MessageBoxScreen confirmExitMessageBox = new MessageBoxScreen(message, "");

                confirmExitMessageBox.Accepted += AcknowledgeMessageBox;
                confirmExitMessageBox.Cancelled += AcknowledgeMessageBox;

                ScreenManager.AddScreen(confirmExitMessageBox, ControllingPlayer);
            }
        }


        void ExitMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.Game.Exit();
        }

        #endregion

        private void AcknowledgeMessageBox(object sender, PlayerIndexEventArgs e)
        {
            ResetMenuEntries();
        }
    }
}
