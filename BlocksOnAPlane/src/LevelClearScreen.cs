/*
 * Shows the results popup after a puzzle is cleared. It formats the run's moves and time, grades
 * each against medal targets, and writes new best records and rewards into the shared save data.
 * It then reveals the results in three timed stages, each with its own sound and effects. The
 * constructor builds the strings and medals. LoadContent writes records, then checks awardments
 * and unlockables against the updated data, then starts a save. Reward popups queue in textPopups
 * and appear one at a time, and the menu choices act on the gameplay screen directly beneath this
 * one in the screen stack.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
#endregion

namespace Blocks_On_A_Plane
{
    class LevelClearScreen : PuzzleInfoScreen
    {
        /// <summary>
        /// Celebration particle bursts: AddCelebrationExplosion adds them, UpdateExplosions
        /// advances them and drops each one once it reports dead, and Draw renders them.
        /// </summary>
        List<ParticleExplosion> explosions = new List<ParticleExplosion>();
        /// <summary>
        /// A single settings instance passed to every explosion this screen creates.
        /// </summary>
        ParticleSettings particleSettings = new ParticleSettings();
        /// <summary>
        /// Queue of reward popups. Only the head entry is updated and drawn, and it is removed once
        /// inactive, so popups appear one after another in the order CheckAwardments and
        /// CheckUnblockables added them.
        /// </summary>
        List<TextPopup> textPopups = new List<TextPopup>();

        /// <summary>
        /// Set to 1 by the constructor; LoadContent writes it to the save only when it is higher
        /// than the stored star count for this puzzle.
        /// </summary>
        int stars;
        int strafes;
        int rotates;
        int shots;
        int totalMoves;
        /// <summary>
        /// The run's finish time as given. It is saved at full precision, while the displayed
        /// string and medal grading use a rounded copy built in InitializeMedalsAndStrings.
        /// </summary>
        TimeSpan time;
        /// <summary>
        /// Shown in half-size text just under the total moves line.
        /// </summary>
        string movesBreakdownString;
        
        /// <summary>
        /// One-shot flags. Draw runs every frame while TransitionPosition sits in a stage's band,
        /// so these make each stage's sound, shake, vibration and explosion fire only once.
        /// </summary>
        bool firstTransitionFinished;
        bool secondTransitionFinished;
        bool thirdTransitionFinished;

        /// <summary>
        /// Strings and medals are built here from the run's figures, so they already exist when
        /// Initialize, LoadContent and Draw run.
        /// </summary>
        public LevelClearScreen(int level, char subLevel, TimeSpan time, int strafes, int rotates, int shots, int totalMoves): base(level, subLevel)
        {            
            stars = 1;
            this.time = time;
            this.strafes = strafes;
            this.rotates = rotates;
            this.shots = shots;
            this.totalMoves = totalMoves;
            InitializeMedalsAndStrings();
            
            firstTransitionFinished = false;
            secondTransitionFinished = false;
            thirdTransitionFinished = false;
        }

        /// <summary>
        /// Needs to either be solved or after puzzles are solved
        /// if this is ever on another screen
        /// </summary>
        private void InitializeMedalsAndStrings()
        {
            subtitle = "Cleared!";
            movesString = "Your Moves: " + totalMoves.ToString();
            movesBreakdownString = "Strafes: " + strafes + " Rotates: " + rotates + " Shots: " + shots;

            // Only the minutes, seconds and milliseconds components of the time are read here.
            int milliseconds = time.Milliseconds;
            int seconds = time.Seconds;
            int minutes = time.Minutes;

            // Rounds milliseconds to hundredths: a last digit above 5 adds 10 before the
            // truncation below drops the last digit. For 236 ms, 6 is above 5, so it becomes 246,
            // then 240, shown as "24". For 235 ms, 5 is not above 5, so it becomes 230, shown as
            // "23".
            if ((milliseconds % 10) > 5)
            {
                milliseconds += 10;
                // Only 996 to 999 can reach here after the +10, giving 1006 to 1009. These carry
                // into seconds, so 996 becomes 1006, then 6, and finally 0 after truncation.
                if (milliseconds >= 1000)
                {
                    seconds += 1;
                    milliseconds -= 1000;
                    // A carry into seconds can itself carry into minutes; 59 s 997 ms becomes 0 s
                    // 7 ms with one more minute, and the truncation below then turns 7 ms into 0.
                    if (seconds >= 60)
                    {
                        seconds -= 60;
                        minutes += 1;
                        // Beyond 59 minutes the value is held at 59:59.999, which the truncation
                        // below turns into a displayed 59:59.99.
                        if (minutes > 59)
                        {
                            minutes = 59;
                            seconds = 59;
                            milliseconds = 999;
                        }
                    }
                }
            }
            // Drops the last digit, leaving a multiple of 10 that matches exactly what the string
            // shows.
            milliseconds -= (milliseconds % 10);

            // Formats as mm:ss.hh: milliseconds are padded to three digits and only the first two
            // kept, so 40 ms becomes "040" and shows as "04".
            timerString = "Your Time: " + minutes.ToString("00") + ":" + seconds.ToString("00") + "." + milliseconds.ToString("000").Substring(0, 2);

            // Medals are graded against this rounded value rather than the raw time, so the grade
            // matches the time the player sees on screen.
            TimeSpan timeToCompare = new TimeSpan(0, 0, minutes, seconds, milliseconds);

            // Each target is inclusive and tiers are tried from gold down, so the first one met
            // wins; if none is met, movesMedal keeps the value it already held.
            if (totalMoves <= goldMedalMoves)
                movesMedal = Medal.Gold;
            else if (totalMoves <= silverMedalMoves)
                movesMedal = Medal.Silver;
            else if (totalMoves <= bronzeMedalMoves)
                movesMedal = Medal.Bronze;

            // Same inclusive gold, silver, bronze check for the rounded time; an unmet bronze
            // target leaves timeMedal unchanged.
            if (timeToCompare <= goldMedalTime)
                timeMedal = Medal.Gold;
            else if (timeToCompare <= silverMedalTime)
                timeMedal = Medal.Silver;
            else if (timeToCompare <= bronzeMedalTime)
                timeMedal = Medal.Bronze;
        }

        /// <summary>
        /// Sets the popup's transition times and wires the three menu entries to their handlers.
        /// </summary>
        public override void Initialize()
        {
            // Marked as a popup, so the screens beneath it are not transitioned off while it is
            // shown.
            IsPopup = true;

            // Draw splits this 1.4 second transition-on time into its three reveal stages using
            // TransitionPosition.
            TransitionOnTime = TimeSpan.FromSeconds(1.4f);
            TransitionOffTime = TimeSpan.FromSeconds(0.6f);

            // Entries go in as Next, Replay, Quit; HandleInput's left and right keys step through
            // this index order, and Draw lays them out left to right in it.
            MenuEntry nextEntry = new LevelClearMenuEntry("Next");
            MenuEntry replayEntry = new LevelClearMenuEntry("Replay");
            MenuEntry quitEntry = new LevelClearMenuEntry("Quit");

            nextEntry.Selected += NextPuzzleMenuEntrySelected;
            replayEntry.Selected += ReplayPuzzleMenuEntrySelected;
            quitEntry.Selected += QuitMenuEntrySelected;

            MenuEntries.Add(nextEntry);
            MenuEntries.Add(replayEntry);
            MenuEntries.Add(quitEntry);
        }

        /// <summary>
        /// Order matters here: records are written first, rewards are checked against them next,
        /// and the save is started last so it includes everything changed above.
        /// </summary>
        public override void LoadContent()
        {
            // The previous best for this puzzle. A zero TimeSpan and a move count of -1 are
            // treated below as "no record yet".
            TimeSpan oldTimeSpan = new TimeSpan(ScreenManager.SaveLoadManager.SaveGameData.LevelData[levelIndex].TimeSpan);
            int oldMoves = ScreenManager.SaveLoadManager.SaveGameData.LevelData[levelIndex].Moves;
            
            DetermineMedalTargets();

            // Time and time medal are stored together, so the saved TimeMedal is the one earned by
            // the saved best time. A slower run leaves both unchanged, and an equal time keeps the
            // older record.
            if (time < oldTimeSpan || oldTimeSpan == TimeSpan.Zero)
            {
                ScreenManager.SaveLoadManager.SaveGameData.LevelData[levelIndex].TimeSpan = time.Ticks;
                ScreenManager.SaveLoadManager.SaveGameData.LevelData[levelIndex].TimeMedal = timeMedal;
            }

            // The same rule for moves: -1 means no saved count, so any count replaces it, while a
            // tie keeps the older count and medal.
            if (oldMoves == -1 || totalMoves < oldMoves)
            {
                ScreenManager.SaveLoadManager.SaveGameData.LevelData[levelIndex].Moves = totalMoves;
                ScreenManager.SaveLoadManager.SaveGameData.LevelData[levelIndex].MoveMedal = movesMedal;
            }
            
            // Stars in the save only ever increase.
            if (stars > ScreenManager.SaveLoadManager.SaveGameData.LevelData[levelIndex].Stars)
                ScreenManager.SaveLoadManager.SaveGameData.LevelData[levelIndex].Stars = stars;

            // Both checks scan LevelData across whole groups of puzzles, so they must run after
            // this puzzle's records are written; run earlier, the current result would not count
            // toward their totals.
            CheckAwardments();
            CheckUnblockables();

            //Save:
            SignedInGamer gamer = Gamer.SignedInGamers[ControllingPlayer.Value];
            // A save is started only when a gamer is signed in at the controlling player's index,
            // which requires ControllingPlayer to have a value.
            if (gamer != null)
            {
                // The save runs on a separate thread so storage writing does not hold up this
                // call; the thread is started and not waited on.
                Thread thread = new Thread(() => { ScreenManager.SaveLoadManager.DoSaveGame(); });
                thread.Start();
            }
            
            // XNA's ResetElapsedTime makes the game loop skip catch-up updates for the time spent
            // in this method.
            ScreenManager.Game.ResetElapsedTime();
        }

        /// <summary>
        /// Responds to user input, changing the selected entry and accepting
        /// or cancelling the menu.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // Left and right move the selection and wrap at both ends; with three entries, Left on
            // entry 0 selects entry 2 and Right on entry 2 selects entry 0.
            if (input.IsMenuLeft(ControllingPlayer))
            {
                ScreenManager.SoundManager.PlayMenuUp();
                selectedEntry--;
                if (selectedEntry < 0)
                    selectedEntry = menuEntries.Count - 1;
            }

            if (input.IsMenuRight(ControllingPlayer))
            {
                ScreenManager.SoundManager.PlayMenuDown();
                selectedEntry++;
                if (selectedEntry >= menuEntries.Count)
                    selectedEntry = 0;
            }

            // We pass in our ControllingPlayer, which may either be null (to
            // accept input from any player) or a specific index. If we pass a null
            // controlling player, the InputState helper returns to us which player
            // actually provided the input. We pass that through to OnSelectEntry,
            // so they can tell which player triggered the selection and will
            // output that player's index into the SelectedIndex event.
            PlayerIndex playerIndex;
            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                OnSelectEntry(selectedEntry, playerIndex);
            }            
            
            // Each tap becomes a 10 by 10 box centred on the touch point. Every entry whose
            // rectangle overlaps that box is selected and reported as player one.
            foreach (GestureSample gs in input.Gestures)
            {
                if (gs.GestureType == GestureType.Tap)
                {
                    Rectangle tapped = new Rectangle((int)gs.Position.X - 5, (int)gs.Position.Y - 5, 10, 10);
                    for (int i = 0; i < menuEntries.Count; i++)
                    {
                        MenuEntry menuEntry = menuEntries[i];

                        if (menuEntry.MenuEntryRectangle.Intersects(tapped))
                            OnSelectEntry(i, PlayerIndex.One); 
                    }
                }
            }
        }

        /// <summary>
        /// Runs every frame regardless of focus or cover, so explosions and reward popups keep
        /// moving beneath any screen on top.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            UpdateExplosions(gameTime);
            // Only the front popup advances; the next one starts once the front one reports
            // inactive and is removed.
            if (textPopups.Count > 0)
            {
                textPopups[0].Update(gameTime);
                if (!textPopups[0].isActive)
                    textPopups.RemoveAt(0);
            }
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        /// <summary>
        /// Draws particles first, then the panels, the medals, the menu row and the front popup in
        /// one sprite batch. Every position is recomputed each frame from TransitionPosition and
        /// ScreenState.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Particles are drawn with the active camera before the sprite batch begins, so the 2D
            // panels appear over them.
            foreach (ParticleExplosion pe in explosions)
                pe.Draw(ScreenManager.CameraManager.GetActiveCamera());

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont menuFont = ScreenManager.MenuFont;
            
            // The offsets inflate the star and medal rectangles, and the alphas fade them in,
            // during their reveal stage; they keep their neutral values 0 and 1 outside it.
            int starsHorizontalOffset = 0;
            int miniOneOffset = 0;
            int miniTwoOffset = 0;
            float starAlpha = 1;
            float medalOneAlpha = 1;
            float medalTwoAlpha = 1;

            // Panels are centred on the screen's horizontal middle at fixed heights, and each
            // origin centres its string on that position, with some shifted a few pixels up or
            // down.
            Vector2 titlePosition = new Vector2(ScreenManager.HalfScreenWidth, 75);
            Vector2 titleOrigin = new Vector2(menuFont.MeasureString(title).X / 2, menuFont.MeasureString(title).Y / 2 - 4);
            Vector2 starPosition = new Vector2(ScreenManager.HalfScreenWidth, 145);
            Vector2 starOrigin = new Vector2(menuFont.MeasureString(subtitle).X / 2, menuFont.MeasureString(subtitle).Y / 2);

            Vector2 miniOnePosition = new Vector2(ScreenManager.HalfScreenWidth, 250);
            Vector2 miniOneOrigin = new Vector2(menuFont.MeasureString(movesGoalString).X / 2, menuFont.MeasureString(movesGoalString).Y / 2 - 4);
            Vector2 miniTwoPosition = new Vector2(ScreenManager.HalfScreenWidth, 320);
            Vector2 miniTwoOrigin = new Vector2(menuFont.MeasureString(movesString).X / 2, menuFont.MeasureString(movesString).Y / 2 + 4);
            Vector2 miniTwoBreakdownOrigin = new Vector2(menuFont.MeasureString(movesBreakdownString).X / 2, menuFont.MeasureString(movesBreakdownString).Y / 2);

            Vector2 miniThreePosition = new Vector2(ScreenManager.HalfScreenWidth, 425);
            Vector2 miniThreeOrigin = new Vector2(menuFont.MeasureString(timerGoalString).X / 2, menuFont.MeasureString(timerGoalString).Y / 2 - 4);
            Vector2 miniFourPosition = new Vector2(ScreenManager.HalfScreenWidth, 495);
            Vector2 miniFourOrigin = new Vector2(menuFont.MeasureString(timerString).X / 2, menuFont.MeasureString(timerString).Y / 2);

            // TransitionPosition falls from 1 to 0 while transitioning on, and Draw splits that
            // range into three bands. Above 0.67 the title and star slide in; from 0.34 to 0.67
            // the moves section does; below 0.34 the time section does. Sections not yet reached
            // are held a full viewport width off to the left.
            if (ScreenState == ScreenState.TransitionOn)
            {
                if (TransitionPosition > 0.67f)
                {
                    // Quadratic easing within the band: at TransitionPosition 0.835, v = (0.165 /
                    // 0.33)^2 = 0.25, so the title sits a quarter of the viewport width left of
                    // centre.
                    float v = (float)Math.Pow((TransitionPosition - 0.67f) / 0.33f, 2.0);
                    titlePosition.X -= v * ScreenManager.GraphicsDevice.Viewport.Width;
                    starPosition.X -= v * ScreenManager.GraphicsDevice.Viewport.Width;
                    miniThreePosition.X -= ScreenManager.GraphicsDevice.Viewport.Width;
                    miniFourPosition.X -= ScreenManager.GraphicsDevice.Viewport.Width;
                    miniOnePosition.X -= ScreenManager.GraphicsDevice.Viewport.Width;
                    miniTwoPosition.X -= ScreenManager.GraphicsDevice.Viewport.Width;

                    // The star starts grown by the same distance and fully transparent, then
                    // shrinks and fades into place as v falls to 0.
                    starsHorizontalOffset += (int)(v * ScreenManager.GraphicsDevice.Viewport.Width);
                    starAlpha = 1 - v;
                }
                else if (TransitionPosition > 0.34f)
                {
                    // Entering the middle band means the title stage has landed, so the clear
                    // star's celebration plays here, once.
                    if (!firstTransitionFinished)
                    {
                        firstTransitionFinished = true;
                        ScreenManager.SoundManager.PlayStar();
                        ScreenManager.SoundManager.PlayFireworks();
                        ScreenManager.CameraManager.Shake(0.2f, 0.2f);
                        VibrationManager.Vibrate(ControllingPlayer.Value, 0.5f, 0.5f, 0.2f);
                        AddCelebrationExplosion();
                    }

                    // At the band's lower edge, 0.34, v reaches 0, so the moves panel lands
                    // exactly at the centre line.
                    float v = (float)Math.Pow((TransitionPosition - 0.34f) / 0.33f, 2.0);
                    miniOnePosition.X -= v * ScreenManager.GraphicsDevice.Viewport.Width;
                    miniTwoPosition.X -= v * ScreenManager.GraphicsDevice.Viewport.Width;
                    miniThreePosition.X -= ScreenManager.GraphicsDevice.Viewport.Width;
                    miniFourPosition.X -= ScreenManager.GraphicsDevice.Viewport.Width;
                    miniOneOffset += (int)(v * ScreenManager.GraphicsDevice.Viewport.Width);
                    medalOneAlpha = 1 - v;
                }
                else
                {
                    // Entering the last band means the moves stage has landed. The full
                    // celebration plays only if a moves medal was earned; otherwise just the sad
                    // star sound plays.
                    if (!secondTransitionFinished)
                    {
                        secondTransitionFinished = true;

                        if (movesMedal != Medal.None)
                        {
                            ScreenManager.SoundManager.PlayStar();
                            ScreenManager.SoundManager.PlayFireworks();
                            ScreenManager.CameraManager.Shake(0.2f, 0.2f);
                            VibrationManager.Vibrate(ControllingPlayer.Value, 0.5f, 0.5f, 0.2f);
                            AddCelebrationExplosion();
                        }
                        else
                        {
                            ScreenManager.SoundManager.PlaySadStar();
                        }
                    }

                    // Divides by 0.34 rather than 0.33 because this band spans 0 to 0.34; at 0.17,
                    // v = 0.25.
                    float v = (float)Math.Pow(TransitionPosition / 0.34f, 2.0);
                    miniThreePosition.X -= v * ScreenManager.GraphicsDevice.Viewport.Width;
                    miniFourPosition.X -= v * ScreenManager.GraphicsDevice.Viewport.Width;
                    miniTwoOffset += (int)(v * ScreenManager.GraphicsDevice.Viewport.Width);
                    medalTwoAlpha = 1 - v;
                }
            }
            else
            {
                // Every state other than TransitionOn lands here. As TransitionPosition rises from
                // 0, sections leave to the right in reverse order: time first, then moves, then
                // title and star. At 0, every v is 0 and nothing is offset.
                if (TransitionPosition > 0.67f)
                {
                    float v = (float)Math.Pow((TransitionPosition - 0.67f) / 0.33f, 2.0);
                    titlePosition.X += v * ScreenManager.GraphicsDevice.Viewport.Width;
                    starPosition.X += v * ScreenManager.GraphicsDevice.Viewport.Width;
                    miniThreePosition.X += ScreenManager.GraphicsDevice.Viewport.Width;
                    miniFourPosition.X += ScreenManager.GraphicsDevice.Viewport.Width;
                    miniOnePosition.X += ScreenManager.GraphicsDevice.Viewport.Width;
                    miniTwoPosition.X += ScreenManager.GraphicsDevice.Viewport.Width;
                }
                else if (TransitionPosition > 0.34f)
                {
                    float v = (float)Math.Pow((TransitionPosition - 0.34f) / 0.33f, 2.0);
                    miniOnePosition.X += v * ScreenManager.GraphicsDevice.Viewport.Width;
                    miniTwoPosition.X += v * ScreenManager.GraphicsDevice.Viewport.Width;
                    miniThreePosition.X += ScreenManager.GraphicsDevice.Viewport.Width;
                    miniFourPosition.X += ScreenManager.GraphicsDevice.Viewport.Width;
                }
                else
                {
                    float v = (float)Math.Pow(TransitionPosition / 0.34f, 2.0);
                    miniThreePosition.X += v * ScreenManager.GraphicsDevice.Viewport.Width;
                    miniFourPosition.X += v * ScreenManager.GraphicsDevice.Viewport.Width;
                }
            }

            // Fires when TransitionPosition is exactly 0, the frame the time section has landed;
            // object.Equals compares the boxed floats exactly, and the flag stops it repeating on
            // later frames.
            if (object.Equals(TransitionPosition, 0.0f) && !thirdTransitionFinished)
            {
                thirdTransitionFinished = true;

                if (timeMedal != Medal.None)
                {
                    ScreenManager.SoundManager.PlayStar();
                    ScreenManager.SoundManager.PlayFireworks();
                    ScreenManager.CameraManager.GetActiveCamera().Shake(0.2f, 0.2f);
                    VibrationManager.Vibrate(ControllingPlayer.Value, 0.5f, 0.5f, 0.2f);
                    AddCelebrationExplosion();
                }
                else
                {
                    ScreenManager.SoundManager.PlaySadStar();
                }
            }
            
            // Text fades with TransitionAlpha, while the panel backgrounds use a fixed 0.85
            // opacity and do not fade.
            Color tempColor = Color.White * TransitionAlpha;
            // Result lines start in the LevelInfoText colour and switch to the fading white only
            // when the matching medal was earned.
            Color fontColor = ScreenManager.ColorSettings.LevelInfoText * TransitionAlpha;
            Color timeMedalColor = ScreenManager.ColorSettings.LevelInfoText * TransitionAlpha;
            float titleScale = 1.1f;

            Color backColorData = ScreenManager.ColorSettings.PopupHeader * 0.85f;
            Color backColor = ScreenManager.ColorSettings.PopupColor * 0.85f;
            
            // Background bars are 800 wide and start hBackgroundPad left of their section's
            // position, so they slide with it. The star and medal squares are 80 by 80, placed
            // starOffsetX from the same position.
            Rectangle titleBackgroundRect = new Rectangle((int)titlePosition.X - hBackgroundPad, (int)titlePosition.Y - 25, 800, 50);
            Rectangle starBackgroundRect = new Rectangle((int)starPosition.X - hBackgroundPad, (int)starPosition.Y - 40, 800, 80);
            Rectangle starRect = new Rectangle((int)starPosition.X + starOffsetX, (int)starPosition.Y - 40, 80, 80);
            Rectangle miniOneBackgroundRect = new Rectangle((int)miniOnePosition.X - hBackgroundPad, (int)miniOnePosition.Y - 25, 800, 50);
            Rectangle miniTwoBackgroundRect = new Rectangle((int)miniTwoPosition.X - hBackgroundPad, (int)miniTwoPosition.Y - 40, 800, 80);
            Rectangle miniTwoRect = new Rectangle((int)miniTwoPosition.X + starOffsetX, (int)miniTwoPosition.Y - 40, 80, 80);
            Rectangle miniThreeBackgroundRect = new Rectangle((int)miniThreePosition.X - hBackgroundPad, (int)miniThreePosition.Y - 25, 800, 50);
            Rectangle miniFourBackgroundRect = new Rectangle((int)miniFourPosition.X - hBackgroundPad, (int)miniFourPosition.Y - 40, 800, 80);
            Rectangle miniFourRect = new Rectangle((int)miniFourPosition.X + starOffsetX, (int)miniFourPosition.Y - 40, 80, 80);

            spriteBatch.Begin(SpriteSortMode.Deferred, null, SamplerState.PointClamp, null, null);

            Color starColor = Color.White * starAlpha;

            spriteBatch.Draw(ScreenManager.blankTexture, titleBackgroundRect, backColorData);
            spriteBatch.Draw(ScreenManager.blankTexture, starBackgroundRect, backColor);
            // Inflate grows the rectangle by the offset on every side around the same centre, so
            // an offset of 100 turns the 80 by 80 star into 280 by 280.
            starRect.Inflate(starsHorizontalOffset, starsHorizontalOffset);
            spriteBatch.Draw(ScreenManager.TextureManager.HappyStar, starRect, starColor);
            spriteBatch.DrawString(menuFont, title, titlePosition, tempColor, 0f, titleOrigin, titleScale, SpriteEffects.None, 0);
            spriteBatch.DrawString(menuFont, subtitle, starPosition, tempColor, 0,
                starOrigin, 1, SpriteEffects.None, 0);
            spriteBatch.Draw(ScreenManager.blankTexture, miniOneBackgroundRect, backColorData);
            spriteBatch.DrawString(menuFont, movesGoalString, miniOnePosition, tempColor, 0f, miniOneOrigin, goalTextScale, SpriteEffects.None, 0);

            spriteBatch.Draw(ScreenManager.blankTexture, miniTwoBackgroundRect, backColor);
            miniTwoRect.Inflate(miniOneOffset, miniOneOffset);
            Color miniOneColor = Color.White * medalOneAlpha;
            // The moves medal texture is drawn whether or not a medal was earned; it grows and
            // fades in using the moves stage's offset and alpha.
            spriteBatch.Draw(moveMedalTexture, miniTwoRect, miniOneColor);
            if (movesMedal != Medal.None)
                fontColor = tempColor;
            spriteBatch.DrawString(menuFont, movesString, miniTwoPosition, fontColor, 0f, miniTwoOrigin, 1, SpriteEffects.None, 0);
            // The breakdown line sits 18 pixels below the total moves line, drawn at half scale in
            // the same colour.
            miniTwoPosition.Y += 18;
            spriteBatch.DrawString(menuFont, movesBreakdownString, miniTwoPosition, fontColor, 0, miniTwoBreakdownOrigin, 0.5f, SpriteEffects.None, 0);

            spriteBatch.Draw(ScreenManager.blankTexture, miniThreeBackgroundRect, backColorData);
            spriteBatch.DrawString(menuFont, timerGoalString, miniThreePosition, tempColor, 0f, miniThreeOrigin, goalTextScale, SpriteEffects.None, 0);

            spriteBatch.Draw(ScreenManager.blankTexture, miniFourBackgroundRect, backColor);
            // The time medal uses the time stage's offset and alpha in the same way.
            miniFourRect.Inflate(miniTwoOffset, miniTwoOffset);
            Color miniTwoColor = Color.White * medalTwoAlpha;
            spriteBatch.Draw(timeMedalTexture, miniFourRect, miniTwoColor);
            if (timeMedal != Medal.None)
                timeMedalColor = tempColor;
            spriteBatch.DrawString(menuFont, timerString, miniFourPosition, timeMedalColor, 0f, miniFourOrigin, 1, SpriteEffects.None, 0);

            // Draw each menu entry in turn.
            Vector2 position = new Vector2(360, 615);
            
            // Quadratic easing for the menu row. Appearing, it starts 256 pixels low at
            // TransitionPosition 1 and is 64 pixels low at 0.5; leaving, it drops by up to 512
            // pixels.
            float v_scalar = (float)Math.Pow(TransitionPosition, 2);

            if (ScreenState == ScreenState.TransitionOn)
                position.Y += v_scalar * 256;
            else
                position.Y += v_scalar * 512;

            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];

                // Only the active screen highlights an entry, so the selection is hidden while
                // another screen has focus.
                bool isSelected = IsActive && (i == selectedEntry);

                menuEntry.Position = position;
                menuEntry.Draw(this, isSelected, gameTime);

                // Entries form a horizontal row, each placed LevelClearMenuEntry.Width plus 40
                // pixels to the right of the previous one.
                position.X += LevelClearMenuEntry.Width + 40;
            }

            // text popup draw for new awardments and unlockables
            if (textPopups.Count > 0)
                textPopups[0].Draw(gameTime);

            // The front popup was drawn last in this batch, so it lies over the panels and the
            // menu row.
            spriteBatch.End();
        }

        protected void UpdateExplosions(GameTime gameTime)
        {
            // Removing an entry shifts the rest down one slot, so i steps back to visit the entry
            // that moved into slot i.
            for (int i = 0; i < explosions.Count; i++)
            {
                explosions[i].Update(gameTime);

                // If the explosion is done, drop it.
                if (explosions[i].IsDead())
                {
                    explosions.RemoveAt(i);
                    i--;
                }
            }
        }

        public void AddCelebrationExplosion()
        {
            // Random.Next excludes its upper bound, so bursts start at whole-number x from -12 to
            // 11 and y from 3 to 14, with z at 0; the third constructor argument is likewise a
            // whole number from 2000 to 3999.
            Vector3 position = new Vector3(ScreenManager.Random.Next(-12, 12), ScreenManager.Random.Next(3, 15), 0);

            explosions.Add(new ParticleExplosion(ScreenManager.Game.GraphicsDevice,
                position,
                ScreenManager.Random.Next(2000, 4000),
                0,
                300, 300,
                ScreenManager.TextureManager.ParticleColorsTexture,
                particleSettings,
                ScreenManager.BasicEffect));
        }

        private void NextPuzzleMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Takes the screen directly below this popup in the stack and casts it to
            // GameplayScreen; the cast throws if any other kind of screen sits there.
            GameScreen[] screens = ScreenManager.GetScreens();
            GameplayScreen gameplayScreen = (GameplayScreen)screens[screens.Length - 2];
            
            // In trial mode, choosing Next at level 4, sub-level F shows the purchase prompt and
            // leaves this screen open. Every other puzzle advances and closes this screen, just as
            // in the full game.
            if (Guide.IsTrialMode)
            {
                if (gameplayScreen.GetCurrentLevel() == 4 && gameplayScreen.GetCurrentSubLevel() == 'F')
                {                    
                    PurchaseGameMessageBox();
                    return;
                }
                else
                {
                    gameplayScreen.TransitionNextPuzzle();
                    ExitScreen();
                }
            }
            else
            {
                gameplayScreen.TransitionNextPuzzle();
                ExitScreen();
            }
        }

        private void ReplayPuzzleMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ReplayPuzzle();
        }

        /// <summary>
        /// Restarts the puzzle on the gameplay screen beneath this popup, found the same way as in
        /// the Next handler, then closes this popup.
        /// </summary>
        private void ReplayPuzzle()
        {
            GameScreen[] screens = ScreenManager.GetScreens();
            GameplayScreen gameplayScreen = (GameplayScreen)screens[screens.Length - 2];
            gameplayScreen.RestartPuzzle();
            ExitScreen();
        }

        private void QuitMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Replaces the whole screen stack with a fresh title, main menu, difficulty menu and
            // puzzle menu, with the puzzle menu opened at this puzzle's level and sub-level.
            GameScreen[] screens = new GameScreen[4];
            screens[0] = new TitleScreen();
            screens[1] = new MainMenuScreen();
            screens[2] = new DifficultyMenuScreen();
            screens[3] = new PuzzleMenuScreen(level, subLevel);
            ScreenManager.SoundManager.PlayReturnScreen();

            LoadingScreen.Load(ScreenManager, false, ControllingPlayer, screens);
        }

        /// <summary>
        /// Tests each awardment's condition against the save data LoadContent has just updated.
        /// Each new award sets its flag in SaveGameData.Awardments and queues one popup.
        /// </summary>
        private void CheckAwardments()
        {
            // An awardment is granted only while its flag is still false, so its popup is queued
            // once. The first two need gold on this run's moves or time.
            if (!ScreenManager.SaveLoadManager.SaveGameData.Awardments[(int)Awardment.SmoothMoves] && movesMedal == Medal.Gold)
            {
                ScreenManager.SaveLoadManager.SaveGameData.Awardments[(int)Awardment.SmoothMoves] = true;
                textPopups.Add(new AwardmentPopup(this, "Smooth Moves 5G", ScreenManager.TextureManager.PlayerTexture));
            }
            if (!ScreenManager.SaveLoadManager.SaveGameData.Awardments[(int)Awardment.FingerFrenzy] && timeMedal == Medal.Gold)
            {
                ScreenManager.SaveLoadManager.SaveGameData.Awardments[(int)Awardment.FingerFrenzy] = true;
                textPopups.Add(new AwardmentPopup(this, "Finger Frenzy 5G", ScreenManager.TextureManager.PlayerTexture));
            }
            if (!ScreenManager.SaveLoadManager.SaveGameData.Awardments[(int)Awardment.TrainingWheelsOff])
            {
                // Requires each of the first six LevelData entries to hold exactly one star.
                bool finishedLevel = true;
                for (int j = 0; j < 6; j++)
                {
                    if (ScreenManager.SaveLoadManager.SaveGameData.LevelData[j].Stars != 1)
                        finishedLevel = false;
                }
                if (finishedLevel)
                {
                    ScreenManager.SaveLoadManager.SaveGameData.Awardments[(int)Awardment.TrainingWheelsOff] = finishedLevel;
                    textPopups.Add(new AwardmentPopup(this, "Training Wheels Off 15G", ScreenManager.TextureManager.PlayerTexture));
                }
            }
            // The group loops treat LevelData as six entries per level: levels 0 to 9 read entries
            // 0 to 59, 10 to 19 read 60 to 119, 20 to 29 read 120 to 179, and level 30 reads 180
            // to 185. A group's awardment is checked only when the current level lies in that
            // group, and needs every entry there to have a saved move count.
            if (!ScreenManager.SaveLoadManager.SaveGameData.Awardments[(int)Awardment.PixelApprentice] && level < 10) // first group of 10 puzzles
            {
                bool finished = true;
                for (int j = 0; j < 60; j++)
                {
                    if (ScreenManager.SaveLoadManager.SaveGameData.LevelData[j].Moves == -1) // has not solved a puzzle in a level
                    {
                        finished = false;
                        break;
                    }
                }
                if (finished)
                {
                    ScreenManager.SaveLoadManager.SaveGameData.Awardments[(int)Awardment.PixelApprentice] = finished;
                    textPopups.Add(new AwardmentPopup(this, "Pixel Apprentice 20G", ScreenManager.TextureManager.PlayerTexture));
                }
            }
            if (!ScreenManager.SaveLoadManager.SaveGameData.Awardments[(int)Awardment.BlockArtisan] && level >= 10 && level < 20)
            {
                bool finished = true;
                for (int j = 0; j < 60; j++)
                {
                    if (ScreenManager.SaveLoadManager.SaveGameData.LevelData[60 + j].Moves == -1) // has not solved a puzzle in a level
                    {
                        finished = false;
                        break;
                    }
                }
                if (finished)
                {
                    ScreenManager.SaveLoadManager.SaveGameData.Awardments[(int)Awardment.BlockArtisan] = finished;
                    textPopups.Add(new AwardmentPopup(this, "Block Artisan 20G", ScreenManager.TextureManager.PlayerTexture));
                }
            }
            if (!ScreenManager.SaveLoadManager.SaveGameData.Awardments[(int)Awardment.JustBlocksOnAPlane] && level >= 20 && level < 30)
            {
                bool finished = true;
                for (int j = 0; j < 60; j++)
                {
                    if (ScreenManager.SaveLoadManager.SaveGameData.LevelData[120 + j].Moves == -1) // has not solved a puzzle in a level
                    {
                        finished = false;
                        break;
                    }
                }
                if (finished)
                {
                    ScreenManager.SaveLoadManager.SaveGameData.Awardments[(int)Awardment.JustBlocksOnAPlane] = finished;
                    textPopups.Add(new AwardmentPopup(this, "Just Blocks On A Plane 20G", ScreenManager.TextureManager.PlayerTexture));
                }
            }
            // The level 30 group holds only six entries, so its loop stops at 6.
            if (!ScreenManager.SaveLoadManager.SaveGameData.Awardments[(int)Awardment.PixelBlockedImmune] && level == 30)
            {
                bool finished = true;
                for (int j = 0; j < 6; j++)
                {
                    if (ScreenManager.SaveLoadManager.SaveGameData.LevelData[180 + j].Moves == -1) // has not solved a puzzle in a level
                    {
                        finished = false;
                        break;
                    }
                }
                if (finished)
                {
                    ScreenManager.SaveLoadManager.SaveGameData.Awardments[(int)Awardment.PixelBlockedImmune] = finished;
                    textPopups.Add(new AwardmentPopup(this, "Pixel Blocked Immune 10G", ScreenManager.TextureManager.PlayerTexture));
                }
            }
            
            // Counts gold medals for moves and time across all 186 entries. 93 is half of them and
            // 186 is all of them; a count passing both thresholds in one call queues both of its
            // awardments.
            int movesCount = 0;
            int timeCount = 0;

            for (int j = 0; j < 186; j++)
            {
                if (ScreenManager.SaveLoadManager.SaveGameData.LevelData[j].MoveMedal == Medal.Gold)
                    movesCount++;
                if (ScreenManager.SaveLoadManager.SaveGameData.LevelData[j].TimeMedal == Medal.Gold)
                    timeCount++;
            }
                        
            if (movesCount >= 93 && !ScreenManager.SaveLoadManager.SaveGameData.Awardments[(int)Awardment.FindingGodsAlgorithm])
            {
                ScreenManager.SaveLoadManager.SaveGameData.Awardments[(int)Awardment.FindingGodsAlgorithm] = true;
                textPopups.Add(new AwardmentPopup(this, "Finding God's Algorithm 25G", ScreenManager.TextureManager.PlayerTexture));
            }

            if (timeCount >= 93 && !ScreenManager.SaveLoadManager.SaveGameData.Awardments[(int)Awardment.ChasingTime])
            {
                ScreenManager.SaveLoadManager.SaveGameData.Awardments[(int)Awardment.ChasingTime] = true;
                textPopups.Add(new AwardmentPopup(this, "Chasing Time 25G", ScreenManager.TextureManager.PlayerTexture));
            }

            if (movesCount >= 186 && !ScreenManager.SaveLoadManager.SaveGameData.Awardments[(int)Awardment.OverachievingGenius])
            {
                ScreenManager.SaveLoadManager.SaveGameData.Awardments[(int)Awardment.OverachievingGenius] = true;
                textPopups.Add(new AwardmentPopup(this, "Overachieving Genius 25G", ScreenManager.TextureManager.PlayerTexture));
            }

            if (timeCount >= 186 && !ScreenManager.SaveLoadManager.SaveGameData.Awardments[(int)Awardment.SleightOfHand])
            {
                ScreenManager.SaveLoadManager.SaveGameData.Awardments[(int)Awardment.SleightOfHand] = true;
                textPopups.Add(new AwardmentPopup(this, "Sleight of Hand 25G", ScreenManager.TextureManager.PlayerTexture));
            }
        }

        /// <summary>
        /// Checking which unlockables are now available
        /// </summary>
        public void CheckUnblockables()
        {
            // Counts moves and time medals of any tier across the current level's group of 60
            // puzzles, so the count is at most 120. 120 means every puzzle holds both medals, and
            // 60 is half that.
            if (level < 10) // first ten puzzles
            {
                int countMedalsEarned = 0;
                for (int j = 0; j < 60; j++) // first level
                {
                    if (ScreenManager.SaveLoadManager.SaveGameData.LevelData[j].MoveMedal != Medal.None)
                    {
                        countMedalsEarned++;
                    }

                    if (ScreenManager.SaveLoadManager.SaveGameData.LevelData[j].TimeMedal != Medal.None)
                    {
                        countMedalsEarned++;
                    }
                }
                
                if (countMedalsEarned >= 20 * 6) // each earned a bronze
                {
                    // An unlockable is granted only while its entry reads Locked, and granting it
                    // changes the entry to Empty. The popup therefore appears only once for each
                    // unlockable.
                    if (ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.SunriseSunset] == CheckBox.Locked)
                    {
                        ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.SunriseSunset] = CheckBox.Empty;
                        textPopups.Add(new UnblockablePopup(this, "Unlocked Sunrise Sunset", "New Sunrise Sunset Background", ScreenManager.TextureManager.CheckBoxChecked));
                    }
                }
                else if (countMedalsEarned >= 10 * 6)
                {
                    if (ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.NightTime] == CheckBox.Locked)
                    {
                        ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.NightTime] = CheckBox.Empty;
                        textPopups.Add(new UnblockablePopup(this, "Unlocked Night Time", "New Night Sky Background", ScreenManager.TextureManager.CheckBoxChecked));
                    }
                }
            }
            // The same counts and thresholds for levels 10 to 19, reading entries 60 to 119.
            if (level >= 10 && level < 20)
            {
                int countMedalsEarned = 0;
                for (int j = 0; j < 60; j++)
                {
                    if (ScreenManager.SaveLoadManager.SaveGameData.LevelData[60+j].MoveMedal != Medal.None)
                    {
                        countMedalsEarned++;
                    }

                    if (ScreenManager.SaveLoadManager.SaveGameData.LevelData[60+j].TimeMedal != Medal.None)
                    {
                        countMedalsEarned++;
                    }
                }
                
                if (countMedalsEarned >= 20 * 6) // each earned a bronze
                {
                    if (ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.MadNinja] == CheckBox.Locked)
                    {
                        ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.MadNinja] = CheckBox.Empty;
                        textPopups.Add(new UnblockablePopup(this, "Unlocked Mad Ninja", "New Player Skin", ScreenManager.TextureManager.CheckBoxChecked));
                    }
                }
                else if (countMedalsEarned >= 10 * 6)
                {
                    if (ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.WiseOwl] == CheckBox.Locked)
                    {
                        ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.WiseOwl] = CheckBox.Empty;
                        textPopups.Add(new UnblockablePopup(this, "Unlocked Wise Owl", "New Player Skin", ScreenManager.TextureManager.CheckBoxChecked));
                    }
                }
            }

            // The same counts and thresholds for levels 20 to 29, reading entries 120 to 179.
            if (level >= 20 && level < 30)
            {
                int countMedalsEarned = 0;
                for (int j = 0; j < 60; j++)
                {
                    if (ScreenManager.SaveLoadManager.SaveGameData.LevelData[120 + j].MoveMedal != Medal.None)
                    {
                        countMedalsEarned++;
                    }

                    if (ScreenManager.SaveLoadManager.SaveGameData.LevelData[120 + j].TimeMedal != Medal.None)
                    {
                        countMedalsEarned++;
                    }
                }
                
                if (countMedalsEarned >= 20 * 6) // each earned a bronze
                {
                    if (ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.DelightfulDragon] == CheckBox.Locked)
                    {
                        ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.DelightfulDragon] = CheckBox.Empty;
                        textPopups.Add(new UnblockablePopup(this, "Unlocked Delightful Dragon", "New Player Skin", ScreenManager.TextureManager.CheckBoxChecked));
                    }
                }
                else if (countMedalsEarned >= 10 * 6)
                {
                    if (ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.PodingtonBear] == CheckBox.Locked)
                    {
                        ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.PodingtonBear] = CheckBox.Empty;
                        textPopups.Add(new UnblockablePopup(this, "Unlocked Podington Bear", "New Player Skin", ScreenManager.TextureManager.CheckBoxChecked));
                    }
                }
            }
            // Level 30 has six puzzles, so its thresholds scale down to 12, both medals on every
            // puzzle, and 6.
            if (level == 30)
            {
                int countMedalsEarned = 0;
                for (int j = 0; j < 6; j++)
                {
                    if (ScreenManager.SaveLoadManager.SaveGameData.LevelData[180 + j].MoveMedal != Medal.None)
                    {
                        countMedalsEarned++;
                    }

                    if (ScreenManager.SaveLoadManager.SaveGameData.LevelData[180 + j].TimeMedal != Medal.None)
                    {
                        countMedalsEarned++;
                    }
                }

                if (countMedalsEarned >= 6 * 2) // each earned a bronze
                {
                    if (ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.UnusualFlyingObjects] == CheckBox.Locked)
                    {
                        ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.UnusualFlyingObjects] = CheckBox.Empty;
                        textPopups.Add(new UnblockablePopup(this, "Unlocked Unusual Flying Objects", "Only Unusual Flying Objects in the Sky", ScreenManager.TextureManager.CheckBoxChecked));
                    }
                }
                else if (countMedalsEarned >= 6)
                {
                    if (ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.ExcessiveScreenShake] == CheckBox.Locked)
                    {
                        ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.ExcessiveScreenShake] = CheckBox.Empty;
                        textPopups.Add(new UnblockablePopup(this, "Unlocked Excessive Screen Shakes", "New Screen Shaking Awesomeness", ScreenManager.TextureManager.CheckBoxChecked));
                    }
                }
            }
        }
    }
}
