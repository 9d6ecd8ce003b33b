/*
 * Holds one puzzle level as a grid of PuzzleBlock cells plus a PuzzleBoundary. The grid is built
 * either from a supplied block array or from a level texture whose pixel colours pick each cell's
 * state. RotateRight and RotateLeft reorder the grid at once, then animate a quarter turn about
 * the fixed pivot (0, 8, 0) over later Update calls, pushing each new world matrix to the boundary
 * and to every block. IsPuzzleCompleted walks the grid each call, marking Line blocks judged
 * blocked by directional scans that use per-block IsTravelled and IsCrumbleTravelled marks as
 * visited flags, and reports emptiness and error state to the boundary. ParticleCollidesWith
 * measures the solid run around one cell to report which edge a bounding box crosses.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

#region Change Log
// 18/01/13
// - Added visual rotation left and right methods
// - Added clock wise and counter clock wise data rotation

#endregion

namespace Blocks_On_A_Plane
{
    /// <summary>
    /// Grid convention used throughout: row 0 is the top row, and a higher row index is lower on
    /// screen (y = -row), so "north" means row - 1 and "west" means column - 1.
    /// </summary>
    public class Puzzle : GameScreenComponent
    {
        #region Fields and Properties
        /// <summary>
        /// Indexed [row, column]. The data rotation methods replace this array with one of swapped
        /// dimensions, so code that keeps a reference or cached sizes across a rotation sees the
        /// old layout.
        /// </summary>
        public PuzzleBlock[,] puzzleBlocks;
        /// <summary>
        /// Centre of cell [0, 0]. With 5 columns and 3 rows it is (0, 8, 0) + (-2, 1, 0) = (-2, 9,
        /// 0), which centres the grid on centrePosition.
        /// </summary>
        private Vector3 topLeftPosition;
        private Vector3 centrePosition;
        /// <summary>
        /// This matrix and the next form a pair: moving the pivot to the origin, rotating, then
        /// moving back makes every rotation turn about centrePosition rather than the world origin.
        /// </summary>
        private Matrix puzzleTranslation;
        private Matrix puzzleOriginalTranslation;
        /// <summary>
        /// Replaced, not accumulated, by SetWorldTranslation; starts as identity.
        /// </summary>
        protected Matrix worldTranslation;
        /// <summary>
        /// Rebuilt from scratch by VisualRotation and VisualRotationY, each time from the full
        /// angle, so no rounding builds up across frames.
        /// </summary>
        protected Matrix worldRotation;

        /// <summary>
        /// Progress of the quarter turn now animating: 0 when idle, falling towards -Pi/2 for a
        /// right turn and rising towards Pi/2 for a left turn.
        /// </summary>
        private float rotationAngleRadians;
        /// <summary>
        /// Multiplied by Pi per second in Update, so a turn runs at 4Pi rad/s and a quarter turn
        /// takes 1/8 second.
        /// </summary>
        private float rotationSpeed = 4;
        /// <summary>
        /// Committed angle, moved by exactly Pi/2 when an animation finishes and reset to 0 once it
        /// reaches plus or minus 2Pi; the first constructor takes such an angle and applies it at
        /// once.
        /// </summary>
        public float currentRotationAngleRadians;
        private bool isRotatingRight;
        private bool isRotatingLeft;

        public PuzzleBoundary puzzleBoundary;

        public int puzzlePosition;

        private int totalRows;
        private int totalColumns;

        /// <summary>
        /// Zero-based: the texture path and the boundary label both use level + 1.
        /// </summary>
        private int level;
        private char subLevel;

        /// <summary>
        /// Set by IsPuzzleCompleted whenever any cell is judged blocked and never cleared there;
        /// only RestartPuzzle or the setter turns it off.
        /// </summary>
        private bool pixelBlocked;

        public int TotalRows { get { return totalRows; } }
        public int TotalColumns { get { return totalColumns; } }
        /// <summary>
        /// True for the whole animation; the block array has already been rotated by then, so grid
        /// data and picture differ until this turns false.
        /// </summary>
        public bool IsRotating { get { return isRotatingRight || isRotatingLeft; } }
        public int Level { get { return level; } }
        public char SubLevel { get { return subLevel; } }

        public bool PixelBlocked { get { return pixelBlocked; } set { pixelBlocked = value; } }

        #endregion

        #region Constructors

        /// <summary>
        /// Builds a puzzle from an existing block grid and restores its rotation. No texture is
        /// loaded and the blocks are used as given.
        /// </summary>
        public Puzzle(GameScreen gameScreen, int level,
                      char subLevel, PuzzleBlock[,] puzzleBlocks, float rotationAngleRadians)
            : base(gameScreen)
        {
            this.level = level;
            this.subLevel = subLevel;

            this.puzzleBlocks = puzzleBlocks;
            this.currentRotationAngleRadians = rotationAngleRadians;

            // Dimensions come from the array itself: GetLength(0) is rows, GetLength(1) is
            // columns.
            this.totalRows = puzzleBlocks.GetLength(0);
            this.totalColumns = puzzleBlocks.GetLength(1);

            centrePosition = new Vector3(0, 8, 0);

            puzzleTranslation = Matrix.CreateTranslation(-centrePosition);
            puzzleOriginalTranslation = Matrix.CreateTranslation(centrePosition);

            topLeftPosition = centrePosition + new Vector3(-((totalColumns - 1) / 2.0f), (totalRows - 1) / 2.0f, 0);

            // The empty string forces string concatenation: level 0 with sub-level 'a' gives "1a",
            // while int + char alone would add the character's code to the number.
            this.puzzleBoundary = new PuzzleBoundary(GameScreen, topLeftPosition,
                                                 (level + 1) + "" + subLevel, totalRows, totalColumns);

            this.worldTranslation = Matrix.Identity;
            this.worldRotation = Matrix.Identity;

            // Must come after the boundary and grid are assigned, because VisualRotation pushes
            // the matrix into both; it gives a restored puzzle its saved angle before the first
            // frame.
            VisualRotation(currentRotationAngleRadians);
        }

        /// <summary>
        /// Builds a puzzle by reading the level texture in LoadLevel; the rotation angle stays at
        /// its default 0 and no visual rotation is applied.
        /// </summary>
        public Puzzle(GameScreen gameScreen, int level, char subLevel)
            : base(gameScreen)
        {
            this.level = level;
            this.subLevel = subLevel;
            LoadLevel();
        }

        #endregion

        #region Updating, Drawing and Loading
        /// <summary>
        /// Update: Exposed to the Component Iterator (CI)
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="blockManager"></param>
        public virtual void Update(GameTime gameTime, BlockManager blockManager)
        {
            // Null cells are skipped here; cells built by LoadLevel are never null, since
            // unmatched colours still get an Empty block.
            for (int r = 0; r < totalRows; r++)
            {
                for (int c = 0; c < totalColumns; c++)
                {
                    if (puzzleBlocks[r, c] != null)
                    {
                        puzzleBlocks[r, c].Update(gameTime, blockManager);
                    }
                }
            }

            if (isRotatingRight)
            {
                // Called on every frame of the animation, before the angle step.
                puzzleBoundary.SpreadWings();

                // A right turn moves the angle negative. At 60 frames per second the step is Pi *
                // 0.0167 * 4, about 0.21 rad, so the clamp below is reached after about 8 frames.
                this.rotationAngleRadians -= MathHelper.Pi * (float)gameTime.ElapsedGameTime.TotalSeconds * rotationSpeed;
                // Clamping to exactly -Pi/2 keeps the committed angle on whole quarter turns
                // however long the last frame was.
                if (this.rotationAngleRadians <= -MathHelper.Pi / 2)
                {
                    this.rotationAngleRadians = -MathHelper.Pi / 2;
                    this.currentRotationAngleRadians += this.rotationAngleRadians;

                    // Four right turns take the committed angle 0, -Pi/2, -Pi, -3Pi/2, then to
                    // -2Pi, which resets to 0 so the value stays within one revolution.
                    if (this.currentRotationAngleRadians <= -MathHelper.TwoPi)
                    {
                        this.currentRotationAngleRadians = 0;
                    }
                    this.rotationAngleRadians = 0;
                    this.isRotatingRight = false;
                    // Ends the window opened by RotateRight, so the boundary's rotation collision
                    // runs only while the turn animates.
                    puzzleBoundary.performRotationColision = false; // Sets to true in method: RotateRight().
                }

                // Applies committed plus partial angle; on the finishing frame the partial part is
                // already 0, so the puzzle lands exactly on the committed angle.
                VisualRotation(currentRotationAngleRadians + rotationAngleRadians);
            }
            if (isRotatingLeft)
            {
                puzzleBoundary.SpreadWings();

                // Mirror of the right-turn branch: the angle grows positive, is clamped at Pi/2,
                // and the committed angle resets to 0 at 2Pi.
                this.rotationAngleRadians += MathHelper.Pi * (float)gameTime.ElapsedGameTime.TotalSeconds * rotationSpeed;
                if (this.rotationAngleRadians >= MathHelper.Pi / 2)
                {
                    this.rotationAngleRadians = MathHelper.Pi / 2;
                    this.currentRotationAngleRadians += this.rotationAngleRadians;

                    if (this.currentRotationAngleRadians >= MathHelper.TwoPi)
                    {
                        this.currentRotationAngleRadians = 0;
                    }
                    this.rotationAngleRadians = 0;
                    this.isRotatingLeft = false;
                    puzzleBoundary.performRotationColision = false; // Sets to true in method: RotateLeft().
                }

                VisualRotation(currentRotationAngleRadians + rotationAngleRadians);
            }
            // Runs every frame whether or not a rotation is under way.
            puzzleBoundary.Update(gameTime);
        }

        /// <summary>
        /// Draws all blocks first and the boundary last; each cell must hold a block here, as this
        /// loop has no null check.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            for (int r = 0; r < totalRows; r++)
            {
                for (int c = 0; c < totalColumns; c++)
                {
                    puzzleBlocks[r, c].Draw(gameTime);
                }
            }
            puzzleBoundary.Draw(gameTime);
        }

        /// <summary>
        /// Draw: Exposed to the Component Iterator (CI)
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="effect"></param>
        public virtual void Draw(GameTime gameTime, ref Effect effect)
        {
            // Same order as the parameterless Draw, but passes the shared effect by reference to
            // every block and then to the boundary.
            for (int r = 0; r < totalRows; r++)
            {
                for (int c = 0; c < totalColumns; c++)
                {
                     puzzleBlocks[r, c].Draw(gameTime, ref effect);                   
                }
            }
            puzzleBoundary.Draw(gameTime, ref effect);
        }
        #endregion

        /// <summary>
        /// LoadLevel: Exposed to the Component Iterator (CI)
        /// </summary>
        public virtual void LoadLevel()
        {
            // For level 0 and sub-level 'b' this loads "Puzzles\Level1\Level1b" through the game's
            // content manager; each pixel of the texture stands for one cell.
            Texture2D puzzleMap = GameScreen.ScreenManager.Game.Content.Load<Texture2D>("Puzzles\\Level"+ (level+1)+"\\Level" + (level+1) + subLevel);

            // Height gives rows and width gives columns, so a 6x4 pixel map becomes 4 rows of 6
            // columns.
            this.totalRows = puzzleMap.Height;
            this.totalColumns = puzzleMap.Width;

            centrePosition = new Vector3(0, 8, 0);

            puzzleTranslation = Matrix.CreateTranslation(-centrePosition);
            puzzleOriginalTranslation = Matrix.CreateTranslation(centrePosition);

            // Same layout rule as the first constructor; the block positions below are offsets
            // from this cell centre.
            topLeftPosition = centrePosition + new Vector3(-((totalColumns - 1) / 2.0f), (totalRows - 1) / 2.0f, 0);

            // GetData fills the buffer in row-major order, top row first, which matches the r *
            // totalColumns + c lookup below.
            Color[] puzzleMapColors = new Color[totalRows * totalColumns];
            puzzleMap.GetData(puzzleMapColors);

            // Blocks go into a local array and are assigned to the field only after every cell is
            // made.
            PuzzleBlock[,] localPuzzleBlocks = new PuzzleBlock[totalRows, totalColumns];

            puzzleBoundary = new PuzzleBoundary(GameScreen, topLeftPosition,
                                                (level + 1) + "" + subLevel, totalRows, totalColumns);

            worldTranslation = Matrix.Identity;
            worldRotation = Matrix.Identity;

            for (int r = 0; r < totalRows; r++)
            {
                for (int c = 0; c < totalColumns; c++)
                {
                    // With 6 columns, row 1 column 2 reads buffer index 1 * 6 + 2 = 8.
                    Color color = puzzleMapColors[r * totalColumns + c];

                    // Colours must match exactly: a pixel one step off pure black falls through to
                    // Empty.
                    if (color == Color.Black)
                    {
                        // Column adds to x and row subtracts from y, so cell [2, 3] sits at
                        // topLeftPosition + (3, -2, 0), one unit per cell.
                        localPuzzleBlocks[r, c] = new PuzzleBlock(topLeftPosition + new Vector3(c, -r, 0), BlockState.Perma, GameScreen);
                    }
                    else if (color == Color.Red)
                    {
                        localPuzzleBlocks[r, c] = new PuzzleBlock(topLeftPosition + new Vector3(c, -r, 0), BlockState.Line, GameScreen);
                    }
                    else if (color == Color.Green)
                    {
                        localPuzzleBlocks[r, c] = new PuzzleBlock(topLeftPosition + new Vector3(c, -r, 0), BlockState.Crumble, GameScreen);
                    }
                    else if (color == Color.Blue)
                    {
                        localPuzzleBlocks[r, c] = new PuzzleBlock(topLeftPosition + new Vector3(c, -r, 0), BlockState.Magnet, GameScreen);
                    }
                    else
                    {
                        // Every other colour, white included, still gets an Empty block, so no
                        // cell is null.
                        localPuzzleBlocks[r, c] = new PuzzleBlock(topLeftPosition + new Vector3(c, -r, 0), BlockState.Empty, GameScreen);
                    }
                }
            }
            this.puzzleBlocks = localPuzzleBlocks;
        }

        /// <summary>
        /// Rotated visually left or right
        /// </summary>
        /// <param name="rotation"></param>
        private void VisualRotation(float rotation)
        {
            // In XNA's row-vector order the left matrix applies first: shift the pivot to the
            // origin, turn about Z, shift back.
            Matrix matRotation = Matrix.CreateRotationZ(rotation);
            worldRotation = puzzleTranslation * matRotation * puzzleOriginalTranslation;

            // The boundary and every block get the same matrix, so they turn as one rigid piece.
            puzzleBoundary.SetWorldRotation(worldRotation);

            for (int r = 0; r < totalRows; r++)
            {
                for (int c = 0; c < totalColumns; c++)
                {
                    puzzleBlocks[r, c].SetPuzzleRotation(worldRotation);
                }
            }
        }

        /// <summary>
        /// Public variant combining a Z angle with a Y angle about the same pivot; it bypasses the
        /// animation state and does not touch currentRotationAngleRadians.
        /// </summary>
        public void VisualRotationY(float rotationZ, float rotationY)
        {
            Matrix matRotationZ = Matrix.CreateRotationZ(rotationZ);
            Matrix matRotationY = Matrix.CreateRotationY(rotationY);

            // Z rotation is applied before Y rotation, both between the pivot shifts.
            worldRotation = puzzleTranslation * matRotationZ*matRotationY * puzzleOriginalTranslation;

            puzzleBoundary.SetWorldRotation(worldRotation);

            for (int r = 0; r < totalRows; r++)
            {
                for (int c = 0; c < totalColumns; c++)
                {
                    puzzleBlocks[r, c].SetPuzzleRotation(worldRotation);
                }
            }
        }

        /// <summary>
        /// Turns the grid data a quarter turn clockwise by moving references only; block objects
        /// and their stored positions are unchanged, and VisualRotation supplies the on-screen
        /// turn.
        /// </summary>
        public void ClockwiseDataRotation()
        {
            // The new array has swapped dimensions: a 2-row by 3-column grid becomes 3 rows by 2
            // columns.
            PuzzleBlock[,] newPuzzleBlocks = new PuzzleBlock[totalColumns, totalRows];

            for (int row = totalRows - 1; row >= 0; row--)
            {
                for (int col = 0; col < totalColumns; col++)
                {
                    // Old [row, col] goes to new [col, rows - 1 - row]. With 2 rows and 3 columns,
                    // top-right [0, 2] moves to [2, 1] and bottom-left [1, 0] moves to [0, 0], a
                    // clockwise turn.
                    newPuzzleBlocks[col, (totalRows - 1) - row] = puzzleBlocks[row, col];
                }
            }
            // The counts are swapped only after the copy, because the loop bounds above still need
            // the old sizes.
            int temp = totalRows;
            totalRows = totalColumns;
            totalColumns = temp;

            this.puzzleBlocks = newPuzzleBlocks;
        }

        /// <summary>
        /// Counter-clockwise counterpart of ClockwiseDataRotation, also moving references only.
        /// </summary>
        public void CounterClockwiseDataRotation()
        {
            PuzzleBlock[,] newPuzzleBlocks = new PuzzleBlock[totalColumns, totalRows];

            for (int row = totalRows - 1; row >= 0; row--)
            {
                for (int col = 0; col < totalColumns; col++)
                {
                    // With i = rows - 1 - row this reads new [col, i] = old [i, cols - 1 - col].
                    // With 2 rows and 3 columns, top-right [0, 2] moves to [0, 0] and bottom-right
                    // [1, 2] moves to [0, 1], a counter-clockwise turn.
                    newPuzzleBlocks[col, (totalRows - 1) - row] = puzzleBlocks[totalRows - 1 - row, totalColumns - 1 - col];
                }
            }
            int temp = totalRows;
            totalRows = totalColumns;
            totalColumns = temp;

            this.puzzleBlocks = newPuzzleBlocks;
        }

        /// <summary>
        /// Returns the centre of cell [0, 0] as set at build time, not the pivot, and it is not
        /// updated by rotation or translation.
        /// </summary>
        public Vector3 GetPosition()
        {
            return topLeftPosition;
        }

        /// <summary>
        /// Single pass over the grid. It also marks blocked Line cells through IsPixelBlocked,
        /// which rewrites every block's IsTravelled marks, and reports IsEmpty and error state to
        /// the boundary.
        /// </summary>
        public bool IsPuzzleCompleted()
        {
            bool CheckForErrorBlock = false;
            bool puzzleCompleted = true;
            bool IsEmpty = true;

            for (int row = 0; row < totalRows; row++)
            {
                for (int col = 0; col < totalColumns; col++)
                {
                    // Level index 30 skips the blocking check, so on that level no cell is marked
                    // blocked.
                    if (level != 30)
                    {
                        // A blocked Line counts as an error and sets both the sticky pixelBlocked
                        // field and the block's IsBlocked; nothing in this method clears either.
                        if (IsPixelBlocked(row, col))
                        {
                            CheckForErrorBlock = true;
                            this.pixelBlocked = true;
                            puzzleBlocks[row, col].IsBlocked = true;
                        }
                    }

                    // IsEmpty stays true only when every cell is Empty or Line.
                    if (puzzleBlocks[row, col].GetCurrentBlockState() != BlockState.Empty &&
                        puzzleBlocks[row, col].GetCurrentBlockState() != BlockState.Line)
                    {
                        IsEmpty = false;
                    }

                    // The puzzle is complete only when no cell is Line, CrumbleExplode, Error or
                    // any state not listed; Error and unknown states also raise the error flag.
                    switch (puzzleBlocks[row, col].GetCurrentBlockState())
                    {
                        case BlockState.Empty:
                            break;
                        case BlockState.Full:
                            break;
                        case BlockState.Perma:
                            break;
                        case BlockState.Crumble:
                            break;
                        case BlockState.Magnet:
                            break;
                        case BlockState.Line:
                        case BlockState.CrumbleExplode:
                            puzzleCompleted = false;
                            break;
                        case BlockState.Error:
                            CheckForErrorBlock = true;
                            puzzleCompleted = false;
                            break;
                        default:
                            CheckForErrorBlock = true;
                            puzzleCompleted = false;
                            break;
                    }
                }
            }

            // Written on every call, so the boundary always shows the result of the latest check.
            puzzleBoundary.isEmpty = IsEmpty;
            puzzleBoundary.containsErrorBlock = CheckForErrorBlock;

            return puzzleCompleted;
        }
    
        /// <summary>
        /// Replaces the world translation rather than adding to it, and passes it to the boundary
        /// and to each block separately from the rotation matrix.
        /// </summary>
        public void SetWorldTranslation(Vector3 translation)
        {
            worldTranslation = Matrix.CreateTranslation(translation);
            puzzleBoundary.SetWorldTranslation(worldTranslation);

            for (int r = 0; r < totalRows; r++)
            {
                for (int c = 0; c < totalColumns; c++)
                {
                    puzzleBlocks[r, c].SetPuzzleTranslation(worldTranslation);
                }
            }
        }

        #region Public Puzzle Rotation Methods

        /// <summary>
        /// The grid data turns at once while the picture catches up over the next frames, so
        /// grid-based checks made during the animation already see the final layout.
        /// </summary>
        public void RotateRight()
        {
            this.isRotatingRight = true;
            // Opens the boundary's rotation collision window for the length of the animation.
            puzzleBoundary.performRotationColision = true; // Resets to false in Update() - if statement: isRotatingRight.
            ClockwiseDataRotation();
        }

        public void RotateLeft()
        {
            // Mirror of RotateRight, using the counter-clockwise data rotation and a positive
            // angle.
            this.isRotatingLeft = true;
            puzzleBoundary.performRotationColision = true; // Resets to false in Update() - if statement: isRotatingLeft.
            CounterClockwiseDataRotation();
        }

        #endregion

        #region Private Pixel Blocking Methods

        /// <summary>
        /// Only Line cells can be blocked; every other state returns false. A Line is blocked only
        /// when all four direction scans fail.
        /// </summary>
        private bool IsPixelBlocked(int row, int col)
        {
            BlockState currentState = puzzleBlocks[row, col].GetCurrentBlockState();

            if (currentState == BlockState.Line)
            {
                // To travel
                InitializePuzzleBlockTravels();
                puzzleBlocks[row, col].IsTravelled = true;

                if (IsSouthToNorthPossible(row, col))
                {
                    return false;
                }
                // To travel
                InitializePuzzleBlockTravels();
                puzzleBlocks[row, col].IsTravelled = true;

                if (IsNorthToSouthPossible(row, col))
                {
                    return false;
                }

                // To travel
                InitializePuzzleBlockTravels();
                puzzleBlocks[row, col].IsTravelled = true;

                if (IsWestToEastPossible(row, col))
                {
                    return false;
                }

                // To travel
                InitializePuzzleBlockTravels();
                puzzleBlocks[row, col].IsTravelled = true;

                if (IsEastToWestPossible(row, col))
                {
                    return false;
                }

                // Reached only after all four scans report no movement.
                return true;
            }

            return false;
        }

        /// <summary>
        /// This checks for all possible blockages due to an overlap relationship with a magnet
        /// - Has prevents infinite recursive behaviour
        /// </summary>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <returns></returns>
        private bool IsNeighbourPixelBlocked(int row, int col)
        {
            // Same four scans as IsPixelBlocked but without clearing marks, so visits recorded
            // earlier in the same scan persist; every Line visited is marked, and callers skip
            // marked cells, which stops endless recursion through chains of Line cells.
            BlockState currentState = puzzleBlocks[row, col].GetCurrentBlockState();

            if (currentState == BlockState.Line)
            {
                puzzleBlocks[row, col].IsTravelled = true;

                if (IsSouthToNorthPossible(row, col))
                {
                    return false;
                }
                if (IsNorthToSouthPossible(row, col))
                {
                    return false;
                }
                if (IsWestToEastPossible(row, col))
                {
                    return false;
                }
                if (IsEastToWestPossible(row, col))
                {
                    return false;
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// This method checks if an exectuted line piece is moveable in the South to North direction.
        /// - In this method I am checking northwards for a magnet piece - if this exists then I need
        ///   to check this against the horizontal plane of movement (I.E. I need to check East and West
        ///   of one or both of the magnets that exists in the the north direction.
        /// </summary>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <returns></returns>
        private bool IsSouthToNorthPossible(int row, int col)
        {
            // This local hides the field of the same name, so the scan never changes the puzzle's
            // pixelBlocked field.
            bool pixelBlocked = false;

            // Runs from the bottom row upward, so every cell south of the line is tested before
            // the line's own row and before the cells to its north.
            for (int r = totalRows - 1; r >= 0; r--)
            {
                BlockState currentState = puzzleBlocks[r, col].GetCurrentBlockState();

                currentState = SimplifyBlockState(currentState);

                // South of the line: any cell with a magnet beside it in its row, any Full cell
                // (Perma and Magnet count as Full), or a Crumble that cannot be cleared makes this
                // direction fail at once.
                if (r > row)
                {
                    // My Notes: Check East and Westas a means of checking the horizontal relationship
                    // between combination blocks in this direction up.
                    if (CheckEastWestMagnets(r, col))
                    {
                        return false;
                    }

                    if (currentState == BlockState.Full)
                    {
                        return false;
                    }
                    else if (currentState == BlockState.Crumble)
                    {
                        if (!IsCrumbleDestroyable(Direction.South, r, col))
                        {
                            return false;
                        }
                    }
                }
                else if (r == row)
                {
                    if (CheckEastWestMagnets(r, col))
                    {
                        return true;
                    }
                }
                else if (r < row)
                {
                    // North of the line the run is followed outward: an Empty cell ends it with
                    // failure, while a Full or Crumble cell, a magnet-flanked Line, or a Line that
                    // is not blocked ends it with success.
                    if (currentState == BlockState.Empty)
                    {
                        break;
                    }
                    else if (currentState == BlockState.Line)
                    {
                        if (CheckEastWestMagnets(r, col))
                        {
                            pixelBlocked = true;
                            break;
                        }
                        else if (puzzleBlocks[r, col].IsTravelled || IsNeighbourPixelBlocked(r, col))
                        {
                            continue;
                        }
                        else
                        {
                            pixelBlocked = true;
                            break;
                        }
                    }
                    else if (currentState == BlockState.Crumble)
                    {
                        pixelBlocked = true;
                        break;
                    }
                    else if (currentState == BlockState.Full)
                    {
                        pixelBlocked = true;
                        break;
                    }
                }
            }

            // False here means the northward run hit an Empty cell or passed the top edge without
            // reaching a stopping cell.
            return pixelBlocked;
        }

        /// <summary>
        /// This method checks if an exectuted line piece is moveable in the North to South direction.
        /// - In this method I am checking southwards for a magnet piece - if this exists then I need
        ///   to check this against the horizontal plane of movement (I.E. I need to check East and West
        ///   of one or both of the magnets that exists in the the south direction.
        /// </summary>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <returns></returns>
        private bool IsNorthToSouthPossible(int row, int col)
        {
            // Mirror of IsSouthToNorthPossible: it scans from the top row down, tests cells north
            // of the line first, then follows the run south of it.
            bool pixelBlocked = false;

            for (int r = 0; r < totalRows; r++)
            {
                BlockState currentState = puzzleBlocks[r, col].GetCurrentBlockState();

                currentState = SimplifyBlockState(currentState);

                if (r < row)
                {
                    // My Notes: Check East and West as a means of checking the horizontal relationship
                    // between combination blocks in this direction down.
                    if (CheckEastWestMagnets(r, col))
                    {
                        return false;
                    }

                    if (currentState == BlockState.Full)
                    {
                        return false;
                    }
                    else if (currentState == BlockState.Crumble)
                    {
                        if (!IsCrumbleDestroyable(Direction.North, r, col))
                        {
                            return false;
                        }
                    }
                }
                else if (r == row)
                {
                    if (CheckEastWestMagnets(r, col))
                    {
                        return true;
                    }
                }
                else if (r > row)
                {
                    if (currentState == BlockState.Empty)
                    {
                        break;
                    }
                    else if (currentState == BlockState.Line)
                    {
                        if (CheckEastWestMagnets(r, col))
                        {
                            pixelBlocked = true;
                            break;
                        }
                        else if (puzzleBlocks[r, col].IsTravelled || IsNeighbourPixelBlocked(r, col))
                        {
                            continue;
                        }
                        else
                        {
                            pixelBlocked = true;
                            break;
                        }
                    }
                    else if (currentState == BlockState.Crumble)
                    {
                        pixelBlocked = true;
                        break;
                    }
                    else if (currentState == BlockState.Full)
                    {
                        pixelBlocked = true;
                        break;
                    }
                }
            }

            return pixelBlocked;
        }

        /// <summary>
        /// This method checks if an exectuted line piece is moveable in the West to East direction.
        /// - In this method I am checking eastwards for a magnet piece - if this exists then I need
        ///   to check this against the vertical plane of movement (I.E. I need to check North and South
        ///   of one or both of the magnets that exists in the the eastern direction.
        /// </summary>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <returns></returns>
        private bool IsWestToEastPossible(int row, int col)
        {
            // Row counterpart of the vertical scans: it runs from column 0 eastward, testing cells
            // west of the line for a magnet above or below, Full cells or Crumbles that cannot be
            // cleared, then follows the run east of the line.
            bool pixelBlocked = false;

            for (int c = 0; c < totalColumns; c++)
            {
                BlockState currentState = puzzleBlocks[row, c].GetCurrentBlockState();

                currentState = SimplifyBlockState(currentState);

                if (c < col)
                {
                    // My Notes: Check North and South as a means of checking the vertical relationship
                    // between combination blocks in this direction across.
                    if (CheckNorthSouthMagnets(row, c))
                    {
                        return false;
                    }

                    if (currentState == BlockState.Full)
                    {
                        return false;
                    }
                    else if (currentState == BlockState.Crumble)
                    {
                        if (!IsCrumbleDestroyable(Direction.West, row, c))
                        {
                            return false;
                        }
                    }
                }
                else if (c == col)
                {
                    if (CheckNorthSouthMagnets(row, c))
                    {
                        return true;
                    }
                }
                else if (c > col)
                {
                    if (currentState == BlockState.Empty)
                    {
                        break;
                    }
                    else if (currentState == BlockState.Line)
                    {
                        // A Line east of the line counts as a stop when a magnet sits beside it in
                        // its row, the same test the vertical scans use.
                        if (CheckEastWestMagnets(row, c))
                        {
                            pixelBlocked = true;
                            break;
                        }
                        else if (puzzleBlocks[row, c].IsTravelled || IsNeighbourPixelBlocked(row, c))
                        {
                            continue;
                        }
                        else
                        {
                            pixelBlocked = true;
                            break;
                        }
                    }
                    else if (currentState == BlockState.Crumble)
                    {
                        pixelBlocked = true;
                        break;
                    }
                    else if (currentState == BlockState.Full)
                    {
                        pixelBlocked = true;
                        break;
                    }
                }
            }

            return pixelBlocked;
        }

        /// <summary>
        /// This method checks if an exectuted line piece is moveable in the East to West direction.
        /// - In this method I am checking westwards for a magnet piece - if this exists then I need
        ///   to check this against the vertical plane of movement (I.E. I need to check North and South
        ///   of one or both of the magnets that exists in the the western direction.
        /// </summary>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <returns></returns>
        private bool IsEastToWestPossible(int row, int col)
        {
            // Mirror of IsWestToEastPossible: it runs from the last column westward, tests cells
            // east of the line first, then follows the run west.
            bool pixelBlocked = false;

            for (int c = totalColumns - 1; c >= 0; c--)
            {
                BlockState currentState = puzzleBlocks[row, c].GetCurrentBlockState();

                currentState = SimplifyBlockState(currentState);

                if (c > col)
                {
                    // My Notes: Check North and South as a means of checking the vertical relationship
                    // between combination blocks in this direction across.
                    if (CheckNorthSouthMagnets(row, c))
                    {
                        return false;
                    }

                    if (currentState == BlockState.Full)
                    {
                        return false;
                    }
                    else if (currentState == BlockState.Crumble)
                    {
                        if (!IsCrumbleDestroyable(Direction.East, row, c))
                        {
                            return false;
                        }
                    }
                }
                else if (c == col)
                {
                    if (CheckNorthSouthMagnets(row, c))
                    {
                        return true;
                    }
                }
                else if (c < col)
                {
                    if (currentState == BlockState.Empty)
                    {
                        break;
                    }
                    else if (currentState == BlockState.Line)
                    {
                        if (CheckEastWestMagnets(row, c))
                        {
                            pixelBlocked = true;
                            break;
                        }
                        else if (puzzleBlocks[row, c].IsTravelled || IsNeighbourPixelBlocked(row, c))
                        {
                            continue;
                        }
                        else
                        {
                            pixelBlocked = true;
                            break;
                        }
                    }
                    else if (currentState == BlockState.Crumble)
                    {
                        pixelBlocked = true;
                        break;
                    }
                    else if (currentState == BlockState.Full)
                    {
                        pixelBlocked = true;
                        break;
                    }
                }
            }

            return pixelBlocked;
        }

        /// <summary>
        /// Passing a clearane direction that does not get checked to save resource
        /// </summary>
        /// <param name="direction"></param>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <returns></returns>
        private bool IsCrumbleDestroyable(Direction direction, int row, int col)
        {
            // Non-Crumble cells count as destroyable. A Crumble is destroyable when at least one
            // of the other three directions from it is clear; the direction passed in is skipped.
            BlockState currentState = puzzleBlocks[row, col].GetCurrentBlockState();

            if (currentState == BlockState.Crumble)
            {
                // Each direction starts from cleared crumble marks with this cell marked, so one
                // direction's search cannot block another's.
                InitializeCrumbleBlockTravels();
                puzzleBlocks[row, col].IsCrumbleTravelled = true;

                if (direction != Direction.North)
                {
                    if (IsNorthClear(row, col))
                    {
                        return true;
                    }
                }

                InitializeCrumbleBlockTravels();
                puzzleBlocks[row, col].IsCrumbleTravelled = true;

                if (direction != Direction.South)
                {
                    if (IsSouthClear(row, col))
                    {
                        return true;
                    }
                }

                InitializeCrumbleBlockTravels();
                puzzleBlocks[row, col].IsCrumbleTravelled = true;

                if (direction != Direction.East)
                {
                    if (IsEastClear(row, col))
                    {
                        return true;
                    }
                }

                InitializeCrumbleBlockTravels();
                puzzleBlocks[row, col].IsCrumbleTravelled = true;

                if (direction != Direction.West)
                {
                    if (IsWestClear(row, col))
                    {
                        return true;
                    }
                }

                return false;
            }

            // Reached only when the cell is not a Crumble.
            return true;
        }

        /// <summary>
        /// Used inside a clearance scan. It skips both the direction being scanned and the
        /// direction it came from, and keeps the crumble marks already set, so a Crumble met twice
        /// in one search ends that branch.
        /// </summary>
        private bool IsNeighbourCrumbleDestroyable(Direction clearance, Direction neighbour, int row, int col)
        {
            BlockState currentState = puzzleBlocks[row, col].GetCurrentBlockState();

            if (currentState == BlockState.Crumble)
            {
                // Marked before searching, so a scan that loops back to this cell sees it as
                // visited and fails.
                puzzleBlocks[row, col].IsCrumbleTravelled = true;

                if (clearance != Direction.North && neighbour != Direction.North)
                {
                    if (IsNorthClear(row, col))
                    {
                        return true;
                    }
                }               

                if (clearance != Direction.South && neighbour != Direction.South)
                {
                    if (IsSouthClear(row, col))
                    {
                        return true;
                    }
                }

                if (clearance != Direction.East && neighbour != Direction.East) 
                {
                    if (IsEastClear(row, col))
                    {
                        return true;
                    }
                }

                if (clearance != Direction.West && neighbour != Direction.West)
                {
                    if (IsWestClear(row, col))
                    {
                        return true;
                    }
                }

                return false;
            }

            // Non-Crumble cells need no clearing and count as destroyable.
            return true;
        }

        /// <summary>
        /// Clears the visited marks the Line scans use; IsPixelBlocked calls it before each of its
        /// four directions.
        /// </summary>
        private void InitializePuzzleBlockTravels()
        {
            for (int row = 0; row < totalRows; row++)
            {
                for (int col = 0; col < totalColumns; col++)
                {
                    puzzleBlocks[row, col].IsTravelled = false;
                }
            }
        }

        /// <summary>
        /// Clears the visited marks the crumble scans use; IsCrumbleDestroyable calls it before
        /// each direction.
        /// </summary>
        private void InitializeCrumbleBlockTravels()
        {
            for (int row = 0; row < totalRows; row++)
            {
                for (int col = 0; col < totalColumns; col++)
                {
                    puzzleBlocks[row, col].IsCrumbleTravelled = false;
                }
            }
        }

        private bool IsNorthClear(int row, int col)
        {
            // A cell on the top row has nothing to its north, so it returns false without
            // scanning.
            int adjacent = (row - 1);

            if (adjacent >= 0)
            {
                for (int r = row - 1; r >= 0; r--)
                {
                    BlockState currentState = puzzleBlocks[r, col].GetCurrentBlockState();

                    currentState = SimplifyBlockState(currentState);

                    // Unvisited cells are tested; the cell directly north must not be Empty, and
                    // each cell further on fails when a magnet sits beside it.
                    if (!puzzleBlocks[r, col].IsCrumbleTravelled)
                    {
                        if (r == adjacent)
                        {
                            if (currentState == BlockState.Empty)
                            {
                                return false;
                            }
                        }
                        else if (CheckEastWestMagnets(r, col))
                        {
                            return false;
                        }

                        // Full cells, including Perma and Magnet after simplifying, stop the way;
                        // a Crumble must itself be clearable in another direction.
                        if (currentState == BlockState.Full)
                        {
                            return false;
                        }
                        else if (currentState == BlockState.Crumble)
                        {
                            if (!IsNeighbourCrumbleDestroyable(Direction.North, Direction.South, r, col))
                            {
                                return false;
                            }
                        }
                    }
                    else
                    {
                        // A Crumble already visited in this search fails it; other visited cells
                        // are passed over.
                        if (currentState == BlockState.Crumble)
                        {
                            return false;
                        }
                    }
                }

                // Reached the top edge with no stop: north counts as clear. For a Crumble at row 2
                // with a Line at row 1 and Empty at row 0, row 1 passes as non-empty and row 0
                // passes as non-adjacent, giving true.
                return true;
            }
            return false;
        }

        private bool IsSouthClear(int row, int col)
        {
            // Mirror of IsNorthClear going south: a cell on the last row returns false, and a
            // Crumble met is checked with South as clearance and North as neighbour.
            int adjacent = (row + 1);

            if (adjacent < totalRows)
            {
                for (int r = row + 1; r < totalRows; r++)
                {
                    BlockState currentState = puzzleBlocks[r, col].GetCurrentBlockState();

                    currentState = SimplifyBlockState(currentState);

                    if (!puzzleBlocks[r, col].IsCrumbleTravelled)
                    {
                        if (r == adjacent)
                        {
                            if (currentState == BlockState.Empty)
                            {
                                return false;
                            }
                        }
                        else if (CheckEastWestMagnets(r, col))
                        {
                            return false;
                        }

                        if (currentState == BlockState.Full)
                        {
                            return false;
                        }
                        else if (currentState == BlockState.Crumble)
                        {
                            if (!IsNeighbourCrumbleDestroyable(Direction.South, Direction.North, r, col))
                            {
                                return false;
                            }
                        }
                    }
                    else
                    {
                        if (currentState == BlockState.Crumble)
                        {
                            return false;
                        }
                    }

                }

                return true;
            }
            return false;
        }

        private bool IsEastClear(int row, int col)
        {
            // Row counterpart going east: magnet checks look above and below each cell, and a cell
            // in the last column returns false.
            int adjacent = (col + 1);

            if (adjacent < totalColumns)
            {
                for (int c = col + 1; c < totalColumns; c++)
                {
                    BlockState currentState = puzzleBlocks[row, c].GetCurrentBlockState();

                    currentState = SimplifyBlockState(currentState);

                    if (!puzzleBlocks[row, c].IsCrumbleTravelled)
                    {
                        if (c == adjacent)
                        {
                            if (currentState == BlockState.Empty)
                            {
                                return false;
                            }
                        }
                        else if (CheckNorthSouthMagnets(row, c))
                        {
                            return false;
                        }

                        if (currentState == BlockState.Full)
                        {
                            return false;
                        }
                        else if (currentState == BlockState.Crumble)
                        {
                            if (!IsNeighbourCrumbleDestroyable(Direction.East, Direction.West, row, c))
                            {
                                return false;
                            }
                        }
                    }
                    else
                    {
                        if (currentState == BlockState.Crumble)
                        {
                            return false;
                        }
                    }

                }

                return true;
            }
            return false;
        }

        private bool IsWestClear(int row, int col)
        {
            // Mirror of IsEastClear going west; a cell in column 0 returns false.
            int adjacent = (col - 1);

            if (adjacent >= 0)
            {
                for (int c = col - 1; c >= 0; c--)
                {
                    BlockState currentState = puzzleBlocks[row, c].GetCurrentBlockState();

                    currentState = SimplifyBlockState(currentState);

                    if (!puzzleBlocks[row, c].IsCrumbleTravelled)
                    {
                        if (c == adjacent)
                        {
                            if (currentState == BlockState.Empty)
                            {
                                return false;
                            }
                        }
                        else if (CheckNorthSouthMagnets(row, c))
                        {
                            return false;
                        }

                        if (currentState == BlockState.Full)
                        {
                            return false;
                        }
                        else if (currentState == BlockState.Crumble)
                        {
                            if (!IsNeighbourCrumbleDestroyable(Direction.West, Direction.East, row, c))
                            {
                                return false;
                            }
                        }
                    }
                    else
                    {
                        if (currentState == BlockState.Crumble)
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Folds states into the four the scans use: Perma and Magnet become Full, CrumbleExplode
        /// becomes Line, and Error, Empty or any unlisted state become Empty.
        /// </summary>
        private BlockState SimplifyBlockState(BlockState blockState)
        {
            switch (blockState)
            {
                case BlockState.Empty:
                    break;
                case BlockState.Full:
                    return BlockState.Full;
                case BlockState.Perma:
                    return BlockState.Full;
                case BlockState.Line:
                    return BlockState.Line;
                case BlockState.Crumble:
                    return BlockState.Crumble;
                case BlockState.CrumbleExplode:
                    return BlockState.Line;
                case BlockState.Magnet:
                    return BlockState.Full;
                case BlockState.Error:
                    return BlockState.Empty;
            }
            return BlockState.Empty;
        }

        /// <summary>
        /// Looks only at the two cells directly left and right in the same row, with bounds checks
        /// at the grid edges, and compares the raw state with Magnet, not the simplified one.
        /// </summary>
        private bool CheckEastWestMagnets(int row, int col)
        {
            if ((col - 1) >= 0 && puzzleBlocks[row, col - 1].GetCurrentBlockState() == BlockState.Magnet)
            {
                return true;
            }
            else if ((col + 1) < totalColumns && puzzleBlocks[row, col + 1].GetCurrentBlockState() == BlockState.Magnet)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Vertical counterpart: looks only at the cells directly above and below.
        /// </summary>
        private bool CheckNorthSouthMagnets(int row, int col)
        {
            if ((row - 1) >= 0 && puzzleBlocks[row - 1, col].GetCurrentBlockState() == BlockState.Magnet)
            {
                return true;
            }
            else if ((row + 1) < totalRows && puzzleBlocks[row + 1, col].GetCurrentBlockState() == BlockState.Magnet)
            {
                return true;
            }
            return false;
        }

        #endregion

        /// <summary>
        /// Finishes any pending turn at once by adding the full quarter turn to the committed angle
        /// and clearing the flags, with the same 2Pi wrap as Update. Because the grid data was
        /// rotated when the turn began, the committed angle then matches the block layout.
        /// </summary>
        public void GetReadyForSerialization()
        {
            if (isRotatingRight)
            {
                this.currentRotationAngleRadians += -(MathHelper.Pi / 2);
                if (this.currentRotationAngleRadians <= -MathHelper.TwoPi)
                {
                    this.currentRotationAngleRadians = 0;
                }

                this.isRotatingRight = false;
                puzzleBoundary.performRotationColision = false;
            }
            if (isRotatingLeft)
            {
                this.currentRotationAngleRadians += (MathHelper.Pi / 2);
                if (this.currentRotationAngleRadians >= MathHelper.TwoPi)
                {
                    this.currentRotationAngleRadians = 0;
                }

                this.isRotatingLeft = false;
                puzzleBoundary.performRotationColision = false;
            }
        }

        /// <summary>
        /// Clears only the sticky pixelBlocked flag; blocks, rotation and translation are left as
        /// they are.
        /// </summary>
        public void RestartPuzzle()
        {
            this.pixelBlocked = false;
        }

        /// <summary>
        /// Finds the four outer edges of the solid run through one cell: each edge starts half a
        /// unit from the cell's position and moves one unit for each solid cell next in that
        /// direction. The cell's own state is not checked.
        /// </summary>
        public CollisionState ParticleCollidesWith(int thisRow, int thisCol, BoundingBox box)
        {
            // Left edge: for a cell at x = 4 with two solid cells west of it and a non-solid
            // third, this goes 3.5 to 2.5 to 1.5.
            float thisX = puzzleBlocks[thisRow, thisCol].GetPosition().X - 0.5f;

            for (int c = thisCol - 1; c >= 0; c--)
            {
                // Solid means Full, Crumble, CrumbleExplode, Perma or Magnet; Empty, Line and
                // Error end the run.
                if (puzzleBlocks[thisRow, c].GetCurrentBlockState() != BlockState.Full &&
                    puzzleBlocks[thisRow, c].GetCurrentBlockState() != BlockState.Crumble &&
                    puzzleBlocks[thisRow, c].GetCurrentBlockState() != BlockState.CrumbleExplode &&
                    puzzleBlocks[thisRow, c].GetCurrentBlockState() != BlockState.Perma &&
                    puzzleBlocks[thisRow, c].GetCurrentBlockState() != BlockState.Magnet)
                {
                    break;
                }
                thisX -= 1;
            }

            float thisX2 = puzzleBlocks[thisRow, thisCol].GetPosition().X + 0.5f;

            for (int c = thisCol + 1; c < totalColumns; c++)
            {
                if (puzzleBlocks[thisRow, c].GetCurrentBlockState() != BlockState.Full &&
                    puzzleBlocks[thisRow, c].GetCurrentBlockState() != BlockState.Crumble &&
                    puzzleBlocks[thisRow, c].GetCurrentBlockState() != BlockState.CrumbleExplode &&
                    puzzleBlocks[thisRow, c].GetCurrentBlockState() != BlockState.Perma &&
                    puzzleBlocks[thisRow, c].GetCurrentBlockState() != BlockState.Magnet)
                {
                    break;
                }
                thisX2 += 1;
            }

            // Top edge: rows with a lower index lie higher (y = -row), so walking to row - 1
            // raises this edge.
            float thisY2 = puzzleBlocks[thisRow, thisCol].GetPosition().Y + 0.5f;

            for (int r = thisRow - 1; r >= 0; r--)
            {
                if (puzzleBlocks[r, thisCol].GetCurrentBlockState() != BlockState.Full &&
                    puzzleBlocks[r, thisCol].GetCurrentBlockState() != BlockState.Crumble &&
                    puzzleBlocks[r, thisCol].GetCurrentBlockState() != BlockState.CrumbleExplode &&
                    puzzleBlocks[r, thisCol].GetCurrentBlockState() != BlockState.Perma &&
                    puzzleBlocks[r, thisCol].GetCurrentBlockState() != BlockState.Magnet)
                {
                    break;
                }
                thisY2 += 1;
            }

            // Bottom edge: walking to row + 1 lowers this edge by one unit per solid cell.
            float thisY = puzzleBlocks[thisRow, thisCol].GetPosition().Y - 0.5f;

            for (int r = thisRow + 1; r < totalRows; r++)
            {
                if (puzzleBlocks[r, thisCol].GetCurrentBlockState() != BlockState.Full &&
                    puzzleBlocks[r, thisCol].GetCurrentBlockState() != BlockState.Crumble &&
                    puzzleBlocks[r, thisCol].GetCurrentBlockState() != BlockState.CrumbleExplode &&
                    puzzleBlocks[r, thisCol].GetCurrentBlockState() != BlockState.Perma &&
                    puzzleBlocks[r, thisCol].GetCurrentBlockState() != BlockState.Magnet)
                {
                    break;
                }
                thisY -= 1;
            }

            // Each edge is tested as an infinite line: a box counts when its span strictly
            // straddles it. Bottom is tested first, then Top, Left and Right, so a box crossing
            // both the bottom and left edges reports Bottom.
            if (box.Min.Y < thisY && box.Max.Y > thisY)
            {
                return CollisionState.Bottom;
            }
            else if (box.Min.Y < thisY2 && box.Max.Y > thisY2)
            {
                return CollisionState.Top;
            }
            else if (box.Min.X < thisX && box.Max.X > thisX)
            {
                return CollisionState.Left;
            }
            else if (box.Min.X < thisX2 && box.Max.X > thisX2)
            {
                return CollisionState.Right;
            }
            else
            {
                // The box straddles none of the four edge lines.
                return CollisionState.None;
            }
        }
    }
}
