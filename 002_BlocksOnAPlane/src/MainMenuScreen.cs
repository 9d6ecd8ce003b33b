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
            MenuEntry puzzlesMenuEntry = new MenuEntry("Puzzles");
            MenuEntry optionsMenuEntry = new MenuEntry("Options");
            MenuEntry controllerMenuEntry = new MenuEntry("Controller");
            MenuEntry unblockedMenuEntry = new MenuEntry("Unblocked");
            MenuEntry statisticsMenuEntry = new MenuEntry("Statistics");
            MenuEntry exitMenuEntry = new MenuEntry("Exit");

            puzzlesMenuEntry.Selected += (sender, e) => Open(new DifficultyMenuScreen(), e);
            optionsMenuEntry.Selected += (sender, e) => Open(new OptionsScreen(), e);
            controllerMenuEntry.Selected += (sender, e) => Open(new ControllerOptionsScreen(), e);
            unblockedMenuEntry.Selected += (sender, e) => Open(new UnBlockedScreen(), e);
            statisticsMenuEntry.Selected += (sender, e) => Open(new DifficultyStatisticsMenuScreen(), e);
            exitMenuEntry.Selected += ExitMenuEntrySelected;

            MenuEntries.Add(puzzlesMenuEntry);
            MenuEntries.Add(optionsMenuEntry);
            MenuEntries.Add(controllerMenuEntry);
            MenuEntries.Add(unblockedMenuEntry);
            MenuEntries.Add(statisticsMenuEntry);
            MenuEntries.Add(exitMenuEntry);
        }

        #region Handle Input
        void Open(GameScreen screen, PlayerIndexEventArgs e)
        {
            ScreenManager.SoundManager.PlayAdvanceScreen();
            ScreenManager.AddScreen(screen, e.PlayerIndex);
        }

        void ExitMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.Game.Exit();
        }
        #endregion
    }
}
