/*
 * Totals the saved per-level results of one difficulty and shows them as labelled rows: total
 * moves, total time, gold medals out of those possible, and a Completed or Incomplete subtitle.
 * The constructor sets up tap gestures and a back prompt. LoadContent, which needs ScreenManager,
 * builds the display strings once. Draw centers each row on the screen and, during transitions,
 * slides the labels and the values in from opposite sides. Cancel input or a tap on a prompt plays
 * a sound and exits. The in-game subclass swaps the back prompt for a next prompt, and its select
 * input rebuilds the menu stack down to the puzzle menu.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using zalveVo;

namespace Blocks_On_A_Plane
{
    /// <summary>
    /// Displays the accumulated statistics of a difficulty
    ///  with a single button to return.
    /// </summary>
    class StatisticsInfoScreen : GameScreen
    {
        #region Fields
        

        string title;
        /// <summary>
        /// Index of the difficulty's first entry in SaveGameData.LevelData. LoadContent reads the
        /// levels that follow it.
        /// </summary>
        int levelIndex;

        /// <summary>
        /// These strings are built once in LoadContent and only drawn afterwards.
        /// </summary>
        string totalTimeString;
        string totalMovesString;
        string totalGoldMedalsString;

        /// <summary>
        /// Becomes false if any level of the difficulty has no recorded moves. It picks the
        /// subtitle text and its color.
        /// </summary>
        bool isComplete;

        /// <summary>
        /// Makes sure the arrival sound plays once, the first time the transition reaches its end.
        /// </summary>
        bool isTransitionFinished;

        #endregion

        #region Positioning Constants

        /// <summary>
        /// Vertical centers in pixels of each drawn row. Every row is centered horizontally on the
        /// screen.
        /// </summary>
        const int titlePositionY = 85;
        const int subTitlePositionY = 135;
        const int titleBackgroundYOffset = 10;
        const int missileGoalPositionY = 220;
        const int missileCountPositionY = 285;
        const int timerGoalPositionY = 385;
        const int timerPositionY = 450;
        const int starGoalPositionY = 550;
        const int starPositionY = 615;
        const float titleScale = 1.6f;
        /// <summary>
        /// Half-width and half-height padding of the background bars drawn behind each row. Each
        /// bar is twice these values in size.
        /// </summary>
        const int hTitlePad = 400;
        const int vTitlePad = 60;
        const int hPad = 400;
        const int vPad = 35;
        const int vGoalPad = 25;
        const int missileBakcgroundXOffset = 80;
        const int hMissilePad = 60;
        const int vMissilePad = 60;

        #endregion

        protected Difficulty difficulty;

        #region Initialization
        
        /// <summary>
        /// Constructor.
        /// </summary>
        public StatisticsInfoScreen(Difficulty difficulty)
        {
            this.difficulty = difficulty;

            // Taps must be enabled because HandleInput hit-tests tap gestures against the button
            // prompts.
            this.EnabledGestures = GestureType.Tap;

            // Set a long on/off time
            this.TransitionOnTime = TimeSpan.FromSeconds(0.5);
            this.TransitionOffTime = TimeSpan.FromSeconds(0.5);
            
            // This virtual call runs during the base constructor, so an override executes before
            // the derived class's constructor body has assigned its own fields.
            AddButtonPrompts();

            isTransitionFinished = false;
            
        }

        /// <summary>
        /// Subclasses replace the prompt set. The in-game screen shows a next prompt instead of
        /// back.
        /// </summary>
        public virtual void AddButtonPrompts()
        {
            AddButtonPrompt(new BackButtonPrompt(this));
        }
        

        /// <summary>
        /// Load graphics content for the menu.
        /// </summary>
        public override void LoadContent()
        {
             
            int levelsInDifficulty = 0;

            long totalTimeTicks = 0;
            int totalMoves = 0;
            int totalMissiles = 0;

            int iMax = 0;

            // The medal denominator is always twice the level count (120 for 60 levels, 12 for 6),
            // because each level has both a move medal and a time medal.
            switch (difficulty)
            {
                case Difficulty.Apprentice:
                    title = "Apprentice";
                    levelIndex = 0;
                    levelsInDifficulty = 120;
                    iMax = 60;
                    break;
                case Difficulty.Artisan:
                    title = "Artisan";
                    levelIndex = 60;
                    levelsInDifficulty = 120;
                    iMax = 60;
                    break;
                case Difficulty.Master:
                    title = "Master";
                    levelIndex = 120;
                    levelsInDifficulty = 120;
                    iMax = 60;
                    break;
                case Difficulty.Bonus:
                    title = "Bonus";
                    levelIndex = 180;
                    levelsInDifficulty = 12;
                    iMax = 6;
                    break;
            }

            // Assumed complete until the loop finds a level with no recorded moves.
            this.isComplete = true;
                       

            SaveGameData myData = ScreenManager.SaveLoadManager.SaveGameData;
            for (int i = 0; i < iMax; i++)
            {
                // Each level adds 0, 1 or 2 gold medals, one for moves and one for time.
                if (myData.LevelData[levelIndex + i].MoveMedal == Medal.Gold)
                {
                    totalMissiles = totalMissiles + 1;
                }
                if (myData.LevelData[levelIndex + i].TimeMedal == Medal.Gold)
                {
                    totalMissiles = totalMissiles + 1;
                }
                // The stored time is in ticks and is added even for levels that have no recorded
                // moves.
                totalTimeTicks = totalTimeTicks + myData.LevelData[levelIndex + i].TimeSpan;
                // A move count of -1 marks a level without a result. It is left out of the sum and
                // makes the difficulty incomplete.
                if (myData.LevelData[levelIndex + i].Moves != -1)
                {
                    totalMoves = totalMoves + myData.LevelData[levelIndex + i].Moves;
                }
                else
                {
                    isComplete = false;
                }
            }

            TimeSpan totalTimeSpan = new TimeSpan(totalTimeTicks);
            // TimeSpan text is "hh:mm:ss" followed by seven fractional digits when there are any.
            // Keeping 11 characters leaves two of them, so "01:23:45.6789012" becomes
            // "01:23:45.67".
            totalTimeString = totalTimeSpan.ToString();
            if (totalTimeString.Length > 11)
                totalTimeString = totalTimeString.Remove(11);

            totalMovesString = "" + totalMoves;

            // For example, 45 gold medals in a main difficulty shows as "45 / 120".
            totalGoldMedalsString = "" + totalMissiles +" / " + levelsInDifficulty;


            // Keeps the next update from treating the time spent in LoadContent as elapsed game
            // time.
            this.ScreenManager.Game.ResetElapsedTime();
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
            // actually provided the input. We pass that through to OnCancel,
            // so it can tell which player triggered the event.
            if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                OnCancel(playerIndex);
            }

            foreach (GestureSample gesture in input.Gestures)
            {
                if (gesture.GestureType == GestureType.Tap)
                {
                    // Treats the tap as a 10x10 pixel square centered on the touch point, which
                    // makes small prompts easier to hit.
                    Rectangle tapRectangle = new Rectangle((int)gesture.Position.X - 5,
                        (int)gesture.Position.Y - 5, 10, 10);
                    for (int i = 0; i < buttonPrompts.Count; ++i)
                    {
                        ButtonPrompt buttonPrompt = buttonPrompts[i];
                        if (buttonPrompt.BackgroundRectangle.Intersects(tapRectangle))
                        {
                            // Any prompt hit by the tap leaves the screen. playerIndex is the
                            // value returned by the IsMenuCancel call above.
                            OnCancel(playerIndex);
                        }
                    }
                }
            }

        }

        #endregion

        #region Update

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);   
        }

        #endregion

        #region Draw

        /// <summary>
        /// Draws the statistics screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.MenuFont;

            string completeLabel;
            if (isComplete)
                completeLabel = "Completed";
            else
                completeLabel = "Incomplete";

            string totalTimeLabel = "Total Time:";

            string totalMovesLabel = "Total Moves Used:";

            string goldMedalsLabel = "Total Gold Medals:";

            Vector2 titlePosition = new Vector2(ScreenManager.HalfScreenWidth, titlePositionY);
            // Each origin is half the measured text size, so every string is drawn centered on its
            // position.
            Vector2 titleOrigin = new Vector2(font.MeasureString(title).X / 2f, font.MeasureString(title).Y / 2f);

            Vector2 subTitlePosition = new Vector2(ScreenManager.HalfScreenWidth, subTitlePositionY);
            Vector2 subTitleOrigin = new Vector2(font.MeasureString(completeLabel).X / 2f, font.MeasureString(completeLabel).Y / 2f);

            Vector2 missileGoalPosition = new Vector2(ScreenManager.HalfScreenWidth, missileGoalPositionY);
            Vector2 missileGoalOrigin = new Vector2(font.MeasureString(totalMovesLabel).X / 2f, font.MeasureString(totalMovesLabel).Y / 2f);

            Vector2 missileCountPosition = new Vector2(ScreenManager.HalfScreenWidth, missileCountPositionY);
            Vector2 missileCountOrigin = new Vector2(font.MeasureString(totalMovesString).X / 2f, font.MeasureString(totalMovesString).Y / 2f);

            Vector2 timerGoalPosition = new Vector2(ScreenManager.HalfScreenWidth, timerGoalPositionY);
            Vector2 timeGoalOrigin = new Vector2(font.MeasureString(totalTimeLabel).X / 2f, font.MeasureString(totalTimeLabel).Y / 2f);

            Vector2 timePosition = new Vector2(ScreenManager.HalfScreenWidth, timerPositionY);
            Vector2 timeOrigin = new Vector2(font.MeasureString(totalTimeString).X / 2f, font.MeasureString(totalTimeString).Y / 2f);

            Vector2 starGoalPosition = new Vector2(ScreenManager.HalfScreenWidth, starGoalPositionY);
            Vector2 starGoalOrigin = new Vector2(font.MeasureString(goldMedalsLabel).X / 2f, font.MeasureString(goldMedalsLabel).Y / 2f);

            Vector2 starPosition = new Vector2(ScreenManager.HalfScreenWidth, starPositionY);
            Vector2 starOrigin = new Vector2(font.MeasureString(totalGoldMedalsString).X / 2f, font.MeasureString(totalGoldMedalsString).Y / 2f);

            // Animate the position and transparency of screen items
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            // While transitioning on, the title, subtitle and values come from the left and the
            // labels from the right. In every other state the signs flip, so they leave in the
            // opposite directions.
            if (ScreenState == ScreenState.TransitionOn)
            {
                titlePosition.X -= transitionOffset * ScreenManager.GraphicsDevice.Viewport.Width;
                subTitlePosition.X -= transitionOffset * ScreenManager.GraphicsDevice.Viewport.Width;

                timerGoalPosition.X += transitionOffset * ScreenManager.GraphicsDevice.Viewport.Width;
                timePosition.X -= transitionOffset * ScreenManager.GraphicsDevice.Viewport.Width;

                missileGoalPosition.X += transitionOffset * ScreenManager.GraphicsDevice.Viewport.Width;
                missileCountPosition.X -= transitionOffset * ScreenManager.GraphicsDevice.Viewport.Width;

                starGoalPosition.X += transitionOffset * ScreenManager.GraphicsDevice.Viewport.Width;
                starPosition.X -= transitionOffset * ScreenManager.GraphicsDevice.Viewport.Width;
            }
            else
            {
                titlePosition.X += transitionOffset * ScreenManager.GraphicsDevice.Viewport.Width;
                subTitlePosition.X += transitionOffset * ScreenManager.GraphicsDevice.Viewport.Width;

                timerGoalPosition.X -= transitionOffset * ScreenManager.GraphicsDevice.Viewport.Width;
                timePosition.X += transitionOffset * ScreenManager.GraphicsDevice.Viewport.Width;

                missileGoalPosition.X -= transitionOffset * ScreenManager.GraphicsDevice.Viewport.Width;
                missileCountPosition.X += transitionOffset * ScreenManager.GraphicsDevice.Viewport.Width;

                starGoalPosition.X -= transitionOffset * ScreenManager.GraphicsDevice.Viewport.Width;
                starPosition.X += transitionOffset * ScreenManager.GraphicsDevice.Viewport.Width;
            }

            //if transition finished playsound
            if (TransitionPosition.Equals(0) && !isTransitionFinished)
            {
                isTransitionFinished = true;
                ScreenManager.SoundManager.PlayStar();
            }


            Color transitionColor = Color.White * TransitionAlpha;
            Color subTitleColor;
            // Value texts share the subtitle color, so an incomplete difficulty shows all of its
            // numbers in the LevelInfoText color.
            if (isComplete)
                subTitleColor = Color.White * TransitionAlpha;
            else
                subTitleColor = ScreenManager.ColorSettings.LevelInfoText * TransitionAlpha;


            // Bar colors are not multiplied by TransitionAlpha, so the bars slide with their rows
            // without fading.
            Color missileGoalColor = ScreenManager.ColorSettings.PopupHeader * 0.85f;
            Color missileCountColor = ScreenManager.ColorSettings.PopupColor * 0.85f;

            // Centered on the title and shifted 10 px down. With Y 85 it covers Y 35 to 155 and is
            // 800 px wide.
            Rectangle titleBackgroundRectangle = new Rectangle(
                (int)(titlePosition.X) - hTitlePad,
                (int)(titlePosition.Y) - vTitlePad + titleBackgroundYOffset,
                hTitlePad * 2,
                vTitlePad * 2);

            // Label bars are 50 px tall and value bars are 70 px tall. All of them are 800 px wide
            // and centered on their text.
            Rectangle totalTimeGoalBackgroundRectangle = new Rectangle(
                (int)(timerGoalPosition.X) - hPad,
                (int)(timerGoalPosition.Y) - vGoalPad,
                hPad * 2,
                vGoalPad * 2);

            Rectangle totalTimeBackgroundRectangle = new Rectangle(
                (int)(timePosition.X) - hPad,
                (int)(timePosition.Y) - vPad,
                hPad * 2,
                vPad * 2);

            Rectangle missileGoalBackgroundRectangle = new Rectangle(
                (int)(missileGoalPosition.X) - hPad,
                (int)(missileGoalPosition.Y) - vGoalPad,
                hPad * 2,
                vGoalPad * 2);

            Rectangle missileBackgroundRectangle = new Rectangle(
                (int)(missileCountPosition.X) - hPad,
                (int)(missileCountPosition.Y) - vPad,
                hPad * 2,
                vPad * 2);

            Rectangle starGoalBackgroundRectangle = new Rectangle(
                (int)(starGoalPosition.X) - hPad,
                (int)(starGoalPosition.Y) - vGoalPad,
                hPad * 2,
                vGoalPad * 2);

            Rectangle starBackgroundRectangle = new Rectangle(
                (int)(starPosition.X) - hPad,
                (int)( starPosition.Y) - vPad,
                hPad * 2,
                vPad * 2);

            // Draw the menu title
            spriteBatch.Begin();

            // Within this batch each bar is drawn before its text, so the text appears on top of
            // it.
            spriteBatch.Draw(ScreenManager.blankTexture,
                titleBackgroundRectangle, missileGoalColor);

            spriteBatch.DrawString(font, title, titlePosition,
                transitionColor, 0, titleOrigin, titleScale, SpriteEffects.None, 0);

            spriteBatch.DrawString(font, completeLabel, subTitlePosition,
                subTitleColor, 0, subTitleOrigin, 0.8f, SpriteEffects.None, 0);
            

            spriteBatch.Draw(ScreenManager.blankTexture,
                totalTimeGoalBackgroundRectangle, missileGoalColor);

            spriteBatch.Draw(ScreenManager.blankTexture,
                totalTimeBackgroundRectangle, missileCountColor);

            spriteBatch.DrawString(font, totalTimeLabel, timerGoalPosition,
                transitionColor, 0, timeGoalOrigin, 1, SpriteEffects.None, 0);

            spriteBatch.DrawString(font, totalTimeString, timePosition,
               subTitleColor, 0, timeOrigin, 1, SpriteEffects.None, 0);



            spriteBatch.Draw(ScreenManager.blankTexture,
                missileGoalBackgroundRectangle, missileGoalColor);

            spriteBatch.Draw(ScreenManager.blankTexture,
                missileBackgroundRectangle, missileCountColor);

            spriteBatch.DrawString(font, totalMovesLabel, missileGoalPosition,
                transitionColor, 0, missileGoalOrigin, 1, SpriteEffects.None, 0);

            spriteBatch.DrawString(font, totalMovesString, missileCountPosition,
               subTitleColor, 0, missileCountOrigin, 1, SpriteEffects.None, 0);

            spriteBatch.Draw(ScreenManager.blankTexture,
               starGoalBackgroundRectangle, missileGoalColor);

            spriteBatch.Draw(ScreenManager.blankTexture,
                starBackgroundRectangle, missileCountColor);

            spriteBatch.DrawString(font, goldMedalsLabel, starGoalPosition,
                transitionColor, 0, starGoalOrigin, 1, SpriteEffects.None, 0);

            spriteBatch.DrawString(font, totalGoldMedalsString, starPosition,
               subTitleColor, 0, starOrigin, 1, SpriteEffects.None, 0);

            spriteBatch.End();

            // Called after End, so anything the base class draws goes into its own batch.
            base.Draw(gameTime);
        }

        /// <summary>
        /// Ignores the supplied effect and draws exactly as the plain overload does.
        /// </summary>
        public override void Draw(GameTime gameTime, ref Effect effect)
        {
            Draw(gameTime);
        }

        #endregion

        #region Virtual Event Handlers
        /// <summary>
        /// Subclasses may override this to change what leaving the screen does.
        /// </summary>
        protected virtual void OnCancel(PlayerIndex playerIndex)
        {
            ScreenManager.SoundManager.PlayReturnScreen();
            ExitScreen();
        }
        #endregion
    }
    /// <summary>
    /// Statistics screen shown during play. Moving on rebuilds the menu screens instead of
    /// returning to the previous one.
    /// </summary>
    class InGameStatisticsInfoScreen : StatisticsInfoScreen
    {

        private int level;
        private char subLevel;

        public InGameStatisticsInfoScreen(Difficulty difficulty, int level, char subLevel)
            :base(difficulty)
        {
            this.level = level;
            this.subLevel = subLevel;
        }

        public override void AddButtonPrompts()
        {
            // Replaces the base class's back prompt. This runs from the base constructor, before
            // level and subLevel are set.
            AddButtonPrompt(new NextButtonPrompt(this));
        }

        /// <summary>
        /// Loads the puzzle menu screen with its preceding menu screens.
        /// </summary>
        void ReturnPuzzleMenuScreen()
        {
            // Listed in stack order, so after loading the puzzle menu is on top and going back
            // walks through the difficulty, main and title screens.
            GameScreen[] additionalScreens = new GameScreen[4];

            additionalScreens[0] = new TitleScreen();
            additionalScreens[1] = new MainMenuScreen();
            additionalScreens[2] = new DifficultyMenuScreen();
            // The puzzle menu is opened at the level and sub-level this screen was created with.
            additionalScreens[3] = new PuzzleMenuScreen(level, subLevel);

            ScreenManager.SoundManager.PlayReturnScreen();

            LoadingScreen.Load(ScreenManager, false,
                ControllingPlayer, additionalScreens);
        }

        /// <summary>
        /// Overrides the base input handling completely, so cancel input and taps are not processed
        /// here. Only menu select leaves the screen.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            //to complete and return to puzzle menu screen
            PlayerIndex playerIndex;
            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                ReturnPuzzleMenuScreen();
            }
        }
    }
}
