using Microsoft.Xna.Framework;

namespace Blocks_On_A_Plane
{
    /// <summary>
    /// The options screen.  Allows the user to change certain aspects of the game.
    /// </summary>
    class OptionsScreen : MenuScreen
    {
        /// <summary>
        /// Entries are added in the order they are shown: Sound, then Controls.
        /// </summary>
        public OptionsScreen() : base("Options")
        {
            // Create the menu entries
            MenuEntry soundMenuEntry = new MenuEntry("Sound");
            MenuEntry controlsMenuEntry = new MenuEntry("Controls");

            // Hook up the menu entry event handlers
            soundMenuEntry.Selected += SoundMenuEntrySelected;
            controlsMenuEntry.Selected += ControlsMenuEntrySelected;

            // Add entries to the menu.
            MenuEntries.Add(soundMenuEntry);
            MenuEntries.Add(controlsMenuEntry);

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

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        #region Handle Input
        /// <summary>
        /// Event handler for when the Sound menu entry is selected.
        /// </summary>
        protected virtual void SoundMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.SoundManager.PlayAdvanceScreen();
            ScreenManager.AddScreen(new SoundOptionsScreen(), e.PlayerIndex);
        }

        /// <summary>
        /// Event handler for when the Controls menu entry is selected.
        /// </summary>
        protected virtual void ControlsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.SoundManager.PlayAdvanceScreen();
            ScreenManager.AddScreen(new ControllerScreen(), e.PlayerIndex);
        }

        #endregion
    }
}
