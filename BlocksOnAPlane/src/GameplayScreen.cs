/*
 * Runs one play session over a tier's puzzles. LoadContent creates the puzzle, block and HUD
 * managers and the target. HandleInput turns presses into strafes, shots and rotations; each is
 * counted and added to the HUD's moves. Update steps those managers only while the screen is
 * active and unpaused, and it opens the clear screen or the tier statistics screen once each. Draw
 * layers the side backgrounds, the board, the shots, the target, the avatar and the HUD.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Blocks_On_A_Plane
{
    /// <summary>
    /// Plays the puzzles of a tier from the given one on: the avatar below the board moves from
    /// column to column, shoots blocks up into the board and rotates it, while the HUD counts
    /// the moves and the time.
    /// </summary>
    class GameplayScreen : GameScreen
    {
        #region Settings
        /// <summary>
        /// The height the avatar flies at, below every board; the target's line reaches down to it.
        /// </summary>
        const float avatarY = 0;
        /// <summary>
        /// Horizontal distance in world units from the avatar's centre to each wing.
        /// </summary>
        const float wingOffset = 0.75f;
        #endregion

        #region Fields
        private PuzzleManager puzzleManager;
        private BlockManager blockManager;
        private HudManager hudManager;
        private Target target;

        /// <summary>
        /// The sub-level runs 'A' to 'F'; TransitionNextPuzzle turns 'G' into the next level's 'A'.
        /// </summary>
        private int level;
        private char subLevel;

        /// <summary>
        /// The avatar's column, counted from the middle column of the board.
        /// </summary>
        private int column;

        /// <summary>
        /// Counts for the current puzzle only. ResetPuzzle zeroes them, and they are handed to the
        /// clear screen.
        /// </summary>
        private int strafes;
        private int rotates;
        private int shots;

        /// <summary>
        /// These latches make sure the clear screen and the statistics screen are each added once,
        /// because Update sees the same manager state on many frames. isPuzzleCleared is reset for
        /// each puzzle; isTierEnded is never cleared here.
        /// </summary>
        private bool isPuzzleCleared;
        private bool isTierEnded;

        /// <summary>
        /// A unit quad facing +Z, drawn as a strip for the avatar body and both wings.
        /// </summary>
        private static readonly VertexPositionNormalTexture[] quad =
        {
            new VertexPositionNormalTexture(new Vector3(-0.5f, 0.5f, 0), Vector3.Backward, new Vector2(0, 0)),
            new VertexPositionNormalTexture(new Vector3(0.5f, 0.5f, 0), Vector3.Backward, new Vector2(1, 0)),
            new VertexPositionNormalTexture(new Vector3(-0.5f, -0.5f, 0), Vector3.Backward, new Vector2(0, 1)),
            new VertexPositionNormalTexture(new Vector3(0.5f, -0.5f, 0), Vector3.Backward, new Vector2(1, 1)),
        };
        #endregion

        #region Properties
        private Vector3 AvatarPosition
        {
            // Because column counts from the middle, it maps straight to world X.
            get { return new Vector3(column, avatarY, 0); }
        }
        #endregion

        #region Initialization
        public GameplayScreen(int level, char subLevel)
        {
            this.level = level;
            this.subLevel = subLevel;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void LoadContent()
        {
            puzzleManager = new PuzzleManager(this, level, subLevel);
            blockManager = new BlockManager(this);
            hudManager = new HudManager(this);
            target = new Target(this);

            // Update skips play while IsGameplayPaused is set, so the flag starts out cleared.
            ScreenManager.IsGameplayPaused = false;
        }
        #endregion

        #region Public Methods
        public int GetCurrentLevel()
        {
            return level;
        }

        public char GetCurrentSubLevel()
        {
            return subLevel;
        }

        public void RestartPuzzle()
        {
            // The manager restores the board, and ResetPuzzle then zeroes this screen's counters,
            // re-centres the avatar and clears the shots.
            puzzleManager.RestartPuzzle();
            ResetPuzzle();
        }

        /// <summary>
        /// Brings in the next puzzle of the tier; after the tier's last one the puzzle manager
        /// transitions off instead.
        /// </summary>
        public void TransitionNextPuzzle()
        {
            puzzleManager.TransitionNextPuzzle();

            // The sub-level advances only when the manager did not move to TransitionOff, that is,
            // when another puzzle follows.
            if (puzzleManager.puzzleManagerState != PuzzleManagerState.TransitionOff)
            {
                // subLevel is a char, so ++ steps to the next letter; e.g. level 3 'F' becomes 'G'
                // and then level 4 'A'.
                subLevel++;
                if (subLevel == 'G')
                {
                    level++;
                    subLevel = 'A';
                }
            }

            // This runs in both cases, so the counters and the HUD reset even when the tier ends.
            ResetPuzzle();
        }
        #endregion

        #region Handle Input
        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            // Pause and the two popups come first and return, so no move is also taken on that
            // frame.
            if (input.IsPauseGame(ControllingPlayer))
            {
                ScreenManager.AddScreen(new PauseMenuScreen(level, subLevel), ControllingPlayer);
                return;
            }

            if (IsPressed(input, new[] { Keys.Tab }, Buttons.Y))
            {
                ScreenManager.AddScreen(new PuzzleInfoPopupScreen(level, subLevel), ControllingPlayer);
                return;
            }

            if (IsPressed(input, new[] { Keys.F1 }, Buttons.X))
            {
                ScreenManager.AddScreen(new ControllerScreenPopup(), ControllingPlayer);
                return;
            }

            // Back restarts the puzzle, pixel blocked or not.
            if (input.IsNewKeyPress(Keys.Back, ControllingPlayer, out playerIndex) ||
                input.IsNewButtonPress(Buttons.Back, ControllingPlayer, out playerIndex))
            {
                RestartPuzzle();
                return;
            }

            // Moves are ignored in every puzzle manager state except Active.
            if (puzzleManager.puzzleManagerState != PuzzleManagerState.Active)
                return;

            Puzzle puzzle = puzzleManager.GetActivePuzzle();
            bool typeA = ScreenManager.SaveLoadManager.SaveGameData.ControllerType == ControllerType.TypeA;
            // The avatar is held to plus or minus (TotalColumns - 1) / 2: 7 columns give -3 to 3,
            // and 6 columns give -2 to 2 because integer division rounds down.
            int halfWidth = (puzzle.TotalColumns - 1) / 2;

            // These are else-if branches, so only one strafe happens per frame and left wins when
            // both are pressed.
            if (input.IsMenuLeft(ControllingPlayer) && column > -halfWidth)
            {
                column--;
                strafes++;
                hudManager.IncrementMovesCounter();
            }
            else if (input.IsMenuRight(ControllingPlayer) && column < halfWidth)
            {
                column++;
                strafes++;
                hudManager.IncrementMovesCounter();
            }

            // Type A shoots with A and rotates with the triggers and bumpers; Type B shoots with
            // the right trigger and rotates with the bumpers.
            if (IsPressed(input, new[] { Keys.Space }, typeA ? Buttons.A : Buttons.RightTrigger))
            {
                // The shot starts from the avatar's column. Under Type A the right trigger also
                // rotates right below.
                blockManager.AddShot(AvatarPosition, ShotState.Create);
                ScreenManager.SoundManager.PlayShot();
                shots++;
                hudManager.IncrementMovesCounter();
            }

            // A press made while the puzzle is rotating is dropped, not delayed, because only new
            // presses are checked.
            if (!puzzle.IsRotating)
            {
                // Left rotation is checked first, so it wins when both directions are pressed on
                // the same frame.
                if (IsPressed(input, new[] { Keys.PageDown, Keys.Z }, Buttons.LeftShoulder) ||
                    (typeA && IsPressed(input, new Keys[0], Buttons.LeftTrigger)))
                {
                    puzzle.RotateLeft();
                    rotates++;
                    hudManager.IncrementMovesCounter();
                }
                else if (IsPressed(input, new[] { Keys.PageUp, Keys.X }, Buttons.RightShoulder) ||
                         (typeA && IsPressed(input, new Keys[0], Buttons.RightTrigger)))
                {
                    puzzle.RotateRight();
                    rotates++;
                    hudManager.IncrementMovesCounter();
                }
            }
        }

        /// <summary>
        /// True on a new press of any listed key or of the button. An empty key array, as in new
        /// Keys[0], checks only the button.
        /// </summary>
        private bool IsPressed(InputState input, Keys[] keys, Buttons button)
        {
            PlayerIndex playerIndex;

            foreach (Keys key in keys)
            {
                if (input.IsNewKeyPress(key, ControllingPlayer, out playerIndex))
                    return true;
            }

            return input.IsNewButtonPress(button, ControllingPlayer, out playerIndex);
        }
        #endregion

        #region Update and Draw
        /// <summary>
        /// Play runs only while the screen has the focus and the game is not paused. Passing false
        /// for coveredByOtherScreen keeps play drawn under the full screens laid over it, such as
        /// the pause options and the tier statistics.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, false);

            if (!IsActive || ScreenManager.IsGameplayPaused)
                return;

            // The puzzle manager updates before the block manager; each receives the other
            // managers it works with.
            puzzleManager.Update(gameTime, blockManager, hudManager);
            blockManager.Update(gameTime, puzzleManager, hudManager);

            // The clock runs only while the puzzle is being played.
            if (puzzleManager.puzzleManagerState == PuzzleManagerState.Active)
                hudManager.Update(gameTime);

            // The target follows the avatar's position and the active puzzle on every active
            // frame.
            target.Update(gameTime, AvatarPosition, puzzleManager.GetActivePuzzle());

            if (puzzleManager.puzzleManagerState == PuzzleManagerState.PausePuzzle && !isPuzzleCleared)
            {
                isPuzzleCleared = true;
                ScreenManager.AddScreen(new LevelClearScreen(level, subLevel, hudManager.GetTotalTime(),
                    strafes, rotates, shots, hudManager.GetMovesCount()), ControllingPlayer);
            }
            else if (puzzleManager.puzzleManagerState == PuzzleManagerState.TransitionOff && !isTierEnded)
            {
                isTierEnded = true;
                // The tier is level / 10, capped at Bonus; e.g. level 23 gives (Difficulty)2
                // unless Bonus is lower.
                Difficulty tier = (Difficulty)Math.Min(level / 10, (int)Difficulty.Bonus);
                ScreenManager.AddScreen(new InGameStatisticsInfoScreen(tier, level, subLevel), ControllingPlayer);
            }
        }

        public override void Draw(GameTime gameTime, ref Effect effect)
        {
            GraphicsDevice device = ScreenManager.GraphicsDevice;
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = device.Viewport;
            // Each side background takes a quarter of the viewport width, e.g. 320 pixels on a
            // 1280-wide screen.
            int sideWidth = viewport.Width / 4;
            Color color = Color.White * TransitionAlpha;

            // The level's backgrounds beside the board.
            spriteBatch.Begin();
            // The backgrounds are indexed by level, so both arrays need an entry for every
            // playable level.
            spriteBatch.Draw(ScreenManager.TextureManager.LevelBackgroundsLeft[level],
                new Rectangle(0, 0, sideWidth, viewport.Height), color);
            spriteBatch.Draw(ScreenManager.TextureManager.LevelBackgroundsRight[level],
                new Rectangle(viewport.Width - sideWidth, 0, sideWidth, viewport.Height), color);
            spriteBatch.End();

            device.DepthStencilState = DepthStencilState.Default;

            // The board drops in from above as the screen comes on.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2) * 20;

            // The offset grows with the square of TransitionPosition: 0.5 gives 0.25 × 20 = 5, and
            // a fully active screen gives 0.
            puzzleManager.Draw(gameTime, ref effect, transitionOffset);
            blockManager.Draw(gameTime, ref effect);

            // While the screen transitions, the target comes and goes with the avatar.
            if (puzzleManager.puzzleManagerState == PuzzleManagerState.Active)
            {
                // Once the screen is fully active the target is drawn in place; otherwise it is
                // drawn shifted by the same offset as the avatar.
                if (ScreenState == ScreenState.Active)
                    target.Draw(gameTime, ref effect);
                else
                    target.Draw(gameTime, ref effect, transitionOffset);
            }

            DrawAvatar(ref effect, transitionOffset);

            hudManager.Draw(gameTime);
        }

        /// <summary>
        /// The avatar with a wing on each side, sinking away as the screen transitions.
        /// </summary>
        private void DrawAvatar(ref Effect effect, float transitionOffset)
        {
            TextureManager textures = ScreenManager.TextureManager;
            // The avatar sinks by the same offset that lifts the board.
            Vector3 position = AvatarPosition - new Vector3(0, transitionOffset, 0);

            // The right wing reuses the wing texture mirrored by a -0.6 X scale, which flips its
            // winding; DrawQuad turns culling off so that the mirrored wing still shows.
            DrawQuad(ref effect, textures.PlayerWingTexture, Matrix.CreateScale(0.6f) * Matrix.CreateTranslation(position - new Vector3(wingOffset, 0, 0)));
            DrawQuad(ref effect, textures.PlayerWingTexture, Matrix.CreateScale(-0.6f, 0.6f, 1) * Matrix.CreateTranslation(position + new Vector3(wingOffset, 0, 0)));
            // The body is drawn after the wings at full size, so it overlaps them.
            DrawQuad(ref effect, textures.PlayerTexture, Matrix.CreateTranslation(position));
        }

        private void DrawQuad(ref Effect effect, Texture2D texture, Matrix world)
        {
            GraphicsDevice device = ScreenManager.GraphicsDevice;
            zalveVo.Camera camera = ScreenManager.CameraManager.GetActiveCamera();

            device.BlendState = BlendState.AlphaBlend;
            device.RasterizerState = RasterizerState.CullNone;

            // Parameters are looked up by name, so the effect passed in must expose World, View,
            // Projection, TextureEnabled and Texture.
            effect.Parameters["World"].SetValue(world);
            effect.Parameters["View"].SetValue(camera.view);
            effect.Parameters["Projection"].SetValue(camera.projection);
            effect.Parameters["TextureEnabled"].SetValue(true);
            effect.Parameters["Texture"].SetValue(texture);

            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                device.DrawUserPrimitives(PrimitiveType.TriangleStrip, quad, 0, 2);
            }

            // Only the rasterizer state is restored; the alpha blend state stays set for whatever
            // draws next.
            device.RasterizerState = RasterizerState.CullCounterClockwise;
        }
        #endregion

        /// <summary>
        /// Returns the avatar to the middle column and zeroes the per-puzzle counters and the clear
        /// latch. isTierEnded is left as it is.
        /// </summary>
        private void ResetPuzzle()
        {
            strafes = 0;
            rotates = 0;
            shots = 0;
            column = 0;
            isPuzzleCleared = false;

            blockManager.ClearShots();
            hudManager.RestartHudManager();
        }
    }
}
