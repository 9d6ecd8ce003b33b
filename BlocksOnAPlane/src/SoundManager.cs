using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;

namespace Blocks_On_A_Plane
{
    /// <summary>
    /// Owns every sound effect and the background music manager; Play methods assume LoadContent
    /// has already run, because the effect fields are null until then.
    /// </summary>
    public class SoundManager
    {
        #region Fields

        private ScreenManager screenManager;

        /// <summary>
        /// Load sound effects here
        /// </summary>
        private SoundEffect advanceLevel;
        private SoundEffect advanceScreen;
        private SoundEffect collision;
        private SoundEffect errorBlock;
        private SoundEffect explosion;
        private SoundEffect fireworks;
        private SoundEffect magneticBlock;
        private SoundEffect menuDown;
        private SoundEffect menuUp;
        private SoundEffect pixelBlocked;
        private SoundEffect returnScreen;
        private SoundEffect sadStar;
        private SoundEffect shot;
        private SoundEffect star;
        private SoundEffect textPopup;

        private BackgroundMusicManager musicManager;

        #endregion

        /// <summary>
        /// The music handlers are attached before LoadContent, so they are in place before the
        /// music manager loads its content.
        /// </summary>
        public SoundManager(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
            musicManager       = new BackgroundMusicManager(this.screenManager.Game);
            
            // wire up for play event handlers for the music
            musicManager.PromptGameHasControl += this.MusicManagerPromptGameHasControl;
            musicManager.PlaybackFailed       += this.MusicManagerPlaybackFailed;

            Initialize();
        }

        public void Initialize()
        {
            LoadContent();
        }

        /// <summary>
        /// Asset names are relative to the game's content root; a missing asset makes Content.Load
        /// throw here, at construction time.
        /// </summary>
        public void LoadContent()
        {
            #region Effects
            advanceScreen = 
                screenManager.Game.Content.Load<SoundEffect>("Sounds\\AdvanceScreen");
            
            returnScreen  = 
                screenManager.Game.Content.Load<SoundEffect>("Sounds\\ReturnScreen");

            advanceLevel  =  
                screenManager.Game.Content.Load<SoundEffect>("Sounds\\AdvanceLevel");

            menuUp        =  
                screenManager.Game.Content.Load<SoundEffect>("Sounds\\MenuUp");

            menuDown      =  
                screenManager.Game.Content.Load<SoundEffect>("Sounds\\MenuDown");

            explosion     =  
                screenManager.Game.Content.Load<SoundEffect>("Sounds\\Explosion");

            collision     =  
                screenManager.Game.Content.Load<SoundEffect>("Sounds\\Collision");

            magneticBlock =  
                screenManager.Game.Content.Load<SoundEffect>("Sounds\\MagneticBlock");

            errorBlock    =  
                screenManager.Game.Content.Load<SoundEffect>("Sounds\\ErrorBlock");

            shot          =  
                screenManager.Game.Content.Load<SoundEffect>("Sounds\\Shot");

            fireworks     =  
                screenManager.Game.Content.Load<SoundEffect>("Sounds\\Fireworks");

            star          =  
                screenManager.Game.Content.Load<SoundEffect>("Sounds\\Star");

            sadStar       =  
                screenManager.Game.Content.Load<SoundEffect>("Sounds\\SadStar");

            textPopup     =  
                screenManager.Game.Content.Load<SoundEffect>("Sounds\\TextPopup");

            pixelBlocked  =  
                screenManager.Game.Content.Load<SoundEffect>("Sounds\\PixelBlocked");
            #endregion

            #region Music

            // load the music
            musicManager.LoadContent();

            #endregion
        }

        /// <summary>
        /// Must be called every frame so the music manager can react to playback state.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // update the music
            musicManager.Update(gameTime);
        }

        #region Playback methods
        // This sound plays between levels
        public void PlayAdvanceScreen()
        {
            advanceScreen.Play();
        }

        // This sound plays between levels
        public void PlayReturnScreen()
        {
            returnScreen.Play();
        }

        public void PlayAdvanceLevel()
        {
            advanceLevel.Play();
        }
        public void PlayMenuUp()
        {
            menuUp.Play();
        }

        public void PlayMenuDown()
        {
            menuDown.Play();
        }

        public void PlayExplosion()
        {
            explosion.Play();
        }

        public void PlayCollision()
        {
            collision.Play();
        }

        public void PlayMagneticBlock()
        {
            magneticBlock.Play();
        }

        public void PlayErrorBlock()
        {
            errorBlock.Play();
        }

        public void PlayShot()
        {
            shot.Play();
        }

        public void PlayFireworks()
        {
            fireworks.Play();
        }

        public void PlayStar()
        {
            star.Play();
        }

        public void PlaySadStar()
        {
            sadStar.Play();
        }

        public void PlayTextPopup()
        {
            textPopup.Play();
        }

        public void PlayPixelBlocked()
        {
            pixelBlocked.Play();
        }

        /// <summary>
        /// Starts the background music through the music manager.
        /// </summary>
        public void PlayBackgroundMusic()
        {
            musicManager.Play();
        }

        public void PlayRandomBackgroundMusic()
        {
            // play random background music
            musicManager.PlayRandom();
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// This event is fired when we want to turn off background music so that the player can play his own music.
        /// Please see the topic, "Custom music for your app (XNA)" on the MSDN Library for more information.
        /// </summary>
        void MusicManagerPromptGameHasControl(object sender, EventArgs e)
        {
            // ask the player whether the game's music should replace their own
            Guide.BeginShowMessageBox(
                "Use game music?",
                "Would you like to turn off your music to listen to the game's music?",
                new string[2] { "Yes", "No" }, 0, MessageBoxIcon.None,
                delegate(IAsyncResult result)
                {
                    // A null result means the box was dismissed without choosing a button, so
                    // nothing is changed.
                    int? playerChoice = Guide.EndShowMessageBox(result);
                    if (playerChoice.HasValue)
                    {
                        // Index 0 is the "Yes" button: stopping the player's media frees the media
                        // player for the game's music.
                        if (playerChoice.Value == 0)
                        {
                            MediaPlayer.Stop();
                        }

                        // we don't need to do anything here if the player wants to use his or her own music.
                    }
                }, null);

        }

        /// <summary>
        /// This event is fired if something goes wrong with music playback.
        /// Please see the topic "Custom music for your app (XNA)" on the MSDN Library for more information.
        /// </summary>
        void MusicManagerPlaybackFailed(object sender, EventArgs e)
        {
            // No callback is passed, so this box is only informational and its result is never
            // read.
            Guide.BeginShowMessageBox(
                "Music playback failed",
                    "Music playback cannot begin if the phone is connected to a PC running Zune.",
                    new string[] { "Ok" },
                    0,
                    MessageBoxIcon.None,
                    null, null);
        }
        #endregion
    }
}
