/*
 * Sound settings menu with two horizontal sliders, one for sound-effect volume and one for music.
 * LoadContent places each draggable handle from the saved 0..1 volume. After that, the menu-key
 * path in HandleInput and the drag path in SliderHandlePositionChanged both turn a handle position
 * into a volume, apply it to SoundEffect.MasterVolume or MediaPlayer.Volume and store it in the
 * save data. Update runs the handles before the base screen, and Draw repositions them each frame
 * so they slide with the transition. ExitScreen writes the save data on a new thread when the
 * controlling player is signed in.
 */
using System;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

using zalveVo;

namespace Blocks_On_A_Plane
{
    class SoundOptionsScreen : MenuScreen
    {
        #region Fields and Properties
        /// <summary>
        /// Label texts, drawn centred on their backing panels.
        /// </summary>
        protected string SFXLabel;
        protected string musicLabel;

        /// <summary>
        /// Y centre of the SFX label panel; the handle and slider strip for this setting sit 70
        /// pixels lower, at 270.
        /// </summary>
        protected int SFXVolumeRectPositionY  = 200;
        protected int SFXVolumeButtonY        = 270;
        /// <summary>
        /// Filled in by LoadContent from the saved volume.
        /// </summary>
        protected int SFXVolumeButtonX;

        /// <summary>
        /// Music row, laid out the same way 180 pixels below the SFX row.
        /// </summary>
        protected int musicVolumeRectPositionY = 380;
        protected int musicVolumeButtonY       = 450;
        protected int musicVolumeButtonX;

        /// <summary>
        /// Draggable handles; the position handler compares the sender against these to decide
        /// which volume changed.
        /// </summary>
        protected Button handleSFXVolumeButton;
        protected Button handleMusicVolumeButton;

        protected int SFXVolumeSliderY    = 270;
        protected int musicVolumeSliderY  = 450;

        /// <summary>
        /// Half extents of each label panel, giving a 400 by 54 rectangle centred on the label
        /// origin.
        /// </summary>
        protected int hBackgroundPad      = 200;
        protected int vBackgroundPad      = 27;
        /// <summary>
        /// Left edge of the handle drag range; with dragRestrictionWidth 280, handles move between
        /// X 500 and 780, and that span maps to volume 0..1.
        /// </summary>
        protected int dragRestrictionX    = 500;
        /// <summary>
        /// Half extents of each slider strip, giving a 280 by 4 rectangle, the same width as the
        /// drag range.
        /// </summary>
        protected int hSliderPad          = 140;
        protected int vSliderPad          = 2;

        /// <summary>
        /// True while the SFX slider is selected, false for music.
        /// </summary>
        protected bool sfxMenu            = true;
        protected int dragRestrictionWidth = 280;
        #endregion

        #region Initialization

        public SoundOptionsScreen()
            : base("Sound")
        {
            SFXLabel   = "SFX Volume";
            musicLabel = "Music Volume";

            // Adds a back prompt to the menu.
            AddButtonPrompt(new BackButtonPrompt(this));
        }

