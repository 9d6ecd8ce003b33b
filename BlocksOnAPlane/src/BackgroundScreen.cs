/*
 * Drives a cloud layer behind other screens. LoadContent builds a CloudManager, and Update
 * advances it only while the game window is active and gameplay is not paused. Both Draw overloads
 * render the clouds the same way.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using zalveVo;

namespace Blocks_On_A_Plane
{
    class BackgroundScreen : GameScreen
    {
        #region Fields and Properties
        private CloudManager cloudManager;
        #endregion

        #region Initialization
        public BackgroundScreen()
        {
            // put 'er right through
            TransitionOnTime  = TimeSpan.FromSeconds(0.5);
            // Half a second to transition on and half a second to transition off.
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        /// <summary>
        /// Load intro background screen content
        /// </summary>
        public override void LoadContent()
        {
            cloudManager = new CloudManager(this);
        }
        #endregion

        #region Update and Draw
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, 
            bool coveredByOtherScreen)
        {
            // only update if we are not paused
            if (ScreenManager.Game.IsActive && !ScreenManager.IsGameplayPaused)
            {
                // Passes false in place of coveredByOtherScreen, so the base transition logic
                // always treats this screen as uncovered.
                base.Update(gameTime, otherScreenHasFocus, false);

                cloudManager.Update(gameTime);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            cloudManager.Draw(gameTime);
        }

        public override void Draw
            (GameTime gameTime, ref Effect effect)
        {
            // The effect argument is ignored; clouds draw exactly as in the single-argument
            // overload.
            cloudManager.Draw(gameTime);
        }
        #endregion
    }
}
