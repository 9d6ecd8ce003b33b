using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Blocks_On_A_Plane
{
    /// <summary>
    /// The options screen is brought up over the in game pause screen. Pauses the game and lets
    /// the user change some of the options.
    /// </summary>
    class PauseOptionsMenuScreen : OptionsScreen
    {
        /// <summary>
        /// Inherits the entries and prompts from OptionsScreen; only the target screens and the
        /// dimming differ.
        /// </summary>
        public PauseOptionsMenuScreen()
        {
        }

        /// <summary>
        /// Draw the screen
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Half-strength fade dims the paused game behind the menu and tracks the screen
            // transition.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 0.5f);

            base.Draw(gameTime);
        }

        #region Handle Input
        /// <summary>
        /// Event handler for when the Sound menu entry is selected.
        /// </summary>
        protected override void SoundMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.SoundManager.PlayAdvanceScreen();
            ScreenManager.AddScreen(new PauseSoundOptionsMenuScreen(), e.PlayerIndex);
        }

        /// <summary>
        /// Event handler for when the Controls menu entry is selected.
        /// </summary>
        protected override void ControlsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.SoundManager.PlayAdvanceScreen();
            ScreenManager.AddScreen(new PauseControllerScreen(), e.PlayerIndex);
        }

        #endregion
    }
}
