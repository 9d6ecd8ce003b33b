using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Blocks_On_A_Plane
{
    /// <summary>
    /// Central Class for the all the logic for the various puzzles to play out and useful information throughout the levels
    /// </summary>
    public class PuzzleManager : GameScreenComponent
    {


        #region Attributes

        //The List that hold all of the puzzle Information. Contains all the reference points for positions of the puzzle as well as the Puzzles contained.
        private List<Puzzle> puzzlePieces = new List<Puzzle>();

        //A Simple Array containing the Vector3 Positions of the current puzzle, indicated by each position in the array.
        // 0 and 4 are Out of Zone positions, 1 and 3 are Visible positions, and 2 is an In Front Of Camera position.
        private Vector3[] positions;

        //Volatile variable used to track the camera Transition time for the moving of the puzzle out of Current Camera View
        private float transitionTime = 0f;

        //Integers used to indicate which puzzle should be shown in the Current viewable area in Terms of the List.
        private int activePuzzle = 0;
        private int topPuzzle = 0;
        private int bottomPuzzle = 0;


        //Volatile Integer used to keep track of the current level that we are on
        private int level;

        //Char used to help create more information and readability on which puzzle section we are currently on.
        private char subLevel = 'A';

        //String that carries the complete information for the Level's Title for Save Information
        private string levelName;

        //Boolean used to check to see if we are at the end of the game's normal progression
        private bool isEnding = false;

        //Booleans used for Tutorial Messages
        private bool tutorialLevel1A = true;
        private bool tutorialLevel1B = true;
        private bool tutorialLevel1C = true;
        private bool tutorialLevel1D = true;
        private bool tutorialLevel1E = true;
        private bool tutorialLevel1F = true;

        //Boolean used to only display one message about failing a puzzle.
        private bool isPixelBlockedMsg = true;

        //The Various Messages to display when a player is Attempting to complete the puzzle for the first time, or failing to complete the puzzle in general"
        readonly string[] pixelBlockedMSGS = { "Uh Oh...", "HA Ha...", "Yikes!", "Lame...", "Oh my...", 
                                                "Owned...", "Pwned...", "Really?!!", "Booooo...", "Nice try...",
                                                "Trololol...", "Not Again...", "Epic Fail...", "Good Grief...", "Gosh Darnit...", 
                                                "Keep trying...", "Don't give up!", "Hang in there!", "Pixel Whaaaat?!", "Oh d-d-d-dear...",
                                                "How embarrassing...", "You can do better!", "Try another method!", "Back to square one!", "Use your brainpower!",
                                                "You're kidding, right?", "Practice makes perfect!", "You just broke my heart.", "Are you having a bad day?", "Is that the best you can do?",
                                                "I'll give you credit for trying.", "Oh well, at least you're good looking." };


        //The State of the Puzzle Manager which depicts what messages the game should be sending to various other sections of the game.
        public PuzzleManagerState puzzleManagerState = PuzzleManagerState.Active;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor for the Puzzle Manager. Loads the puzzle as well as the initial level.
        /// </summary>
        public PuzzleManager(GameScreen gameScreen, int level, char subLevel)
            : base(gameScreen)
        {
            //We set the Level attribute to the current level we will be on
            this.level = level;
            this.subLevel = subLevel;
            // Levels are stored zero-based but named one-based, so level 0 gives "Level1".
            levelName = "Level" + (level + 1);

            //The call to initialize the puzzle manager
            Initialize();
        }

        #endregion

        #region Initialization

        public override void Initialize()
        {
            //Call the purpose method to set up the positions sections of the puzzle manager.
            InitializePuzzlePositions();


            //Default call to initialize
            base.Initialize();
        }

        //The Method goes through setting up the various locations of the puzzle depending on the current level.
        private void InitializePuzzlePositions()
        {
            //Create an Array of information for the five puzzle positions
            positions = new Vector3[5];

            //For the first levels we use the closest positions
            if (level < 10)
            {
                //Here we are targeting the most bottom most dead left and right placements for the puzzle pieces. This is the spot where we will have to later zoom in on the puzzle.
                positions[4] = new Vector3(51, 20, -40);
                // Slots mirror each other across x = 0, with slot 2 at the origin. Later level
                // ranges push the outer slots wider and pull the visible side slots closer in.
                positions[3] = new Vector3(25, 13, -20); //This is a visible space in front of the camera but not in the scene. 
                positions[2] = new Vector3(0, 0, 0); //The prime visible position in front of the camera, for most part, the only position players will see
                positions[1] = new Vector3(-25, 13, -20); //This is a visible space in front of the camera but not in the scene.
                positions[0] = new Vector3(-51, 20, -40); //Another set of extreme positions for the puzzle camera.
            }
            //After the tutorial levels we start giving a bit more room for the puzzle pieces
            else if(level < 20)
            {
                positions[4] = new Vector3(52, 20, -40);
                positions[3] = new Vector3(24, 12, -20);
                positions[2] = new Vector3(0, 0, 0);
                positions[1] = new Vector3(-24, 12, -20);
                positions[0] = new Vector3(-52, 20, -40);
            }
            //After level 20 we begin giving a bit more seperation over our values of where the puzzles are allowed to travel to.
            else if (level < 30)
            {
                positions[4] = new Vector3(53, 20, -40);
                positions[3] = new Vector3(23, 11, -20);
                positions[2] = new Vector3(0, 0, 0);
                positions[1] = new Vector3(-23, 11, -20);
                positions[0] = new Vector3(-53, 20, -40);
            }
            //Finally for the last levels we give 
            // more separation in the positions of the viewable puzzles
            else
            {
                positions[4] = new Vector3(54, 20, -40);
                positions[3] = new Vector3(22, 10, -20);
                positions[2] = new Vector3(0, 0, 0);
                positions[1] = new Vector3(-22, 10, -20);
                positions[0] = new Vector3(-54, 20, -40);

            }
        }

        #endregion

        #region Load/Unload Content

        /// <summary>
        /// Loads the first puzzles of the current level into their starting positions.
        /// </summary>
        public override void LoadContent()
        {
            // Normally three puzzles are loaded: the current one and the next two. Near the end of
            // levels 9, 19, 29 and 30, only the sub-levels that remain up to 'F' are loaded. 'D'
            // loads D, E and F; 'E' loads E and F; 'F' loads F alone. isEnding stops
            // TransitionNextPuzzle from loading any more.
            int numPuzzlesToLoad = 3;

            //Here we check whether we are close to the ending level.
            if ((level == 9 || level == 19 || level == 29 || level == 30) && subLevel == 'D')
            {
                isEnding = true;
            }
            else if ((level == 9 || level == 19 || level == 29 || level == 30) && subLevel == 'E')
            {
                isEnding = true;
                numPuzzlesToLoad = 2;
            }
            else if ((level == 9 || level == 19 || level == 29 || level == 30) && subLevel == 'F')
            {
                isEnding = true;
                numPuzzlesToLoad = 1;
            }

            //Add a Simple Loop to quickly load in 3 different positions of the puzzle
            for (int i = 0; i < numPuzzlesToLoad; i++)
            {
                //Create a new Instance of the Puzzle class to add the the list of puzzle.
                Puzzle newPuzzle = new Puzzle(GameScreen, level, subLevel);

                //Here we initially set the puzzles to the middle pieces
                switch (i)
                {
                    case 0:
                        newPuzzle.SetWorldTranslation(positions[2]);
                        newPuzzle.puzzlePosition = 2;

                        // bottomPuzzle is an exclusive upper bound on the puzzles that are updated
                        // and drawn. With three puzzles loaded it stays at 2, so the one at slot 0
                        // waits off screen until the first transition brings it into range.
                        bottomPuzzle = 1;
                        break;
                    case 1:
                        newPuzzle.SetWorldTranslation(positions[1]);
                        newPuzzle.puzzlePosition = 1;

                        bottomPuzzle = 2;
                        break;
                    default:
                        newPuzzle.SetWorldTranslation(positions[0]);
                        newPuzzle.puzzlePosition = 0;

                        bottomPuzzle = 2;
                        break;
                }
                puzzlePieces.Add(newPuzzle);
                // Sub-levels run from 'A' to 'F'. Stepping past 'F' gives 'G', which rolls over to
                // 'A' of the next level.
                subLevel++;
                if (subLevel == 'G')
                {
                    level++;
                    levelName = "Level" + (level + 1);
                    subLevel = 'A';
                }
            }

            //Default call to load content
            base.LoadContent();
        }

        /// <summary>
        /// The Function goes through at the end of gameplay to unload all of the aspects of each individual puzzle. 
        /// </summary>
        public override void UnloadContent()
        {
            for (int i = 0; i < puzzlePieces.Count; i++)
            {
                puzzlePieces[i].UnloadContent();
            }
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Free form update for the Puzzle Manager.
        /// Handles the puzzle updates as well as more specific update logic when the type changes
        /// </summary>
        public virtual void Update(GameTime gameTime, BlockManager blockManager, HudManager hudManager)
        {

            //Parameter to make sure we are using a fixed time scale calculations
            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            //for each of the puzzle pieces currently loaded
            //It goes through and updates the puzzles that are to be interacted with.
            for (int i = topPuzzle; i < bottomPuzzle; i++)
            {
                //IF the puzzle is the current puzzle to be manipulated, we will update the Logic as well as the positions of the puzzle.
                if (i == activePuzzle)
                {
                    // Only the active puzzle takes full logic and input. The others only age out
                    // old blocks in their boundary.
                    puzzlePieces[i].Update(gameTime, blockManager);
                }
                //If the puzzles are just to be displayed, we call a more simple update that goes through removes old blocks from the boundaries.
                else
                {
                    puzzlePieces[i].puzzleBoundary.Update(gameTime);
                }
            }

            //Below we are asking whether the puzzle manager is still in an active state
            //If we are, we will go through and see whether the current player requires a tutorial 
            //as well as whether they have been 'pixel blocked'
            if (puzzleManagerState == PuzzleManagerState.Active)
            {
                //Go through the tutorial messages
                if (puzzlePieces[activePuzzle].Level == 0)
                {
                    TutorialMsgs(hudManager);
                }

                //Simple check to see if the play has been pixel blocked out of the current puzzle and if they dont have in yet.
                if (puzzlePieces[activePuzzle].PixelBlocked && isPixelBlockedMsg)
                {
                    // Random.Next(count) returns a value from 0 to count - 1, so any entry of the
                    // taunt list can be picked.
                    hudManager.AddTextPopup(pixelBlockedMSGS[GameScreen.ScreenManager.Random.Next(pixelBlockedMSGS.Count())], .5f);

                    hudManager.AddPixelBlockedPopup();

                    GameScreen.ScreenManager.SaveLoadManager.SaveGameData.PixelBlocked++;

                    if ((int.MaxValue == GameScreen.ScreenManager.SaveLoadManager.SaveGameData.PixelBlocked))
                    {
                        //Prevent from overdoing things
                        GameScreen.ScreenManager.SaveLoadManager.SaveGameData.PixelBlocked = int.MaxValue;
                    }

                    // The achievement is granted and announced only the first time the player is
                    // pixel blocked.
                    if (!GameScreen.ScreenManager.SaveLoadManager.SaveGameData.Awardments[(int)Awardment.PixelBlocked])
                    {
                        GameScreen.ScreenManager.SaveLoadManager.SaveGameData.Awardments[(int)Awardment.PixelBlocked] = true;

                        hudManager.AddAwardmentPopup(GameScreen, "Pixel Blocked! 5G", GameScreen.ScreenManager.TextureManager.PlayerTexture);
                    }

                    hudManager.AddTextPopup("Press Back to restart!");

                    //We set the pixel blocked message flag to false to prevent for hudManager to keep adding the messages for the current puzzle
                    isPixelBlockedMsg = false;
                }
            }

            //Vector used to hold the next position of the puzzle
            Vector3 newPStatePos;//save some time for twice used values.


            //For Transitioning puzzles we go through
            if (puzzleManagerState == PuzzleManagerState.TransitionPuzzle)
            {
                //Start off with transition time being increased
                transitionTime += elapsedTime * 0.5f;

                if (transitionTime > 1f) //restrict transition time to 1
                    transitionTime = 1f;

                //Loop through the current viewable puzzles
                for (int i = topPuzzle; i < bottomPuzzle; i++)
                {
                    //Get the puzzle position and make it the right position
                    int puzPos = puzzlePieces[i].puzzlePosition;

                    //Set the position using SmoothStep
                    newPStatePos = Vector3.SmoothStep(positions[puzPos], positions[puzPos + 1], transitionTime);
                    puzzlePieces[i].SetWorldTranslation(newPStatePos);



                    // After TransitionNextPuzzle has advanced activePuzzle, the puzzle just before
                    // it is the one being moved away from the centre, so only that one gets the
                    // spin.
                    if (i == activePuzzle - 1)
                    {
                        //Spin the puzzle that is leaving the view
                        float rotationTo = MathHelper.SmoothStep(0, MathHelper.TwoPi * 4, transitionTime);
                        float rotationFrom = MathHelper.SmoothStep(puzzlePieces[i].currentRotationAngleRadians, 0, transitionTime);

                        puzzlePieces[i].VisualRotationY(rotationFrom, rotationTo);
                    }
                }

                //If we are finished with transitioning
                if (transitionTime >= 1f)
                {
                    //Simply loop through and increment the reference Positions
                    for (int i = topPuzzle; i < bottomPuzzle; i++)
                    {
                        puzzlePieces[i].puzzlePosition += 1;
                    }

                    //Go through and make sure that we finish in an active state
                    puzzleManagerState = PuzzleManagerState.Active;

                    //Go through and if the top puzzle is the third position
                    //remove the out of zone puzzle pieces and readjust the top, bottom, and active puzzle values.
                    if (activePuzzle >= 2)
                    {
                        // The puzzle that has just reached slot 4 is out of view, so it is dropped
                        // from the front of the list. Every later index then shifts down by one,
                        // which is why bottomPuzzle and activePuzzle are reduced while topPuzzle
                        // stays at 0.
                        puzzlePieces.RemoveAt(0);
                        bottomPuzzle--;
                        activePuzzle--;
                    }
                }
            }

            float transitionTo, transitionFrom;

            if (puzzleManagerState == PuzzleManagerState.RestartPuzzle)
            {
                // transitionTime is shared by all the animated states, so every entry point sets
                // it back to 0 before switching state.
                transitionTime += elapsedTime * 1f;
                if (transitionTime > 1f)
                {
                    transitionTime = 1f;
                }

                transitionTo = MathHelper.SmoothStep(0, MathHelper.TwoPi * 2, transitionTime);
                // The puzzle eases back from its current player rotation to 0 while it spins two
                // full turns. When transitionTime reaches 1, transitionFrom is 0 and transitionTo
                // is 4π.
                transitionFrom = MathHelper.SmoothStep(puzzlePieces[activePuzzle].currentRotationAngleRadians, 0, transitionTime);

                puzzlePieces[activePuzzle].VisualRotationY(transitionFrom, transitionTo);
                if (transitionTime >= 1f)
                {
                    puzzleManagerState = PuzzleManagerState.Active;
                    //Reset the rotation of the puzzle
                    puzzlePieces[activePuzzle].currentRotationAngleRadians = 0f;
                    //Actually restart the puzzle
                    puzzlePieces[activePuzzle].RestartPuzzle();
                }
            }

            if (puzzleManagerState == PuzzleManagerState.ZoomPuzzle)
            {
                transitionTime += elapsedTime * 1f;
                if (transitionTime > 1f)
                {
                    transitionTime = 1f;
                }

                transitionTo = MathHelper.SmoothStep(0, MathHelper.TwoPi * 2, transitionTime);
                transitionFrom = MathHelper.SmoothStep(puzzlePieces[activePuzzle].currentRotationAngleRadians, 0, transitionTime);

                puzzlePieces[activePuzzle].VisualRotationY(transitionFrom, transitionTo);
                if (transitionTime >= 1f)
                {
                    // The zoom ends paused rather than active. RestartPuzzle accepts PausePuzzle,
                    // so the player can still restart from here.
                    puzzleManagerState = PuzzleManagerState.PausePuzzle;
                    //Reset the rotation of the puzzle
                    puzzlePieces[activePuzzle].currentRotationAngleRadians = 0f;
                }
            }
        }

        /// <summary>
        /// Goes through and displays the messages to the user if they are just starting to play the game.
        /// </summary>
        private void TutorialMsgs(HudManager hudManager)
        {

            // Each sub-level's hints are queued once, on the first update where that puzzle is
            // active, and are then suppressed by its flag.
            if (puzzlePieces[activePuzzle].SubLevel == 'A' && tutorialLevel1A)//'A' puzzle the loop checks
            {
                hudManager.AddTextPopup("Press Left and Right to move your Avatar.");
                hudManager.AddTextPopup("Press A to shoot a block.");
                hudManager.AddTextPopup("Goal: Fill in the empty blocks.");
                tutorialLevel1A = false;
            }
            else if (puzzlePieces[activePuzzle].SubLevel == 'B' && tutorialLevel1B)//'B' puzzle loop checks
            {
                hudManager.AddTextPopup("Press RT/RB or LT/LB to rotate the puzzle.");
                tutorialLevel1B = false;
            }
            else if (puzzlePieces[activePuzzle].SubLevel == 'C' && tutorialLevel1C)//'C' puzzle loop checks
            {
                hudManager.AddTextPopup("This is a Magnetic Block. It's attractive!");
                hudManager.AddTextPopup("It attracts blocks shot within its radius.");
                tutorialLevel1C = false;
            }
            else if (puzzlePieces[activePuzzle].SubLevel == 'D' && tutorialLevel1D)//'D' puzzle the loop checks
            {
                hudManager.AddTextPopup("Hint: Use the targeting reticule.");
                hudManager.AddTextPopup("It indicates where the block will land.");
                tutorialLevel1D = false;
            }
            else if (puzzlePieces[activePuzzle].SubLevel == 'E' && tutorialLevel1E)//'E' puzzle the loop checks.
            {
                hudManager.AddTextPopup("This is a Crumble Block. It's fragile!");
                hudManager.AddTextPopup("It disintegrates after a collision.");
                tutorialLevel1E = false;
            }
            else if (puzzlePieces[activePuzzle].SubLevel == 'F' && tutorialLevel1F)//'F' puzzle the loop checks.
            {
                hudManager.AddTextPopup("Crumble blocks can be a part of the completed puzzle.");
                hudManager.AddTextPopup("Try leaving 4 crumble blocks intact.");
                tutorialLevel1F = false;
            }
        }


        /// <summary>
        /// Simple Method to draw the individual puzzle pieces
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            //Go through and loop through the the visible puzzles in the viewing area.
            for (int i = topPuzzle; i < bottomPuzzle; i++)
            {
                //Draws the individual puzzle piece
                puzzlePieces[i].Draw(gameTime);
            }
        }

        /// <summary>
        /// Overloaded method for draw that takes into account any custom effects that may need to be used for drawing the puzzle
        /// </summary>
        public virtual void Draw(GameTime gameTime, ref Effect effect)
        {
            //Go through and loop through the the visible puzzles in the viewing area.
            for (int i = topPuzzle; i < bottomPuzzle; i++)
            {
                //Draws the individual puzzle piece.
                puzzlePieces[i].Draw(gameTime, ref effect);
            }
        }

        /// <summary>
        /// Overloaded Method for Drawing the puzzle that takes into account a certain transition offset
        /// </summary>
        public virtual void Draw(GameTime gameTime, float transitionOffset)
        {
            //Go through and loop through all of the view able puzzles in the current screen.
            for (int i = topPuzzle; i < bottomPuzzle; i++)
            {
                //Create a temporary puzzle that gives us information to the specific puzzle as well as it's place.
                Puzzle tempPuzzle = puzzlePieces[i];

                //Create a Vector3 of the current position of the puzzle and add the additional offset
                Vector3 tempPos = positions[tempPuzzle.puzzlePosition];
                // Vector3 is a struct, so tempPos is a copy and the offset does not change the
                // stored slot position.
                tempPos.Y += transitionOffset;

                //Set the new positions of the puzzle and draw the puzzle.
                tempPuzzle.SetWorldTranslation(tempPos);
                tempPuzzle.Draw(gameTime);
            }
        }

        /// <summary>
        /// Overloaded Method for Drawing the puzzle that takes into account a certain transition offset and any custom effects for the puzzle.
        /// </summary>
        public virtual void Draw(GameTime gameTime, ref Effect effect, float transitionOffset)
        {
            //Grab a reference to the Graphics device.
            GraphicsDevice gd = GameScreen.ScreenManager.GraphicsDevice;

            //Go through and loop through all of the view able puzzles in the current screen.
            for (int i = topPuzzle; i < bottomPuzzle; i++)
            {
                //Create a temporary puzzle that gives us information to the specific puzzle as well as it's place.
                Puzzle tempPuzzle = puzzlePieces[i];

                //Create a Vector3 of the current position of the puzzle and add the additional offset
                Vector3 tempPos = positions[tempPuzzle.puzzlePosition];
                // The offset is applied to a copy, so the positions array is left unchanged.
                tempPos.Y += transitionOffset;

                //Set the new positions of the puzzle and draw the puzzle.
                tempPuzzle.SetWorldTranslation(tempPos);
                tempPuzzle.Draw(gameTime, ref effect);
            }
        }

        #endregion

        #region Public Interface

        /// <summary>
        /// Returns Current Puzzle for displaying any hudManager logic or screen logic that is required
        /// We dont want to inadvertedly return the wrong puzzle judging values required
        /// </summary>
        public Puzzle GetActivePuzzle()
        {
            return puzzlePieces[activePuzzle];
        }

        /// <summary>
        /// Returns the current level name of the puzzle initialized for saving and loading.
        /// </summary>
        public string GetLevelName()
        {
            // level and subLevel here are the next puzzle to be loaded, because each load advances
            // them. For example, level 0 with subLevel 'B' gives "Puzzles\Level1\Level1B".
            return "Puzzles\\" + levelName + "\\" + levelName + subLevel;
        }

        /// <summary>
        /// Zooms in on the current puzzle and pauses it.
        /// </summary>
        public void ZoomPuzzle()
        {
            //Set the state to where  we are currently zooming in on the puzzle
            transitionTime = 0f;
            // The camera zoom runs at the same time as the one-second spin handled in Update.
            puzzleManagerState = PuzzleManagerState.ZoomPuzzle;

            //Call the method to zoom the camera in and follow the current puzzles current position
            //Hardcoded a bit, but sufficient for current issue at hand.
            GameScreen.ScreenManager.CameraManager.GetActiveCamera().Zoom(new Vector3(0f, 8f, 18f), 0.5f, 1.5f, 0.5f);
        }

        /// <summary>
        /// Method that goes through and moves to the next puzzle.
        /// if we are at the end of the level we provide some values to make sure that the system knows
        /// that we are at the end of the current level.
        /// </summary>
        public void TransitionNextPuzzle()
        {
            //Initialize our tutorial messages
            InitializeTutorials();

            //Start off by telling the game that we want to move through the next puzzle.
            puzzleManagerState = PuzzleManagerState.TransitionPuzzle;
            transitionTime = 0f;

            //If the game isnt asking us to end load in a new puzzle
            if (!isEnding)
            {
                //Add A new puzzle piece to our list at the right side.
                Puzzle newPuzzle = new Puzzle(GameScreen, level, subLevel);
                // New puzzles enter at slot 0, the far out-of-view position on the left.
                newPuzzle.SetWorldTranslation(positions[0]); //Set default position
                puzzlePieces.Add(newPuzzle);
                subLevel++;
                if (subLevel == 'G')
                {
                    // On the final levels, finishing 'F' does not roll over to the next level; it
                    // only marks the ending, so no further puzzles are loaded.
                    if (level == 9 || level == 19 || level == 29 || level == 30)
                    {
                        isEnding = true;
                    }
                    else
                    {
                        level++;
                        levelName = "Level" + (level + 1);
                        subLevel = 'A';
                    }
                }

            }

            //Increment all our values for where we are in the case of the puzzle viewing area.
            if (bottomPuzzle != puzzlePieces.Count)
                bottomPuzzle++;
            activePuzzle++;

            //if the we are at the end of our puzzle list
            //Give a transitionOff message to our game state to tell the other game classes that we are at the end.
            if (activePuzzle == puzzlePieces.Count)
            {
                activePuzzle--;
                puzzleManagerState = PuzzleManagerState.TransitionOff;
            }
        }

        /// <summary>
        /// Goes through and restarts the puzzle.
        /// </summary>
        public void RestartPuzzle()
        {
            //For checking to make sure that no other transition state was applied to the current Puzzle.
            if (puzzleManagerState == PuzzleManagerState.PausePuzzle || puzzleManagerState == PuzzleManagerState.Active || puzzleManagerState == PuzzleManagerState.ZoomPuzzle)
            {
                //Call to start the restarting the puzzle state
                transitionTime = 0f;
                puzzleManagerState = PuzzleManagerState.RestartPuzzle;

                //Restart the current puzzle level
                GetActivePuzzle().LoadLevel();

                //Initialize the Tutorial Messages again
                InitializeTutorials();
            }
        }

        /// <summary>
        /// Initializes our tutorial messages booleans so the player can view
        /// the correct tutorial messages again.
        /// </summary>
        private void InitializeTutorials()
        {
            tutorialLevel1A = true;
            tutorialLevel1B = true;
            tutorialLevel1C = true;
            tutorialLevel1D = true;
            tutorialLevel1E = true;
            tutorialLevel1F = true;

            isPixelBlockedMsg = true;
        }

        #endregion

    }
}
