using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace Blocks_On_A_Plane
{
    /// <summary>
    /// The unblocked screen gives the user access to the unblockables,
    /// the awardments and the game stats.
    /// </summary>
    class UnBlockedScreen : MenuScreen
    {
        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public UnBlockedScreen()
            : base("Unblocked")
        {
            // Create our menu entries.
            MenuEntry unblockableMenuEntry = new MenuEntry("Unblockables");
            // The order of these entries is the order they are added to MenuEntries below.
            MenuEntry awardmentMenuEntry = new MenuEntry("Awardments");
            MenuEntry gameStatsMenuEntry = new MenuEntry("Game Stats");

            // Hook up menu event handlers.
            unblockableMenuEntry.Selected += unblockableMenuEntrySelected;
            awardmentMenuEntry.Selected += awardmentMenuEntrySelected;
            gameStatsMenuEntry.Selected += gameStatsMenuEntrySelected;

            // Add entries to the menu.
            MenuEntries.Add(unblockableMenuEntry);
            MenuEntries.Add(awardmentMenuEntry);
            MenuEntries.Add(gameStatsMenuEntry);

            // The Next prompt slides in with the screen transition.
            AddButtonPrompt(new NextButtonPrompt(this));
            AddButtonPrompt(new BackButtonPrompt(this));
        }


        public override void LoadContent()
        {
            // This only defers to the base screen.
            base.LoadContent();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Event handler for when the Unblockable menu entry is selected.
        /// </summary>
        protected virtual void unblockableMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // A fresh screen is built on every selection, so nothing carries over between visits.
            // The sound plays before it is added.
            ScreenManager.SoundManager.PlayAdvanceScreen();
            // The selecting player's index is passed on so the new screen answers to the same
            // player.
            ScreenManager.AddScreen(new UnblockableScreen(), e.PlayerIndex);
        }

        /// <summary>
        /// Event handler for when the Awardment menu entry is selected.
        /// </summary>
        protected virtual void awardmentMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.SoundManager.PlayAdvanceScreen();
            ScreenManager.AddScreen(new AwardmentScreen(), e.PlayerIndex);
        }

        /// <summary>
        /// Event handler for when the Game Stats menu entry is selected.
        /// </summary>
        protected virtual void gameStatsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.SoundManager.PlayAdvanceScreen();
            ScreenManager.AddScreen(new GameStatScreen(), e.PlayerIndex);
        }
        #endregion
    }
}
