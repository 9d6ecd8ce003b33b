/*
 * Builds a scrollable, read-only statistics page from the saved profile and draws it. LoadContent
 * walks the saved LevelData array once, sorting levels by index into four difficulty bands and
 * totalling gold medals, moves and time for each. It then adds one GameStatEntry per figure, with
 * a GameStatDivider heading each band. HandleInput turns the left thumbstick into a clamped
 * vertical scroll offset. Draw lays the entries out from that offset each frame, skips any that
 * fall under the title bar or below the visible area, and paints the title bar over them.
 */
#region Using Statements

using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

#endregion

namespace Blocks_On_A_Plane
{
    class GameStatScreen : MenuScreen
    {
        #region Constants

        /// <summary>
        /// Gap in pixels added below each entry's measured text height when rows are stacked.
        /// </summary>
        private const int entrySpacing = 68;
        /// <summary>
        /// Y of the first row when the list is unscrolled, before the transition slide is added.
        /// </summary>
        private const int entryPositionY = 195;
        /// <summary>
        /// Rows at or below this Y are not drawn, which trims rows scrolled past the bottom.
        /// </summary>
        private const int drawYDistance = 760;
        /// <summary>
        /// Margin below the title position: rows at or above the title Y plus this value are not
        /// drawn.
        /// </summary>
        private const int drawYUpperValue = 19;

        #endregion

        #region Fields

        /// <summary>
        /// Scroll offset added to every row's Y. HandleInput keeps it between positionYOffsetMax
        /// and 0, so 0 shows the list from its top.
        /// </summary>
        private float positionYOffset = 0.0f;
        /// <summary>
        /// Lowest allowed offset, so the list can move at most 1810 pixels up.
        /// </summary>
        private float positionYOffsetMax = -1810.0f;

        #endregion

        #region Initialization

        /// <summary>
        /// Only the back prompt is added; HandleInput acts on cancel input to leave the screen.
        /// </summary>
        public GameStatScreen() : base("Game Statistics")
        {
            EnabledGestures = GestureType.FreeDrag | GestureType.Tap;
            AddButtonPrompt(new BackButtonPrompt(this));
        }

