using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Blocks_On_A_Plane
{
    /// <summary>
    /// the menu for the stats
    /// </summary>
    class DifficultyStatisticsMenuScreen : DifficultyMenuScreen
    {
        /// <summary>
        /// Reuses the difficulty menu entries and the save-load wait but swaps the title and
        /// handlers.
        /// </summary>
        public DifficultyStatisticsMenuScreen()
        {
            menuTitle = "Game Stats";
        }

        /// <summary>
        /// Load graphics content for the menu.
        /// </summary>
        public override void LoadContent()
        {
            // make sure base content loads
            base.LoadContent();
        }

        #region Handle Input
        /// <summary>
        /// Event handler for when the Apprentice menu entry is selected.
        /// </summary>
        protected override void EasyMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {   
            ScreenManager.SoundManager.PlayAdvanceScreen();
            ScreenManager.AddScreen(new StatisticsInfoScreen(Difficulty.Apprentice), e.PlayerIndex);
        }

        /// <summary>
        /// Event handler for when the Artisan menu entry is selected.
        /// </summary>
        protected override void NormalMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.SoundManager.PlayAdvanceScreen();
            ScreenManager.AddScreen(new StatisticsInfoScreen(Difficulty.Artisan), e.PlayerIndex);
        }

        /// <summary>
        /// Event handler for when the Master menu entry is selected.
        /// </summary>
        protected override void HardMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.SoundManager.PlayAdvanceScreen();
            ScreenManager.AddScreen(new StatisticsInfoScreen(Difficulty.Master), e.PlayerIndex);
        }

        /// <summary>
        /// Event handler for when the Bonus menu entry is selected.
        /// </summary>
        protected override void BonusMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.SoundManager.PlayAdvanceScreen();
            ScreenManager.AddScreen(new StatisticsInfoScreen(Difficulty.Bonus), e.PlayerIndex);
        }
        #endregion
    }
}
