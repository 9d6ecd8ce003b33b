#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
#endregion

namespace Blocks_On_A_Plane
{
    /// <summary>
    /// The pause controller screen is similar to the options screen, 
    /// but with layout adjustments based on user input.
    /// </summary>
    class PauseControllerScreen : ControllerScreen
    {
        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public PauseControllerScreen()
            : base()
        {
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Draws the pause controller screen
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // The screen behind is dimmed to half the transition alpha before the controller help
            // is drawn on top.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 0.5f);
            base.Draw(gameTime);
        }

        /// <summary>
        /// Both Draw overloads go through the same path, so the fade also applies when an effect is
        /// passed.
        /// </summary>
        public override void Draw(GameTime gameTime, ref Effect effect)
        {
            Draw(gameTime);
        }

        #endregion
    }
}
