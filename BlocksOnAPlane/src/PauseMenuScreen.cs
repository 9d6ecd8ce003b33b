/*
 * Pops up over a running puzzle, lowers the music and sets the shared gameplay-paused flag when
 * loaded. Its four entries resume play, restart the puzzle on the screen directly beneath, open
 * the pause options, or ask for confirmation before quitting to the puzzle menu. Each path that
 * closes the menu puts the music back to the saved volume and clears the paused flag before the
 * screen exits or the loading screen takes over.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

namespace Blocks_On_A_Plane
{
    class PauseMenuScreen : MenuScreen
    {
        /// <summary>
        /// Level number and sub-level letter of the current puzzle, kept so that quitting can pass
        /// them to the rebuilt puzzle menu.
        /// </summary>
        int level;
        char subLevel;

        /// <summary>
        /// Constructor.
        /// </summary>
        public PauseMenuScreen(int level, char subLevel)
            : base("Paused")
        {
            this.level = level;
            this.subLevel = subLevel;
            // Flag that there is no need for the game to transition
            // off when the pause menu is on top of it.
            Initialize();
        }

        private void Initialize()
        {
            IsPopup = true;

            // Create our menu entries.
            MenuEntry resumeGameMenuEntry = new MenuEntry("Resume");
            MenuEntry restartPuzzleMenuEntry = new MenuEntry("Restart Puzzle");
            MenuEntry optionsMenuEntry = new MenuEntry("Options");
            MenuEntry quitGameMenuEntry = new MenuEntry("Quit");

            // Hook up menu event handlers.
            resumeGameMenuEntry.Selected += ResumeMenuEntrySelected;
            restartPuzzleMenuEntry.Selected += RestartPuzzleMenuEntrySelected;
            optionsMenuEntry.Selected += OptionsMenuEntrySelected;
            quitGameMenuEntry.Selected += QuitGameMenuEntrySelected;

            // Add entries to the menu.
            MenuEntries.Add(resumeGameMenuEntry);
            MenuEntries.Add(restartPuzzleMenuEntry);
            MenuEntries.Add(optionsMenuEntry);
            MenuEntries.Add(quitGameMenuEntry);

            AddButtonPrompt(new NextButtonPrompt(this));
            AddButtonPrompt(new BackButtonPrompt(this));
        }

        public override void LoadContent()
        {
            // While paused, the music plays at a tenth of the saved volume: a saved 0.8 becomes
            // 0.08. The resume, restart, cancel and quit paths set it back to the saved value.
            MediaPlayer.Volume = ScreenManager.SaveLoadManager.SaveGameData.MusicVolume * 0.1f;

            ScreenManager.IsGameplayPaused = true;
            base.LoadContent();
        }

        #region Handle Input

        /// <summary>
        /// Event handler for when the Resume Game menu entry is selected.
        /// </summary>
        void ResumeMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            MediaPlayer.Volume = ScreenManager.SaveLoadManager.SaveGameData.MusicVolume;

            ScreenManager.IsGameplayPaused = false;
            OnCancel(e.PlayerIndex);
        }

        void RestartPuzzleMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            GameScreen[] screens = ScreenManager.GetScreens();

            // The pause menu must be the topmost screen with a gameplay screen directly under it;
            // if the second-to-last screen is anything else, this cast throws.
            GameplayScreen currentGameplayScreen = (GameplayScreen)screens[screens.Length - 2];

            currentGameplayScreen.RestartPuzzle();

            MediaPlayer.Volume = ScreenManager.SaveLoadManager.SaveGameData.MusicVolume;

            ScreenManager.IsGameplayPaused = false;

            ScreenManager.SoundManager.PlayAdvanceLevel();

            // Unlike OnCancel, this path plays the advance-level sound instead of the return sound
            // before exiting.
            ExitScreen();
        }

        void OptionsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // The options screen is pushed on top while this menu stays underneath, so the music
            // stays lowered and gameplay stays paused.
            ScreenManager.AddScreen(new PauseOptionsMenuScreen(), ControllingPlayer);

            ScreenManager.SoundManager.PlayAdvanceScreen();
        }

        /// <summary>
        /// Event handler for when the Quit Game menu entry is selected.
        /// </summary>
        void QuitGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            const string message = "Are you sure you want to quit this level?";

            MessageBoxScreen confirmQuitMessageBox = new MessageBoxScreen(message);

            // The answer comes back through these two handlers; until then, nothing is changed.
            confirmQuitMessageBox.Accepted += ConfirmQuitMessageBoxAccepted;
            confirmQuitMessageBox.Cancelled += ConfirmQuitMessageBoxCancelled;

            ScreenManager.AddScreen(confirmQuitMessageBox, ControllingPlayer);
        }

        void ConfirmQuitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            MediaPlayer.Volume = ScreenManager.SaveLoadManager.SaveGameData.MusicVolume;

            ScreenManager.IsGameplayPaused = false;

            // Screen list handed to the loading screen, ending with a puzzle menu built from the
            // stored level and sub-level.
            GameScreen[] backgroundScreens = new GameScreen[] 
            {
                new TitleScreen(), new MainMenuScreen(), new DifficultyMenuScreen(), new PuzzleMenuScreen(level, subLevel),
            };

            ScreenManager.SoundManager.PlayReturnScreen();

            LoadingScreen.Load(ScreenManager, false, ControllingPlayer, backgroundScreens);
        }

        void ConfirmQuitMessageBoxCancelled(object sender, PlayerIndexEventArgs e)
        {
            // Declining the quit resets the state of each entry so the menu is ready for another
            // choice.
            for (int i = 0; i < MenuEntries.Count; i++)
            {
                MenuEntries[i].ResetState();
            }
        }

        #endregion

        #region Draw

        /// <summary>
        /// Draws the pause menu screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Darken down any other screens that were drawn beneath the pause menu.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 0.5f);

            // Draw the menu.
            base.Draw(gameTime);
        }

        /// <summary>
        /// This overload ignores the effect and draws the same darkened menu as the plain Draw.
        /// </summary>
        public override void Draw(GameTime gameTime, ref Effect effect)
        {
            Draw(gameTime);
        }

        #endregion

        /// <summary>
        /// Resume also ends here; this method restores the saved music volume, clears the paused
        /// flag and plays the return sound before the screen exits.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            MediaPlayer.Volume = ScreenManager.SaveLoadManager.SaveGameData.MusicVolume;

            ScreenManager.IsGameplayPaused = false;

            ScreenManager.SoundManager.PlayReturnScreen();

            ExitScreen();
        }
    }
}