        /// <summary>
        /// Loads graphics content for this screen (we use the base Content
        /// ContentManager.
        /// </summary>
        public override void LoadContent()
        {
            //The location is from 500 to 780. The length is 280
            SFXVolumeButtonX = (int)((dragRestrictionWidth * ScreenManager.SaveLoadManager.SaveGameData.SFXVolume) + dragRestrictionX);
            // For example, a saved SFX volume of 0.5 gives X = 280 * 0.5 + 500 = 640.
            Vector2 SFXVolumeButtonPosition = new Vector2(SFXVolumeButtonX, 
                                                          SFXVolumeButtonY);
            handleSFXVolumeButton = new Button(ScreenManager.TextureManager.StandardBlock,
                                                  ScreenManager.Game);
            handleSFXVolumeButton.SetSpriteBatch(ScreenManager.SpriteBatch);
            // With the origin at the texture centre, PositionOfOrigin is the handle's centre,
            // which is what the slider-to-volume math measures.
            handleSFXVolumeButton.PositionOrigin  = handleSFXVolumeButton.TextureCenter;
            handleSFXVolumeButton.PositionOfOrigin = SFXVolumeButtonPosition;
            // A zero-height rectangle at the handle's own Y confines dragging to a horizontal line
            // from 500 to 780.
            handleSFXVolumeButton.DragRestrictions = new Rectangle(dragRestrictionX, (int)handleSFXVolumeButton.PositionOfOrigin.Y, 
                dragRestrictionWidth, 0);
            // Routes drags to SliderHandlePositionChanged, which is virtual so subclasses can
            // change how a position becomes a volume.
            handleSFXVolumeButton.PositionChanged += this.SliderHandlePositionChanged;
            handleSFXVolumeButton.AllowDrag = true;


            //The location is from 500 to 780. The length is 280
            musicVolumeButtonX     = (int)((dragRestrictionWidth * 
                                           ScreenManager.SaveLoadManager.SaveGameData.MusicVolume) + 
                                                                   dragRestrictionX);
            // Music handle, built the same way from the saved music volume.
            Vector2 musicVolumeButtonPosition = new Vector2(musicVolumeButtonX, 
                                                            musicVolumeButtonY);

            handleMusicVolumeButton = new Button(ScreenManager.TextureManager.StandardBlock,
                                                  ScreenManager.Game);
            handleMusicVolumeButton.SetSpriteBatch(ScreenManager.SpriteBatch);
            handleMusicVolumeButton.PositionOrigin   = handleMusicVolumeButton.TextureCenter;
            handleMusicVolumeButton.PositionOfOrigin = musicVolumeButtonPosition;
            handleMusicVolumeButton.DragRestrictions = new Rectangle(dragRestrictionX, (int)handleMusicVolumeButton.PositionOfOrigin.Y, 
                dragRestrictionWidth, 0);
            handleMusicVolumeButton.PositionChanged += this.SliderHandlePositionChanged;
            handleMusicVolumeButton.AllowDrag = true;

            base.LoadContent();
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
                // Steps from the live volume, not from the handle's position.
                float temp = sfxMenu ? SoundEffect.MasterVolume : MediaPlayer.Volume;
                Button currentHandle = sfxMenu ? 
                                            handleSFXVolumeButton : handleMusicVolumeButton;

                temp -= 0.1f;
                // Clamping keeps repeated presses inside 0..1; for example, 0.05 minus 0.1 becomes
                // 0.
                temp = MathHelper.Clamp(temp, 0f, 1f);

                Vector2 tempPosition = currentHandle.PositionOfOrigin;
                // Converts the new value to a handle X; for example, 0.3 gives 0.3 * 280 + 500 =
                // 584.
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
                    // In this screen music volume equals the slider value directly.
                    MediaPlayer.Volume = temp;
                    ScreenManager.SaveLoadManager.SaveGameData.MusicVolume = temp;
                }
                
                // play the menu sound
                if (temp != 0)
                {
                    // No click once the value has been clamped to the minimum.
                    ScreenManager.SoundManager.PlayMenuUp();
                }
            }

            if (input.IsMenuRight(ControllingPlayer))
            {
                float temp           = sfxMenu ? SoundEffect.MasterVolume : MediaPlayer.Volume;
                Button currentHandle = sfxMenu ? 
                                            handleSFXVolumeButton : handleMusicVolumeButton;

                temp += 0.1f;
                // For example, 0.95 plus 0.1 clamps to 1.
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
                    MediaPlayer.Volume = temp;
                    ScreenManager.SaveLoadManager.SaveGameData.MusicVolume = temp;
                }

