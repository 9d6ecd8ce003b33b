/*
 * Pause-menu version of the sound options screen, reusing its sliders, layout and save-on-exit. Up
 * or down toggles which slider is selected, left or right steps it by 0.1 and moves its handle,
 * and dragging a handle reports back through SliderHandlePositionChanged. Unlike the base screen,
 * music plays at a tenth of the slider value, while the save data keeps the full 0..1 slider
 * value. Draw darkens what lies beneath before drawing the menu.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

using zalveVo;

namespace Blocks_On_A_Plane
{
    class PauseSoundOptionsMenuScreen : SoundOptionsScreen
    {
        #region Initialization

        public PauseSoundOptionsMenuScreen()
            : base()
        {
        }
        #endregion

        #region Handle Input
        /// <summary>
        /// Handle input
        /// </summary>
        public override void HandleInput(InputState input)
        {
            if (input.IsMenuUp(ControllingPlayer))
            {
                ScreenManager.SoundManager.PlayMenuUp();
                // With only two sliders, up and down both just flip the selection.
                sfxMenu = !sfxMenu;
            }
            if (input.IsMenuDown(ControllingPlayer))
            {
                ScreenManager.SoundManager.PlayMenuDown();
                sfxMenu = !sfxMenu;
            }

            // lower the volume of the selected slider
            if (input.IsMenuLeft(ControllingPlayer))
            {
                // Player volume is multiplied by ten to undo the 0.1 scale applied when it was
                // set, putting temp back on the 0..1 slider scale; for example, a player volume of
                // 0.05 reads as 0.5.
                float temp = sfxMenu ? SoundEffect.MasterVolume : 
                                                       MediaPlayer.Volume * 10f;
                Button currentHandle = sfxMenu ?
                                            handleSFXVolumeButton : handleMusicVolumeButton;

                temp -= 0.1f;
                temp = MathHelper.Clamp(temp, 0f, 1f);

                Vector2 tempPosition = currentHandle.PositionOfOrigin;
                // Maps the 0..1 value onto the drag range: with Left 500 and Width 280, a value of
                // 0.5 puts the handle at X 640.
                tempPosition.X = temp * currentHandle.DragRestrictions.Width + currentHandle.DragRestrictions.Left;

                currentHandle.PositionOfOrigin = tempPosition;

                // set the volume settings and save
                if (sfxMenu)
                {
                    SoundEffect.MasterVolume = temp;
                    ScreenManager.SaveLoadManager.SaveGameData.SFXVolume = temp;
                }
                else
                {
                    // Music plays at a tenth of the slider value: a slider value of 0.6 sets
                    // player volume 0.06, while 0.6 is saved.
                    MediaPlayer.Volume = temp * 0.1f;
                    ScreenManager.SaveLoadManager.SaveGameData.MusicVolume = temp;
                }

                // play the menu sound
                if (temp != 0)
                {
                    // No click once the value has been clamped to the bottom.
                    ScreenManager.SoundManager.PlayMenuUp();
                }
            }

            if (input.IsMenuRight(ControllingPlayer))
            {
                float temp = sfxMenu ? SoundEffect.MasterVolume :
                                                       MediaPlayer.Volume * 10f;
                Button currentHandle = sfxMenu ?
                                            handleSFXVolumeButton : handleMusicVolumeButton;

                // Same steps as the left branch, but upward: player volume 0.03 reads as 0.3 and
                // becomes 0.4.
                temp += 0.1f;
                temp = MathHelper.Clamp(temp, 0f, 1f);

                Vector2 tempPosition = currentHandle.PositionOfOrigin;
                tempPosition.X = temp * currentHandle.DragRestrictions.Width + currentHandle.DragRestrictions.Left;

                currentHandle.PositionOfOrigin = tempPosition;

                // set the volume settings and save
                if (sfxMenu)
                {
                    SoundEffect.MasterVolume = temp;
                    ScreenManager.SaveLoadManager.SaveGameData.SFXVolume = temp;
                }
                else
                {
                    MediaPlayer.Volume = temp * 0.1f;
                    ScreenManager.SaveLoadManager.SaveGameData.MusicVolume = temp;
                }

                // play the menu sound
                if (temp != 1)
                {
                    // No click once the value has been clamped to the top.
                    ScreenManager.SoundManager.PlayMenuDown();
                }
            }

            PlayerIndex player;
            if (input.IsMenuCancel(ControllingPlayer, out player))
            {
                OnCancel(player);
            }
        }
        #endregion

        #region Update and Draw
        /// <summary>
        /// Draws the menu.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // inactive background
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 0.5f);
            
            // The backdrop is darkened at half the transition alpha before the base screen draws
            // the sliders over it.
            base.Draw(gameTime);
        }

        protected override void SliderHandlePositionChanged(object sender, EventArgs e)
        {
            Button btn = sender as Button;

            // the left and right positions have to be subtracted
            float position = (btn.PositionOfOrigin.X - btn.DragRestrictions.Left) /
                              btn.DragRestrictions.Width;
            position = MathHelper.Clamp(position, 0.0f, 1.0f);

            if (btn == handleSFXVolumeButton)
            {
                SoundEffect.MasterVolume = position;
                ScreenManager.SaveLoadManager.SaveGameData.SFXVolume = position;
            }
            else if (btn == handleMusicVolumeButton)
            {
                // The drag path applies the same tenth scaling as the keyboard path, so both leave
                // saved music volume at ten times the player volume.
                MediaPlayer.Volume = position * 0.1f;
                ScreenManager.SaveLoadManager.SaveGameData.MusicVolume = position;
            }
        }
        #endregion
    }
}