        /// <summary>
        /// The totals are computed once, when content loads, so the page shows the save as it stood
        /// at that moment.
        /// </summary>
        public override void LoadContent()
        {
            //Apprentice gold moves medals totaled
            int ag_medal_move_value = 0;
            //Apprentice gold time medals totaled
            int ag_medal_time_value = 0;
            //Apprentice moves totaled
            int ag_moves_value = 0;
            //Apprentice total time
            long ag_time_value = 0;
            //Used to see if every level was completed
            bool ag_all_moves_complete = true;
            //Color by YES or NO condition
            Color ag_color = Color.White;

            //Artisan gold moves medals totaled
            int ab_medal_move_value = 0;
            //Artisan gold time medals totaled
            int ab_medal_time_value = 0;
            //Artisan moves totaled
            int ab_moves_value = 0;
            //Artisan total time
            long ab_time_value = 0;
            //Used to see if every level was completed
            bool ab_all_moves_complete = true;
            //Color by YES or NO condition
            Color ab_color = Color.White;

            //Master gold moves medals totaled
            int am_medal_move_value = 0;
            //Master gold time medals totaled
            int am_medal_time_value = 0;
            //Master moves totaled
            int am_moves_value = 0;
            //Master total time
            long am_time_value = 0;
            //Used to see if every level was completed
            bool am_all_moves_complete = true;
            //Color by YES or NO condition
            Color am_color = Color.White;

            //Bonus gold moves medals totaled
            int bo_medal_move_value = 0;
            //Bonus gold time medals totaled
            int bo_medal_time_value = 0;
            //Bonus moves totaled
            int bo_moves_value = 0;
            //Bonus total time
            long bo_time_value = 0;
            //Used to see if every level was completed
            bool bo_all_moves_complete = true;
            //Color by YES or NO condition
            Color bo_color = Color.White;

            // Indices 0–59 count as Apprentice, 60–119 as Artisan, 120–179 as Master, and every
            // index from 180 on as Bonus. The loop covers however many entries the array holds.
            SaveGameData data = ScreenManager.SaveLoadManager.SaveGameData;

            //Perform for loop to get data to display
            for (int i = 0; i < data.LevelData.Length; ++i)
            {
                //Get Apprentice statistics
                if (i < 60)
                {
                    // Medals are counted whether or not the level has a move result; only Gold
                    // counts.
                    if (data.LevelData[i].MoveMedal == Medal.Gold)
                    {
                        ag_medal_move_value++;
                    }

                    if (data.LevelData[i].TimeMedal == Medal.Gold)
                    {
                        ag_medal_time_value++;
                    }

                    // A Moves value of -1 marks a level with no recorded result. It adds nothing
                    // to the totals and clears the band's completion flag.
                    if (data.LevelData[i].Moves != -1)
                    {
                        ag_moves_value += data.LevelData[i].Moves;
                        // TimeSpan is summed as raw ticks and turned into a TimeSpan once the loop
                        // ends.
                        ag_time_value += data.LevelData[i].TimeSpan;
                    }
                    else
                    {
                        ag_all_moves_complete = false;
                    }
                }
                //Get Artisan statistics
                else if (i < 120)
                {
                    if (data.LevelData[i].MoveMedal == Medal.Gold)
                    {
                        ab_medal_move_value++;
                    }

                    if (data.LevelData[i].TimeMedal == Medal.Gold)
                    {
                        ab_medal_time_value++;
                    }

                    // Same rule as in the Apprentice band: -1 moves means the level is left out of
                    // the totals and the band is marked incomplete.
                    if (data.LevelData[i].Moves != -1)
                    {
                        ab_moves_value += data.LevelData[i].Moves;
                        ab_time_value += data.LevelData[i].TimeSpan;
                    }
                    else
                    {
                        ab_all_moves_complete = false;
                    }
                }
                //Get Master statistics
                else if (i < 180)
                {
                    if (data.LevelData[i].MoveMedal == Medal.Gold)
                    {
                        am_medal_move_value++;
                    }

                    if (data.LevelData[i].TimeMedal == Medal.Gold)
                    {
                        am_medal_time_value++;
                    }

                    if (data.LevelData[i].Moves != -1)
                    {
                        am_moves_value += data.LevelData[i].Moves;
                        am_time_value += data.LevelData[i].TimeSpan;
                    }
                    else
                    {
                        am_all_moves_complete = false;
                    }
                }
                //Get Bonus statistics
                else
                {
                    if (data.LevelData[i].MoveMedal == Medal.Gold)
                    {
                        bo_medal_move_value++;
                    }

                    if (data.LevelData[i].TimeMedal == Medal.Gold)
                    {
                        bo_medal_time_value++;
                    }

                    if (data.LevelData[i].Moves != -1)
                    {
                        bo_moves_value += data.LevelData[i].Moves;
                        bo_time_value += data.LevelData[i].TimeSpan;
                    }
                    else
                    {
                        bo_all_moves_complete = false;
                    }
                }
            }

            // The TimeSpan(long) constructor reads each sum as 100-nanosecond ticks.
            TimeSpan apprentice_time_span = new TimeSpan(ag_time_value);
            TimeSpan artisan_time_span = new TimeSpan(ab_time_value);
            TimeSpan master_time_span = new TimeSpan(am_time_value);
            TimeSpan bonus_time_span = new TimeSpan(bo_time_value);

            string ag_moves = ag_moves_value.ToString();
            string ab_moves = ab_moves_value.ToString();
            string am_moves = am_moves_value.ToString();
            string bo_moves = bo_moves_value.ToString();
            // ToString gives hh:mm:ss plus seven fractional digits when there is a fraction. For
            // example, 01:02:03.4567890 has 16 characters and is cut to its first 11, 01:02:03.45,
            // while a whole-second 01:02:03 has 8 and is kept as is.
            string ag_time = apprentice_time_span.ToString().Length > 11 ?
                    apprentice_time_span.ToString().Remove(11) :
                    apprentice_time_span.ToString();
            string ab_time = artisan_time_span.ToString().Length > 11 ?
                    artisan_time_span.ToString().Remove(11) :
                    artisan_time_span.ToString();
            string am_time = master_time_span.ToString().Length > 11 ?
                    master_time_span.ToString().Remove(11) :
                    master_time_span.ToString();
            string bo_time = bonus_time_span.ToString().Length > 11 ?
                    bonus_time_span.ToString().Remove(11) :
                    bonus_time_span.ToString();

            // A band with any unfinished level shows its move and time totals in the LevelInfoText
            // colour instead of white, because those totals leave the unfinished levels out.
            if (!ag_all_moves_complete)
            {
                ag_color = ScreenManager.ColorSettings.LevelInfoText;
            }

            if (!ab_all_moves_complete)
            {
                ab_color = ScreenManager.ColorSettings.LevelInfoText;
            }

            if (!am_all_moves_complete)
            {
                am_color = ScreenManager.ColorSettings.LevelInfoText;
            }

            if (!bo_all_moves_complete)
            {
                bo_color = ScreenManager.ColorSettings.LevelInfoText;
            }

            //Create all the entries
            GameStatEntry pixelBlocked = new GameStatEntry(this, "Pixel Blocked!",
                data.PixelBlocked.ToString(), Color.White);

            GameStatDivider apprenticeDivider = new GameStatDivider(this, "Apprentice");

            // Medal rows show a count over a fixed total written here, not one taken from the
            // array length.
            GameStatEntry apprenticeMedalMove =
                    new GameStatEntry(this, "Apprentice Gold Move Medals",
                    ag_medal_move_value.ToString() + "/60", Color.White);

            GameStatEntry apprenticeMedalTime =
                    new GameStatEntry(this, "Apprentice Gold Time Medals",
                    ag_medal_time_value.ToString() + "/60", Color.White);

            GameStatEntry apprenticeMoves = new GameStatEntry(this, "Total Apprentice Moves",
                    ag_moves, ag_color);

            GameStatEntry apprenticeTime = new GameStatEntry(this, "Total Apprentice Time",
                    ag_time, ag_color);

            GameStatDivider artisanDivider = new GameStatDivider(this, "Artisan");

            GameStatEntry artisanMedalMove = new GameStatEntry(this, "Artisan Gold Move Medals",
                    ab_medal_move_value.ToString() + "/60", Color.White);

            GameStatEntry artisanMedalTime = new GameStatEntry(this, "Artisan Gold Time Medals",
                    ab_medal_time_value.ToString() + "/60", Color.White);

            GameStatEntry artisanMoves = new GameStatEntry(this, "Total Artisan Moves",
                    ab_moves, ab_color);

            GameStatEntry artisanTime = new GameStatEntry(this, "Total Artisan Time",
                    ab_time, ab_color);

            GameStatDivider masterDivider = new GameStatDivider(this, "Master");

            GameStatEntry masterMedalMove = new GameStatEntry(this, "Master Gold Move Medals",
                    am_medal_move_value.ToString() + "/60", Color.White);

            GameStatEntry masterMedalTime = new GameStatEntry(this, "Master Gold Time Medals",
                    am_medal_time_value.ToString() + "/60", Color.White);

            GameStatEntry masterMoves = new GameStatEntry(this, "Total Master Moves",
                    am_moves, am_color);

            GameStatEntry masterTime = new GameStatEntry(this, "Total Master Time",
                    am_time, am_color);

            GameStatDivider bonusDivider = new GameStatDivider(this, "Bonus");

            // Bonus medal counts are shown out of 6 rather than 60.
            GameStatEntry bonusMedalMove = new GameStatEntry(this, "Bonus Gold Move Medals",
                    bo_medal_move_value.ToString() + "/6", Color.White);

            GameStatEntry bonusMedalTime = new GameStatEntry(this, "Bonus Gold Time Medals",
                    bo_medal_time_value.ToString() + "/6", Color.White);

            GameStatEntry bonusMoves = new GameStatEntry(this, "Total Bonus Moves",
                    bo_moves, bo_color);

            GameStatEntry bonusTime = new GameStatEntry(this, "Total Bonus Time",
                    bo_time, bo_color);

            // Entries are added in the order Draw stacks them from top to bottom: the Pixel
            // Blocked count first, then each band's divider followed by its four rows.
            MenuEntries.Add(pixelBlocked);

            MenuEntries.Add(apprenticeDivider);

            MenuEntries.Add(apprenticeMedalMove);

            MenuEntries.Add(apprenticeMedalTime);

            MenuEntries.Add(apprenticeMoves);

            MenuEntries.Add(apprenticeTime);

            MenuEntries.Add(artisanDivider);
            
            MenuEntries.Add(artisanMedalMove);

            MenuEntries.Add(artisanMedalTime);

            MenuEntries.Add(artisanMoves);

            MenuEntries.Add(artisanTime);

            MenuEntries.Add(masterDivider);

            MenuEntries.Add(masterMedalMove);

            MenuEntries.Add(masterMedalTime);

            MenuEntries.Add(masterMoves);

            MenuEntries.Add(masterTime);

            MenuEntries.Add(bonusDivider);

            MenuEntries.Add(bonusMedalMove);

            MenuEntries.Add(bonusMedalTime);

            MenuEntries.Add(bonusMoves);

            MenuEntries.Add(bonusTime);

            // Base loading runs once all 21 entries are in MenuEntries.
            base.LoadContent();
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Nothing is added to the base update; scrolling happens in HandleInput and layout in
        /// Draw.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.MenuFont;
            GraphicsDevice GD = ScreenManager.GraphicsDevice;
            // The first row's Y includes the scroll offset, so every later row moves with it.
            Vector2 position = new Vector2(ScreenManager.HalfScreenWidth, entryPositionY + positionYOffset);
            // Squaring the transition position eases the slide: at 0.5 the offset is 0.25, so rows
            // move slowly near rest and faster toward the end.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            // Rows sink half as far while coming on as while going off (0.71 versus 1.42 of half
            // the screen height). At TransitionPosition 1 on a screen 720 pixels high, that is
            // about 256 versus 511 pixels.
            if (ScreenState == ScreenState.TransitionOn)
            {
                position.Y += transitionOffset * ScreenManager.HalfScreenHeight * 0.71f;
            }
            else
            {
                position.Y += transitionOffset * ScreenManager.HalfScreenHeight * 1.42f;
            }

            Vector2 titlePosition = new Vector2(ScreenManager.HalfScreenWidth, ScreenManager.HalfScreenHeight * 0.19f);
            Vector2 titleOrigin = new Vector2(font.MeasureString(menuTitle).X / 2, 0);
            Color titleColor = Color.White * TransitionAlpha;
            float titleScale = 1.25f;

            // The title rises while the rows sink, so the two move apart during a transition.
            titlePosition.Y -= transitionOffset * ScreenManager.HalfScreenHeight * 0.31f;

            //Perform title bar character hiding
            Color overlay_color = ScreenManager.ColorSettings.MenuTitle * TransitionAlpha;
            // A 750×84 band starting 21 pixels above the title. It is drawn after the rows, so any
            // row that slides up under the title is covered.
            Rectangle overlay_pos = new Rectangle((int)titlePosition.X - hPad, (int)titlePosition.Y - 21, 750, 84);

            //Begin initialization of sprites
            spriteBatch.Begin(SpriteSortMode.Deferred, null, SamplerState.PointClamp, null, null);

            // Every row is laid out in turn, so a row's place depends on the heights of all the
            // rows before it.
            for (int i = 0; i < menuEntries.Count; ++i)
            {
                MenuEntry entry = menuEntries[i];
                // Only the row at selectedEntry is flagged, and only while the screen is active.
                bool isSelected = IsActive && (i == selectedEntry);
                // Position is set for every entry, drawn or not, so each one keeps an up-to-date
                // location.
                entry.Position = position;

                //Draw options
                if ((entry.Position.Y < drawYDistance) && (entry.Position.Y > titlePosition.Y + drawYUpperValue))
                {
                    // Only rows between the title band and drawYDistance reach this call; skipped
                    // rows still take up their space below.
                    entry.Draw(this, isSelected, gameTime);
                }

                // The next row goes below this one by the text's height plus entrySpacing. For
                // example, a 40-pixel-high line puts the next row 108 pixels lower.
                position.Y += font.MeasureString(entry.Text).Y + entrySpacing;
            }

            //Draw over titles
            spriteBatch.Draw(ScreenManager.blankTexture, overlay_pos, overlay_color);

            //Draw the menu title
            spriteBatch.DrawString(font, menuTitle, titlePosition, titleColor, 0,
                titleOrigin, titleScale, SpriteEffects.None, 0);

            spriteBatch.End();

            // The blend state is set back to opaque once the batch ends, before GameScreenDraw
            // runs.
            GD.BlendState = BlendState.Opaque;

            GameScreenDraw(gameTime);
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// The left stick's Y runs from -1 to 1, so full tilt moves the list 5 pixels per call, and
        /// scrolling from 0 to the -1810 limit takes 362 calls. ControllingPlayer must hold a value
        /// here, because Nullable.Value throws when it is null.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            //Adjust the menu position if the player has an input indicating a scroll value
            positionYOffset += input.CurrentGamePadStates[(int)ControllingPlayer.Value].ThumbSticks.Left.Y * 5;

            // The clamp keeps the offset between -1810 and 0, so the list cannot scroll above its
            // first row or past its end.
            if (positionYOffset >= 0)
            {
                positionYOffset = 0;
            }
            if (positionYOffset < positionYOffsetMax)
            {
                positionYOffset = positionYOffsetMax;
            }

            PlayerIndex playerIndex;

            //Perform the menu behavior
            if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                // Cancel leaves through the menu's OnCancel, passing the index of the player who
                // pressed it.
                OnCancel(playerIndex);
            }
        }

        #endregion
    }
}
