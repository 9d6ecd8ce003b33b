/*
 * Shows a summary of one puzzle before play: its title, a cleared or incomplete line with a happy
 * or sad star, the least moves and best time, each with a medal icon and a goal line naming the
 * next medal to aim for, and Play and Back entries laid out side by side. The constructor derives
 * the medal thresholds from the level settings and builds the menu. LoadContent then reads the
 * saved record for the puzzle, picks textures and goal strings, and formats the best time. Draw
 * slides the rows in from alternating sides and plays a star sound once the slide ends.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input.Touch;

using zalveVo;

namespace Blocks_On_A_Plane
{
    class PuzzleInfoScreen : MenuScreen
    {
        #region Constants
        /// <summary>
        /// Goal lines are drawn at 0.8 scale. goalTextYOffset is taken off their origin's Y, which
        /// moves those lines, and the title, 4 pixels lower within their bars.
        /// </summary>
        protected const float goalTextScale = .8f;
        protected const int goalTextYOffset = 4;

        /// <summary>
        /// Y centres of the rows; every row is centred horizontally on the screen.
        /// </summary>
        protected const int titlePositionY        = 75;
        protected const int subtitlePositionY     = 145;
        protected const int missileGoalPositionY = 250;
        protected const int missileCountPositionY = 320;
        protected const int timerGoalPositionY    = 425;
        protected const int timerPositionY        = 495;

        /// <summary>
        /// Half extents of the value-row bars, making them 800 by 80; header bars use vGoalPad
        /// instead and are 800 by 50.
        /// </summary>
        protected const int hBackgroundPad = 400;
        protected const int vBackgroundPad = 40;

        /// <summary>
        /// Medal and star icons are 80 by 80, placed starOffsetX (285) pixels right of the row
        /// centre with their top aligned to the value bar.
        /// </summary>
        protected const int hStarPad = 80;
        protected const int vStarPad = 80;

        protected const int vGoalPad = 25;

        protected const int starOffsetX = 285;

        /// <summary>
        /// Largest downward offset of the Play and Back entries while transitioning on (256) and
        /// off (512), scaled by the squared transition position.
        /// </summary>
        protected const int transitionOnY = 256;
        protected const int transitionOffY = 512;

        /// <summary>
        /// Starting position of the first menu entry; menuItemOffsetX is the gap added after each
        /// entry's width.
        /// </summary>
        protected const int menuItemPositionX = 360;
        protected const int menuItemPositionY = 615;
        protected const int menuItemOffsetX = 40;

        #endregion

        #region Fields
        protected string title;
        protected string subtitle;
        protected string timerString;
        protected string movesString;
        protected string timerGoalString;
        protected string movesGoalString;

        /// <summary>
        /// level counts from zero, since the title shows level + 1. subLevel is a letter from 'A'.
        /// levelIndex combines them to index the level settings and the saved level data.
        /// </summary>
        protected int level;
        protected char subLevel;
        protected int levelIndex;

        /// <summary>
        /// isClear is set in LoadContent from the saved star count. transitionFinished keeps the
        /// star sound to a single play for each screen instance.
        /// </summary>
        private bool isClear;
        private bool transitionFinished;

        #endregion

        /// <summary>
        /// Medals already earned, read from the save data in LoadContent; they choose the icons,
        /// the goal text and the row text colour.
        /// </summary>
        protected Medal movesMedal = Medal.None,
                        timeMedal = Medal.None;

        protected Texture2D moveMedalTexture,
                            timeMedalTexture;

        /// <summary>
        /// Medal thresholds filled by InitializeMoveAndTimeMedals and shown in the goal strings.
        /// </summary>
        protected int goldMedalMoves,
                      silverMedalMoves,
                      bronzeMedalMoves;

        protected TimeSpan goldMedalTime,
                           silverMedalTime,
                           bronzeMedalTime;

        /// <summary>
        /// Thresholds are derived right after level and subLevel are stored, because they need
        /// both. This step reads only static level settings, so it can run before the screen has a
        /// ScreenManager.
        /// </summary>
        public PuzzleInfoScreen(int level, char subLevel)
            : base("Clear!")
        {
            this.level = level;
            this.subLevel = subLevel;

            InitializeMoveAndTimeMedals();

            Initialize();
        }

        public virtual void Initialize()
        {
            // Marks this as a full screen rather than a popup.
            this.IsPopup = false;
            // Create our menu entries.
            MenuEntry nextPuzzleMenuEntry = new LevelClearMenuEntry("Play");
            MenuEntry quitMenuEntry = new LevelClearMenuEntry("Back");

            // Hook up menu event handlers.
            nextPuzzleMenuEntry.Selected += NextPuzzleMenuEntrySelected;
            quitMenuEntry.Selected += QuitMenuEntrySelected;

            // Order of adding sets the indices: Play is 0 and Back is 1, which left/right
            // navigation and the side-by-side drawing follow.
            MenuEntries.Add(nextPuzzleMenuEntry);
            MenuEntries.Add(quitMenuEntry);
        }

        protected void InitializeMoveAndTimeMedals()
        {
            // Each level has six sub-levels: level 2 with subLevel 'C' gives 2 × 6 + 2 = 14.
            levelIndex = level * 6 + (subLevel - 'A');

            // For level 2 and 'C' the title is that level's name followed by "3C".
            title = LevelSettings.LevelNames[level] + " " + (level + 1) + subLevel;

            goldMedalMoves = LevelSettings.TotalMoves[levelIndex];

            // Silver and bronze allow extra moves over gold: a tenth of gold when that tenth
            // exceeds 4, otherwise fixed steps. Gold 60 gives offset 6, silver 66 and bronze 78;
            // gold 20 gives offset 2, so silver 24 and bronze 32.
            int movesOffset = goldMedalMoves / 10;

            if (movesOffset > 4)
            {
                silverMedalMoves = goldMedalMoves + movesOffset;
                bronzeMedalMoves = silverMedalMoves + movesOffset * 2;
            }
            else
            {
                silverMedalMoves = goldMedalMoves + 4;
                bronzeMedalMoves = silverMedalMoves + 8;
            }

            long ticksG;
            long ticksS;
            long ticksB;

            // Time limits are each medal's move threshold times a per-move allowance: 0.3, 0.6 and
            // 0.9 seconds, doubled to 0.6, 1.2 and 1.8 when level is 30.
            if (level != 30)
            {
                // TimeSpan ticks are multiplied directly. Gold 20 moves gives 6 s; silver 24 × 0.6
                // s = 14.4 s; bronze 32 × 0.9 s = 28.8 s.
                ticksG = new TimeSpan(0, 0, 0, 0, 300).Ticks * goldMedalMoves;
                ticksS = new TimeSpan(0, 0, 0, 0, 600).Ticks * silverMedalMoves;
                ticksB = new TimeSpan(0, 0, 0, 0, 900).Ticks * bronzeMedalMoves;
            }
            else
            {
                ticksG = new TimeSpan(0, 0, 0, 0, 600).Ticks * goldMedalMoves;
                ticksS = new TimeSpan(0, 0, 0, 1, 200).Ticks * silverMedalMoves;
                ticksB = new TimeSpan(0, 0, 0, 1, 800).Ticks * bronzeMedalMoves;
            }

            goldMedalTime = new TimeSpan(ticksG);
            silverMedalTime = new TimeSpan(ticksS);
            bronzeMedalTime = new TimeSpan(ticksB);
        }

        /// <summary>
        /// Picks each row's medal texture and goal text from the earned medals. It reads textures
        /// through ScreenManager, so it runs from LoadContent rather than the constructor.
        /// </summary>
        protected void DetermineMedalTargets()
        {
            // Except for an earned gold, the goal names the next medal up: silver points to gold,
            // bronze to silver, and no medal to bronze.
            switch (movesMedal)
            {
                case Medal.Gold:
                    moveMedalTexture = ScreenManager.TextureManager.GoldMoves;
                    movesGoalString = "Achieved Gold Moves: " + goldMedalMoves;
                    break;

                case Medal.Silver:
                    moveMedalTexture = ScreenManager.TextureManager.SilverMoves;
                    movesGoalString = "Try For Gold Moves: " + goldMedalMoves;
                    break;

                case Medal.Bronze:
                    moveMedalTexture = ScreenManager.TextureManager.BronzeMoves;
                    movesGoalString = "Try For Silver Moves: " + silverMedalMoves;
                    break;

                default:
                    movesGoalString = "Try For Bronze Moves: " + bronzeMedalMoves;
                    moveMedalTexture = ScreenManager.TextureManager.NoMedalMoves;
                    break;
            }

            switch (timeMedal)
            {
                case Medal.Gold:
                    timeMedalTexture = ScreenManager.TextureManager.GoldTime;

                    TimeSpan ts = goldMedalTime;
                    // Formats as mm:ss.hh by keeping the first two of three millisecond digits;
                    // 14.4 s shows as 00:14.40. Minutes above 59 are not shown, as
                    // TimeSpan.Minutes is only the minutes component.
                    timerGoalString = "Achieved Gold Time: " + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00") + "." + ts.Milliseconds.ToString("000").Substring(0, 2);
                    break;

                case Medal.Silver:
                    timeMedalTexture = ScreenManager.TextureManager.SilverTime;

                    ts = goldMedalTime;
                    timerGoalString = "Try For Gold Time: " + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00") + "." + ts.Milliseconds.ToString("000").Substring(0, 2);
                    break;

                case Medal.Bronze:
                    timeMedalTexture = ScreenManager.TextureManager.BronzeTime;

                    ts = silverMedalTime;
                    timerGoalString = "Try For Silver Time: " + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00") + "." + ts.Milliseconds.ToString("000").Substring(0, 2);
                    break;

                default:
                    timeMedalTexture = ScreenManager.TextureManager.NoMedalTime;

                    ts = bronzeMedalTime;
                    timerGoalString = "Try For Bronze Time: " + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00") + "." + ts.Milliseconds.ToString("000").Substring(0, 2);
                    break;
            }
        }

        public override void LoadContent()
        {
            //Get info from save game system
            int stars = ScreenManager.SaveLoadManager.SaveGameData.LevelData[levelIndex].Stars;
            // The saved time is stored as ticks and rebuilt into a TimeSpan.
            TimeSpan timeSpan = new TimeSpan(ScreenManager.SaveLoadManager.SaveGameData.LevelData[levelIndex].TimeSpan);
            int moves = ScreenManager.SaveLoadManager.SaveGameData.LevelData[levelIndex].Moves;
            movesMedal = ScreenManager.SaveLoadManager.SaveGameData.LevelData[levelIndex].MoveMedal;
            timeMedal = ScreenManager.SaveLoadManager.SaveGameData.LevelData[levelIndex].TimeMedal;

            // Goal strings and icons depend only on the medals, so they are filled for incomplete
            // puzzles too.
            DetermineMedalTargets();

            // Zero stars means the puzzle has no cleared record, so every value line reads
            // "Incomplete".
            if (stars == 0)
            {
                isClear = false;
                subtitle = "Incomplete";
                timerString = "Incomplete";
                movesString = "Incomplete";
            }
            else
            {
                isClear = true;
                subtitle = "Cleared!";

                int milliseconds = timeSpan.Milliseconds,
                    seconds = timeSpan.Seconds,
                    minutes = timeSpan.Minutes;

                // Only two millisecond digits are shown, so a last digit above 5 adds 10 before
                // truncating: 237 ms becomes 247 and shows as .24, while 235 shows as .23. The
                // carries ripple into seconds and minutes.
                if (milliseconds % 10 > 5)
                {
                    milliseconds += 10;

                    if (milliseconds >= 1000)
                    {
                        seconds++;
                        milliseconds -= 1000;

                        if (seconds >= 60)
                        {
                            seconds -= 60;
                            minutes++;

                            // A carry past 59 minutes clamps the display to 59:59.99 rather than
                            // wrapping.
                            if (minutes > 59)
                            {
                                minutes = 59;
                                seconds = 59;
                                milliseconds = 999;
                            }
                        }
                    }
                }

                timerString = "Best Time: " + minutes.ToString("00") + ":" + seconds.ToString("00") + "." + milliseconds.ToString("000").Substring(0, 2);
                movesString = "Least Moves " + moves;
            }

            // Resets the game clock's elapsed time so that the time spent loading does not show up
            // as one long frame in the next update.
            ScreenManager.Game.ResetElapsedTime();

            base.LoadContent();
        }

        public override void HandleInput(InputState input)
        {
            // Left and right move the selection with wrap-around: left from Play (0) goes to Back
            // (1), and right from Back goes to Play.
            if (input.IsMenuLeft(ControllingPlayer))
            {
                ScreenManager.SoundManager.PlayMenuUp();

                selectedEntry--;

                if (selectedEntry < 0)
                {
                    selectedEntry = menuEntries.Count - 1;
                }
            }

            if (input.IsMenuRight(ControllingPlayer))
            {
                ScreenManager.SoundManager.PlayMenuDown();

                selectedEntry++;

                if (selectedEntry >= menuEntries.Count)
                {
                    selectedEntry = 0;
                }
            }

            PlayerIndex playerIndex;
            
            // Accept or cancel the menu?
            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                OnSelectEntry(selectedEntry, playerIndex);
            }
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                OnCancel(playerIndex);
            }
            
            Microsoft.Xna.Framework.Rectangle touchRectangle;
            foreach (GestureSample gesture in input.Gestures)
            {
                if (gesture.GestureType == GestureType.Tap)
                {
                    // A 10 by 10 box centred on the tap. Every entry it touches is selected,
                    // attributed to PlayerIndex.One because touch carries no player.
                    touchRectangle = new Microsoft.Xna.Framework.Rectangle((int)gesture.Position.X - 5,
                        (int)gesture.Position.Y - 5, 10, 10);

                    for (int i = 0; i < menuEntries.Count; i++)
                    {
                        MenuEntry entry = menuEntries[i];

                        if (entry.MenuEntryRectangle.Intersects(touchRectangle))
                        {
                            OnSelectEntry(i, PlayerIndex.One);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds nothing to the base update.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        /// <summary>
        /// The effect argument is ignored; this draws the same way as the plain overload.
        /// </summary>
        public override void Draw(GameTime gameTime, ref Effect effect)
        {
            Draw(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            SpriteFont font = ScreenManager.MenuFont;

            // Each origin is the centre of its measured string, so the text is centred on its row
            // position.
            Vector2 titlePosition = new Vector2(ScreenManager.HalfScreenWidth, titlePositionY),
                    titleOrigin = new Vector2(font.MeasureString(title).X / 2, font.MeasureString(title).Y / 2 - goalTextYOffset);

            Vector2 subtitlePosition = new Vector2(ScreenManager.HalfScreenWidth, subtitlePositionY),
                    subtitleOrigin = new Vector2(font.MeasureString(subtitle).X / 2, font.MeasureString(subtitle).Y / 2);

            Vector2 missileGoalPosition = new Vector2(ScreenManager.HalfScreenWidth, missileGoalPositionY),
                    missileGoalOrigin = new Vector2(font.MeasureString(movesGoalString).X / 2, font.MeasureString(movesGoalString).Y / 2 - goalTextYOffset);

            Vector2 missileCountPosition = new Vector2(ScreenManager.HalfScreenWidth, missileCountPositionY),
                    missileCountOrigin = new Vector2(font.MeasureString(movesString).X / 2, font.MeasureString(movesString).Y / 2);

            Vector2 timerGoalPosition = new Vector2(ScreenManager.HalfScreenWidth, timerGoalPositionY),
                    timerGoalOrigin = new Vector2(font.MeasureString(timerGoalString).X / 2, font.MeasureString(timerGoalString).Y / 2 - goalTextYOffset);

            Vector2 timerPosition = new Vector2(ScreenManager.HalfScreenWidth, timerPositionY),
                    timerOrigin = new Vector2(font.MeasureString(timerString).X / 2, font.MeasureString(timerString).Y / 2);

            // The three icon tint factors stay at 1, so the icons draw fully opaque;
            // transitionOffset eases the slide by squaring the transition position.
            float missileTransitionOffset = 1f,
                  missileCountTransitionOffset = 1f,
                  timerTransitionOffset = 1f,
                  transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            // Rows slide in from alternating sides, by up to one viewport width: title, moves goal
            // and time goal from the left, and the others from the right. Transitioning off
            // reverses each direction.
            if (ScreenState == ScreenState.TransitionOn)
            {
                titlePosition.X -= transitionOffset * ScreenManager.GraphicsDevice.Viewport.Width;
                subtitlePosition.X += transitionOffset * ScreenManager.GraphicsDevice.Viewport.Width;
                missileGoalPosition.X -= transitionOffset * ScreenManager.GraphicsDevice.Viewport.Width;
                missileCountPosition.X += transitionOffset * ScreenManager.GraphicsDevice.Viewport.Width;
                timerGoalPosition.X -= transitionOffset * ScreenManager.GraphicsDevice.Viewport.Width;
                timerPosition.X += transitionOffset * ScreenManager.GraphicsDevice.Viewport.Width;
            }
            else
            {
                titlePosition.X += transitionOffset * ScreenManager.GraphicsDevice.Viewport.Width;
                subtitlePosition.X -= transitionOffset * ScreenManager.GraphicsDevice.Viewport.Width;
                missileGoalPosition.X += transitionOffset * ScreenManager.GraphicsDevice.Viewport.Width;
                missileCountPosition.X -= transitionOffset * ScreenManager.GraphicsDevice.Viewport.Width;
                timerGoalPosition.X += transitionOffset * ScreenManager.GraphicsDevice.Viewport.Width;
                timerPosition.X -= transitionOffset * ScreenManager.GraphicsDevice.Viewport.Width;
            }

            // A TransitionPosition of 0 means the screen has fully arrived. The sound plays once,
            // happy or sad depending on whether the puzzle is cleared.
            if (TransitionPosition == 0 && !transitionFinished)
            {
                transitionFinished = true;

                if (isClear)
                    ScreenManager.SoundManager.PlayStar();
                else
                    ScreenManager.SoundManager.PlaySadStar();
            }

            // Text fades with TransitionAlpha, but the bar colours use a fixed 0.85 factor and do
            // not fade.
            Color titleColor = Color.White * TransitionAlpha,
                  subtitleColor = ScreenManager.ColorSettings.LevelInfoText * TransitionAlpha,
                  missilesColor = ScreenManager.ColorSettings.LevelInfoText * TransitionAlpha,
                  constructionColor = ScreenManager.ColorSettings.LevelInfoText * TransitionAlpha,
                  backgroundHeaderColor = ScreenManager.ColorSettings.PopupHeader * .85f,
                  backgroundColor = ScreenManager.ColorSettings.PopupColor * .85f;

            // Bars are centred on their row positions, so they slide with the text; the icon
            // rectangles start 285 px right of the centre.
            Rectangle titleRectangle = new Rectangle((int)titlePosition.X - hBackgroundPad, (int)titlePosition.Y - vGoalPad, hBackgroundPad * 2, vGoalPad * 2);
            Rectangle subtitleRectangle = new Rectangle((int)subtitlePosition.X - hBackgroundPad, (int)subtitlePosition.Y - vBackgroundPad, hBackgroundPad * 2, vBackgroundPad * 2);
            Rectangle starRectangle = new Rectangle((int)subtitlePosition.X + starOffsetX, (int)subtitlePosition.Y - vBackgroundPad, hStarPad, vStarPad);

            Rectangle missileGoalRectangle = new Rectangle((int)missileGoalPosition.X - hBackgroundPad, (int)missileGoalPosition.Y - vGoalPad, hBackgroundPad * 2, vGoalPad * 2);
            Rectangle missileCountRectangle = new Rectangle((int)missileCountPosition.X - hBackgroundPad, (int)missileCountPosition.Y - vBackgroundPad, hBackgroundPad * 2, vBackgroundPad * 2);
            Rectangle missileGraphicRectangle = new Rectangle((int)missileCountPosition.X + starOffsetX, (int)missileCountPosition.Y - vBackgroundPad, hStarPad, vStarPad);

            Rectangle timerGoalRectangle = new Rectangle((int)timerGoalPosition.X - hBackgroundPad, (int)timerGoalPosition.Y - vGoalPad, hBackgroundPad * 2, vGoalPad * 2);
            Rectangle timerRectangle = new Rectangle((int)timerPosition.X - hBackgroundPad, (int)timerPosition.Y - vBackgroundPad, hBackgroundPad * 2, vBackgroundPad * 2);
            Rectangle timerGraphicRectangle = new Rectangle((int)timerPosition.X + starOffsetX, (int)timerPosition.Y - vBackgroundPad, hStarPad, vStarPad);

            spriteBatch.Begin(SpriteSortMode.Deferred, null, SamplerState.PointClamp, null, null);

            //Draw the background rectangles
            spriteBatch.Draw(ScreenManager.blankTexture, titleRectangle, backgroundHeaderColor);
            spriteBatch.Draw(ScreenManager.blankTexture, subtitleRectangle, backgroundColor);

            //Draw the stars here
            if (isClear)
            {
                Color starTintColor = Color.White * missileTransitionOffset;
                spriteBatch.Draw(ScreenManager.TextureManager.HappyStar, starRectangle, starTintColor);
                // A cleared puzzle draws its subtitle in the title's white instead of the info
                // colour.
                subtitleColor = titleColor;
            }
            else
            {
                Color starTintColor = Color.White * missileTransitionOffset;
                spriteBatch.Draw(ScreenManager.TextureManager.SadStar, starRectangle, starTintColor);
            }

            spriteBatch.DrawString(font, title, titlePosition, titleColor, 0, titleOrigin, 1.1f, SpriteEffects.None, 0f);
            spriteBatch.DrawString(font, subtitle, subtitlePosition, subtitleColor, 0, subtitleOrigin, 1.0f, SpriteEffects.None, 0f);
            spriteBatch.Draw(ScreenManager.blankTexture, missileGoalRectangle, backgroundHeaderColor);
            spriteBatch.DrawString(font, movesGoalString, missileGoalPosition, titleColor, 0, missileGoalOrigin, goalTextScale, SpriteEffects.None, 0f);
            spriteBatch.Draw(ScreenManager.blankTexture, missileCountRectangle, backgroundColor);
            Color missileTintColor = Color.White * missileCountTransitionOffset;
            spriteBatch.Draw(moveMedalTexture, missileGraphicRectangle, missileTintColor);
            // A row with an earned medal draws its value text in white; otherwise it keeps the
            // info colour.
            if (movesMedal != Medal.None) missilesColor = titleColor;
            spriteBatch.DrawString(font, movesString, missileCountPosition, missilesColor, 0, missileCountOrigin, 1.0f, SpriteEffects.None, 0f);
            //timer
            spriteBatch.Draw(ScreenManager.blankTexture, timerGoalRectangle, backgroundHeaderColor);
            spriteBatch.DrawString(font, timerGoalString, timerGoalPosition, titleColor, 0, timerGoalOrigin, goalTextScale, SpriteEffects.None, 0f);
            spriteBatch.Draw(ScreenManager.blankTexture, timerRectangle, backgroundColor);
            Color timerTintColor = Color.White * timerTransitionOffset;

            spriteBatch.Draw(timeMedalTexture, timerGraphicRectangle, timerTintColor);
            if (timeMedal != Medal.None) constructionColor = titleColor;
            spriteBatch.DrawString(font, timerString, timerPosition, constructionColor, 0, timerOrigin, 1.0f, SpriteEffects.None, 0f);

            // Entries start at a fixed point and slide down by the squared transition position
            // times 256 coming on or 512 going off.
            Vector2 menuItemPosition = new Vector2(menuItemPositionX, menuItemPositionY);
            float menuItemPositionOffset = (float)Math.Pow(TransitionPosition, 2);

            if (ScreenState == ScreenState.TransitionOn)
            {
                menuItemPosition.Y += menuItemPositionOffset * transitionOnY;
            }
            else
            {
                menuItemPosition.Y += menuItemPositionOffset * transitionOffY;
            }

            // Draw each menu entry in turn.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];

                // The highlight shows only while the screen is active, so a covering screen
                // removes it.
                bool isSelected = IsActive && (i == selectedEntry);

                menuEntry.Position = menuItemPosition;

                menuEntry.Draw(this, isSelected, gameTime);

                // The x position advances by LevelClearMenuEntry.Width plus menuItemOffsetX here
                // and again on the next line, so entries are spaced twice that sum apart.
                menuItemPosition.X += LevelClearMenuEntry.Width + menuItemOffsetX;
                menuItemPosition.X += LevelClearMenuEntry.Width + menuItemOffsetX;
            }

            spriteBatch.End();
        }

        #region Event Handlers

        /// <summary>
        /// Plays the advance sound, then opens a new screen on top. Only level 0, sub-level 'A'
        /// goes through the tutorial controller screen; every other puzzle starts gameplay
        /// directly.
        /// </summary>
        private void NextPuzzleMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.SoundManager.PlayAdvanceLevel();

            if (level == 0 && subLevel == 'A')
                ScreenManager.AddScreen(new TutorialControllerScreen(level, subLevel), e.PlayerIndex);
            else
                ScreenManager.AddScreen(new GameplayScreen(level, subLevel), e.PlayerIndex);
        }


        /// <summary>
        /// Event handler for when the Quit Game menu entry is selected.
        /// </summary>
        private void QuitMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // The sound is played before ExitScreen starts this screen's transition off.
            ScreenManager.SoundManager.PlayReturnScreen();
            ExitScreen();
        }

        #endregion
    }
}
