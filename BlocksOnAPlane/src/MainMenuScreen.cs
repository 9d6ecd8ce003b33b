namespace Blocks_On_A_Plane
{
    /// <summary>
    /// The main menu screen is the first thing displayed after the title screen.
    /// </summary>
    class MainMenuScreen : MenuScreen
    {
        /// <summary>
        /// One entry for each screen that nothing else reaches, then Exit.
        /// </summary>
        public MainMenuScreen() : base("Main Menu")
        {
            // Create the menu entries
            MenuEntry puzzlesMenuEntry = new MenuEntry("Puzzles");
            MenuEntry optionsMenuEntry = new MenuEntry("Options");
            MenuEntry controllerMenuEntry = new MenuEntry("Controller");
            MenuEntry unblockedMenuEntry = new MenuEntry("Unblocked");
            MenuEntry statisticsMenuEntry = new MenuEntry("Statistics");
            MenuEntry exitMenuEntry = new MenuEntry("Exit");

            // Hook up the menu entry event handlers
            puzzlesMenuEntry.Selected += PuzzlesMenuEntrySelected;
            optionsMenuEntry.Selected += OptionsMenuEntrySelected;
            controllerMenuEntry.Selected += ControllerMenuEntrySelected;
            unblockedMenuEntry.Selected += UnblockedMenuEntrySelected;
            statisticsMenuEntry.Selected += StatisticsMenuEntrySelected;
            exitMenuEntry.Selected += ExitMenuEntrySelected;

            // Add entries to the menu.
            MenuEntries.Add(puzzlesMenuEntry);
            MenuEntries.Add(optionsMenuEntry);
            MenuEntries.Add(controllerMenuEntry);
            MenuEntries.Add(unblockedMenuEntry);
            MenuEntries.Add(statisticsMenuEntry);
            MenuEntries.Add(exitMenuEntry);
        }

        #region Handle Input
        /// <summary>
        /// Event handler for when the Puzzles menu entry is selected.
        /// </summary>
        void PuzzlesMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.SoundManager.PlayAdvanceScreen();
            ScreenManager.AddScreen(new DifficultyMenuScreen(), e.PlayerIndex);
        }

        /// <summary>
        /// Event handler for when the Options menu entry is selected.
        /// </summary>
        void OptionsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.SoundManager.PlayAdvanceScreen();
            ScreenManager.AddScreen(new OptionsScreen(), e.PlayerIndex);
        }

        /// <summary>
        /// Event handler for when the Controller menu entry is selected.
        /// </summary>
        void ControllerMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.SoundManager.PlayAdvanceScreen();
            ScreenManager.AddScreen(new ControllerOptionsScreen(), e.PlayerIndex);
        }

        /// <summary>
        /// Event handler for when the Unblocked menu entry is selected.
        /// </summary>
        void UnblockedMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.SoundManager.PlayAdvanceScreen();
            ScreenManager.AddScreen(new UnBlockedScreen(), e.PlayerIndex);
        }

        /// <summary>
        /// Event handler for when the Statistics menu entry is selected.
        /// </summary>
        void StatisticsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.SoundManager.PlayAdvanceScreen();
            ScreenManager.AddScreen(new DifficultyStatisticsMenuScreen(), e.PlayerIndex);
        }

        /// <summary>
        /// Event handler for when the Exit menu entry is selected.
        /// </summary>
        void ExitMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.Game.Exit();
        }
        #endregion
    }
}
