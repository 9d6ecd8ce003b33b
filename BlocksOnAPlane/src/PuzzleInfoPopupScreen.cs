/*
 * Shows the puzzle information screen as a popup with a Back prompt over the paused game. Loading
 * lowers the music to a tenth of the saved volume and sets the gameplay pause flag. Either way of
 * leaving, the cancel input or a tap on a prompt's rectangle, restores the full saved volume and
 * clears the pause before calling OnCancel. Drawing darkens what lies beneath, then draws the game
 * screen layer and the base information screen on top.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input.Touch;

namespace Blocks_On_A_Plane
{
    class PuzzleInfoPopupScreen : PuzzleInfoScreen
    {
        #region Constructors
        public PuzzleInfoPopupScreen(int level, char subLevel)
            : base(level, subLevel)
        {
        }
        #endregion

        #region Initialize
        public override void Initialize()
        {
            IsPopup = true;
            AddButtonPrompt(new BackButtonPrompt(this));
        }
        #endregion

        #region Load Content
        public override void LoadContent()
        {
            // The saved MusicVolume is scaled to a tenth, so a saved 0.8 plays at 0.08 while the
            // popup is open.
            MediaPlayer.Volume = ScreenManager.SaveLoadManager.SaveGameData.MusicVolume * 0.1f;
            ScreenManager.IsGameplayPaused = true;
            base.LoadContent();
        }
        #endregion

        #region Handle Input
        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            // We pass in our ControllingPlayer, which may either be null (to
            // accept input from any player) or a specific index. If we pass a null
            // controlling player, the InputState helper returns to us which player
            // actually provided the input.
            if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                // The volume and pause flag are restored before OnCancel, so the screen underneath
                // resumes with normal music.
                MediaPlayer.Volume = ScreenManager.SaveLoadManager.SaveGameData.MusicVolume;
                ScreenManager.IsGameplayPaused = false;
                OnCancel(playerIndex);
            }

            foreach (GestureSample gesture in input.Gestures)
            {
                if (gesture.GestureType == GestureType.Tap)
                {
                    // A 10x10 box centred on the tap point makes the hit test a little forgiving
                    // instead of needing an exact pixel.
                    Rectangle tapLocationRectangle = new Rectangle((int)gesture.Position.X - 5, (int)gesture.Position.Y - 5, 10, 10);

                    for (int i = 0; i < buttonPrompts.Count; i++)
                    {
                        ButtonPrompt buttonPrompt = buttonPrompts[i];

                        // BackgroundRectangle holds the position from the last Draw, so the hit
                        // area follows the prompt's drawn location.
                        if (buttonPrompt.BackgroundRectangle.Intersects(tapLocationRectangle))
                        {
                            MediaPlayer.Volume = ScreenManager.SaveLoadManager.SaveGameData.MusicVolume;
                            ScreenManager.IsGameplayPaused = false;
                            OnCancel(playerIndex);
                        }
                    }
                }
            }
        }
        #endregion

        #region Draw
        public override void Draw(GameTime gameTime)
        {
            // Passes half the transition alpha, so the fade is at most 0.5 and the screen beneath
            // stays partly visible.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 0.5f);

            GameScreenDraw(gameTime);

            base.Draw(gameTime);
        }

        public override void Draw(GameTime gameTime, ref Effect effect)
        {
            Draw(gameTime);
        }
        #endregion
    }
}
