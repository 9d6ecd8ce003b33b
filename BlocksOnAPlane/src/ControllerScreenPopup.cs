/*
 * Shows the controller panel as a popup over gameplay. Loading pauses gameplay and drops music to
 * a tenth of the saved volume; cancelling restores both before closing. Draw darkens the screens
 * beneath by half the transition alpha, then draws the inherited panel.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Input.Touch;

namespace Blocks_On_A_Plane
{
    class ControllerScreenPopup : ControllerScreen
    {
        public ControllerScreenPopup()
            : base()
        {
            IsPopup = true;

            AddButtonPrompt(new BackButtonPrompt(this));
        }        

        public override void LoadContent()
        {
            ScreenManager.IsGameplayPaused = true;
            MediaPlayer.Volume = ScreenManager.SaveLoadManager.SaveGameData.MusicVolume * 0.1f;

            base.LoadContent();
        }

        /// <summary>
        /// Only menu-cancel is checked and the base handler is not called, so taps on the prompts
        /// do not close this popup.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            PlayerIndex player;
            if (input.IsMenuCancel(ControllingPlayer, out player))
            {
                MediaPlayer.Volume = ScreenManager.SaveLoadManager.SaveGameData.MusicVolume;
                ScreenManager.IsGameplayPaused = false;
                OnCancel(player);
            }
        }

        public override void Draw(GameTime gameTime, ref Effect effect)
        {
            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 0.5f);

            base.Draw(gameTime, ref effect);
        }
    }
}
