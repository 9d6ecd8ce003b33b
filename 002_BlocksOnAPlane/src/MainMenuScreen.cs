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
            MenuEntry exitMenuEntry = new MenuEntry("Exit");

            exitMenuEntry.Selected += ExitMenuEntrySelected;

            MenuEntries.Add(exitMenuEntry);
        }

        #region Handle Input
        void ExitMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.Game.Exit();
        }
        #endregion
    }
}