                // play the menu sound
                if (temp != 1)
                {
                    // No click once the value has been clamped to the maximum.
                    ScreenManager.SoundManager.PlayMenuDown();
                }
            }

            PlayerIndex player;
            // Cancel closes the screen through OnCancel, which leads to ExitScreen and the save.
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
            SpriteBatch batch = ScreenManager.SpriteBatch;
            SpriteFont font   = ScreenManager.MenuFont;

            // Labels, handles and strips are centred horizontally on half the screen width, with
            // fixed Y values from the fields.
            Vector2 SFXVolumeRectOrigin  = new Vector2(ScreenManager.HalfScreenWidth, 
                                                       SFXVolumeRectPositionY);
            Vector2 SFXVolumeTextOrigin  = new Vector2(font.MeasureString(SFXLabel).X / 2, 
                                                       font.MeasureString(SFXLabel).Y / 2);
            // The handle keeps its current X, set by dragging or stepping, while its Y is rebuilt
            // from the fixed row value each frame, so the transition offset does not build up
            // across frames.
            Vector2 SFXVolumeButtonPos   = new Vector2(
                                                       handleSFXVolumeButton.PositionOfOrigin.X, 
                                                       SFXVolumeButtonY);
            Vector2 SFXVolumeSliderOrigin = new Vector2(ScreenManager.HalfScreenWidth,
                                                       SFXVolumeSliderY);

            Vector2 musicVolumeRectOrigin  = new Vector2(ScreenManager.HalfScreenWidth, 
                                                       musicVolumeRectPositionY);
            Vector2 musicVolumeTextOrigin  = new Vector2(font.MeasureString(musicLabel).X / 2, 
                                                         font.MeasureString(musicLabel).Y / 2);
            Vector2 musicVolumeButtonPos   = new Vector2(
                                                       handleMusicVolumeButton.PositionOfOrigin.X, 
                                                       musicVolumeButtonY);
            Vector2 musicVolumeSliderOrigin = new Vector2(ScreenManager.HalfScreenWidth,
                                                       musicVolumeSliderY);

            // Make the menu slide into place during transitions, using a
            // power curve to make things look more interesting (this makes
            // the movement slow down as it nears the end).
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            // -= moves it on the screen; += moves it off the screen
            SFXVolumeRectOrigin.Y += transitionOffset * ScreenManager.GraphicsDevice.Viewport.Height;
            // TransitionPosition squared times the viewport height pushes each element down; at
            // TransitionPosition 0.5 the offset is a quarter of the screen height.
            SFXVolumeButtonPos.Y  += transitionOffset * ScreenManager.GraphicsDevice.Viewport.Height;
            SFXVolumeSliderOrigin.Y   += transitionOffset * ScreenManager.GraphicsDevice.Viewport.Height;

            // The handles are moved here, in Draw, so they ride the same transition as the panels.
            handleSFXVolumeButton.PositionOfOrigin = SFXVolumeButtonPos;

            musicVolumeRectOrigin.Y += transitionOffset * ScreenManager.GraphicsDevice.Viewport.Height;
            musicVolumeButtonPos.Y  += transitionOffset * ScreenManager.GraphicsDevice.Viewport.Height;
            musicVolumeSliderOrigin.Y   += transitionOffset * ScreenManager.GraphicsDevice.Viewport.Height;
            
            handleMusicVolumeButton.PositionOfOrigin = musicVolumeButtonPos;

            // set the colors so that the menu item is highlighted
            Color SFXVolumeColor = sfxMenu ? Color.Yellow * TransitionAlpha : 
                                             Color.White * TransitionAlpha;
            // The selected row's label is drawn yellow and the other white, both faded by
            // TransitionAlpha.
            Color musicVolumeColor = sfxMenu ? Color.White * TransitionAlpha : 
                                               Color.Yellow * TransitionAlpha;

            // Both panels use the popup colour at 85 percent.
            Color sliderColor = ScreenManager.ColorSettings.PopupColor * 0.85f;

            // the rectangles
            Rectangle labelRectangle = new Rectangle((int)(SFXVolumeRectOrigin.X - hBackgroundPad), 
                                                     (int)(SFXVolumeRectOrigin.Y - vBackgroundPad), 
                                                     hBackgroundPad * 2, 
                                                     vBackgroundPad * 2);
            // The slider strip is centred on the slider origin: hSliderPad 140 and vSliderPad 2
            // give a 280 by 4 rectangle.
            Rectangle sliderRectangle = new Rectangle((int)(SFXVolumeSliderOrigin.X - hSliderPad), 
                                                      (int)(SFXVolumeSliderOrigin.Y - vSliderPad), hSliderPad * 2, 
                                                       vSliderPad * 2);

            // the background rectangle
            Rectangle musicLabelRectangle = new Rectangle((int)(musicVolumeRectOrigin.X - hBackgroundPad), 
                                                          (int)(musicVolumeRectOrigin.Y - vBackgroundPad), 
                                                          hBackgroundPad * 2, 
                                                          vBackgroundPad * 2);
            // Music panel and strip, built the same way from the music origins.
            Rectangle musicSliderRectangle = new Rectangle((int)(musicVolumeSliderOrigin.X - hSliderPad), 
                                                           (int)(musicVolumeSliderOrigin.Y - vSliderPad), hSliderPad * 2, 
                                                           vSliderPad * 2);

            // Draw text
            batch.Begin();

            // Each panel is drawn before its label so the text lies on top, and the strip follows.
            batch.Draw(ScreenManager.blankTexture, labelRectangle, sliderColor);
            batch.DrawString(font, SFXLabel, SFXVolumeRectOrigin, SFXVolumeColor, 0,
                SFXVolumeTextOrigin, 1, SpriteEffects.None, 0);
            batch.Draw(ScreenManager.TextureManager.SliderStrip, sliderRectangle, Color.White);

            batch.Draw(ScreenManager.blankTexture, musicLabelRectangle, sliderColor);
            batch.DrawString(font, musicLabel, musicVolumeRectOrigin, musicVolumeColor, 0,
                musicVolumeTextOrigin, 1, SpriteEffects.None, 0);
            batch.Draw(ScreenManager.TextureManager.SliderStrip, musicSliderRectangle, Color.White);

            batch.End();

            // The handles draw after the batch ends, through the sprite batch given to them in
            // LoadContent.
            handleSFXVolumeButton.Draw(gameTime);
            handleMusicVolumeButton.Draw(gameTime);

            // The base menu draws last, over the sliders.
            base.Draw(gameTime);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // update the slider handles before the base screen
            handleSFXVolumeButton.Update(gameTime);
            handleMusicVolumeButton.Update(gameTime);

            // The handles are updated first, then the base screen runs its own update.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
        #endregion

        #region Handle Events
        /// <summary>
        /// Turns a handle's X back into a 0..1 volume; for example, X 640 gives (640 - 500) / 280 =
        /// 0.5.
        /// </summary>
        protected virtual void SliderHandlePositionChanged(object sender, EventArgs e)
        {
            Button btn = sender as Button;

            // the left and right positions have to be subtracted
            float position = (btn.PositionOfOrigin.X - btn.DragRestrictions.Left) / 
                              btn.DragRestrictions.Width;
            // The clamp limits the value to 0..1 even if the handle sits outside the drag range.
            position = MathHelper.Clamp(position, 0.0f, 1.0f);

            // A reference comparison decides which setting the moved handle controls.
            if (btn == handleSFXVolumeButton)
            {
                SoundEffect.MasterVolume =  position;
                ScreenManager.SaveLoadManager.SaveGameData.SFXVolume = position;
            }
            else if (btn == handleMusicVolumeButton)
            {
                // Music volume is applied unscaled here; the pause subclass overrides this to
                // scale it.
                MediaPlayer.Volume =  position;
                ScreenManager.SaveLoadManager.SaveGameData.MusicVolume = position;
            }
        }

        /// <summary>
        /// Saves only when a gamer is signed in on the controlling player's index; otherwise the
        /// screen just exits.
        /// </summary>
        public override void ExitScreen()
        {
            // only save when the controlling player is signed in
            SignedInGamer gamer = Gamer.SignedInGamers[ControllingPlayer.Value];

            // save the game to storage
            if (gamer != null)
            {
                // The save runs on its own thread, so base.ExitScreen is called at once without
                // waiting for the save to finish.
                Thread newSaveGameThread = new Thread(() =>
                    {
                        ScreenManager.SaveLoadManager.DoSaveGame();
                    });

                newSaveGameThread.Start();
            }
            
            base.ExitScreen();
        }
        #endregion
    }
}
