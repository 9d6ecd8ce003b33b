using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;

namespace Blocks_On_A_Plane
{
    /// <summary>
    /// Plays the background music. When the player's own music has control of the media player,
    /// it asks (through PromptGameHasControl) before it plays, and waits until the game has
    /// control; PlaybackFailed tells when the media player refuses to play.
    /// </summary>
    public class BackgroundMusicManager
    {
        #region Fields
        private Game game;
        private Song[] songs;
        private int currentSong;
        private bool isWaitingForControl;
        private Random random = new Random();
        #endregion

        #region Events
        public event EventHandler PromptGameHasControl;
        public event EventHandler PlaybackFailed;
        #endregion

        public BackgroundMusicManager(Game game)
        {
            this.game = game;
        }

        /// <summary>
        /// Loads one song for each background music track.
        /// </summary>
        public void LoadContent()
        {
            songs = new Song[]
            {
                game.Content.Load<Song>("Music\\" + BackgroundMusic.Title),
                game.Content.Load<Song>("Music\\" + BackgroundMusic.Gameplay),
            };
        }

        public void Update(GameTime gameTime)
        {
            // Start the music once the player has given the media player back to the game.
            if (isWaitingForControl && MediaPlayer.GameHasControl)
            {
                Play();
            }
        }

        /// <summary>
        /// Plays the current song, repeating.
        /// </summary>
        public void Play()
        {
            if (!MediaPlayer.GameHasControl)
            {
                // Ask only once while waiting.
                if (!isWaitingForControl && PromptGameHasControl != null)
                    PromptGameHasControl(this, EventArgs.Empty);

                isWaitingForControl = true;
                return;
            }

            isWaitingForControl = false;

            try
            {
                MediaPlayer.IsRepeating = true;
                MediaPlayer.Play(songs[currentSong]);
            }
            catch (InvalidOperationException)
            {
                if (PlaybackFailed != null)
                    PlaybackFailed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Picks one of the songs at random and plays it.
        /// </summary>
        public void PlayRandom()
        {
            currentSong = random.Next(songs.Length);
            Play();
        }
    }
}
