/*
 * Owns the shot blocks flying at the active puzzle and the particle explosions they leave, and
 * decides where each shot lands. Each gameplay Update moves the shots, drops any past shotMinY and
 * tests the rest against the puzzle. While the puzzle rotates, a shot only bounces off a bottom
 * face; otherwise it fills the cell one row index past the first block it hits in its column, or
 * the cell beside a neighbouring block it touches from the side. WarpBlocks instead places shots
 * straight into the target's cell. Landings can break a crumble block and raise magnet popups,
 * with camera shake and controller vibration scaled to the event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace Blocks_On_A_Plane
{
    /// <summary>
    /// handles all the block level management, including individual blocks, block collision,
    /// block entry, and block explosions
    /// </summary>
    public class BlockManager : GameScreenComponent
    {
        /// <summary>
        /// Shots in flight; Update and the collision checks remove entries as they land, explode or
        /// leave the play area, so every loop over this list walks it by index rather than with
        /// foreach.
        /// </summary>
        public List<ShotBlock> shots = new List<ShotBlock>(); // Blocks that are shot on to the puzzle

        /// <summary>
        /// A shot whose world Y translation rises above this value is removed with no explosion or
        /// fill.
        /// </summary>
        float shotMinY = 20;  // block dissapears at y coordinate

        /// <summary>
        /// Capped at four by AddExplosion and AddErrorExplosion; UpdateExplosions removes each one
        /// once IsDead reports true.
        /// </summary>
        List<ParticleExplosion> explosions = new List<ParticleExplosion>(); // Keeps track of explosions
        /// <summary>
        /// Supplies the min/max ranges from which each new explosion's life, round time, particles
        /// per round and total particles are drawn at random.
        /// </summary>
        ParticleExplosionSettings particleExplosionSettings = new ParticleExplosionSettings();
        ParticleSettings particleSettings = new ParticleSettings();

        /// <summary>
        /// Cleared after the boundary popup is shown, so that hint appears at most once per
        /// BlockManager instance.
        /// </summary>
        bool boundaryMsg = true;

        public BlockManager(GameScreen gameScreen) : base(gameScreen)
        {
            Initialize();
        }

        /// <summary>
        /// checks if any of the blocks in the shots list have 
        /// collided with the target, if they have then move them to the appropriate location
        /// </summary>
        public void WarpBlocks(PuzzleManager puzzleManager, HudManager hudManager, Target target)
        {
            Puzzle currentPuzzle = puzzleManager.GetActivePuzzle();
            PuzzleBlock[,] puzzleblocks = currentPuzzle.puzzleBlocks;

            Vector3 targetPosition = target.Position;
            int targetColumn = -1;

            // A target outside the puzzle columns leaves all shots in flight, as the column check
            // in CheckPuzzleCollision does.
            if (targetPosition.X >= currentPuzzle.GetPosition().X &&
                targetPosition.X < currentPuzzle.GetPosition().X + currentPuzzle.TotalColumns)
            {
                // Maps X to a column index: with 5 columns and X = -1.3, floor gives -2 and the
                // integer (5 - 1) / 2 adds 2, giving column 0. The integer division gives the same
                // offset of 3 for both 7 and 8 columns.
                targetColumn = (int)Math.Floor(targetPosition.X) + (currentPuzzle.TotalColumns - 1) / 2;
            }
            else
            {
                return;
            }                

            // The column found above is reused for every shot in this loop; only the Y read back
            // from the target changes between passes.
            for (int i = 0; i < shots.Count; i++)
            {
                // Below the lowest row edge (puzzle Y minus TotalRows - 0.5, e.g. 10 - 4.5 = 5.5)
                // the shot explodes at the target and is discarded. Between that edge and puzzle Y
                // + 0.5 the row is -(floor(Y) - 8) + (TotalRows - 1) / 2: for 5 rows and Y = 7.2
                // that is 1 + 2, row 3. A target higher than that leaves the shot in the list.
                if (targetPosition.Y < currentPuzzle.GetPosition().Y - (currentPuzzle.TotalRows - 0.5f))
                {
                    // create block explosion effect
                    AddExplosion(targetPosition);

                    shots.RemoveAt(i);
                    // Stepping i back after RemoveAt keeps the next shot, which slides into index
                    // i, from being skipped.
                    i--;
                }
                else if (targetPosition.Y < currentPuzzle.GetPosition().Y + 0.5f)
                {
                    // determine the target space that the shot block should go
                    int targetRow = -((int)Math.Floor(targetPosition.Y) - 8) + (currentPuzzle.TotalRows - 1) / 2;

                    // fill the block
                    puzzleblocks[targetRow, targetColumn].FillCurrentBlock(this);

                    // check for crumble puzzle
                    if (targetRow - 1 >= 0 && puzzleblocks[targetRow - 1, targetColumn].GetCurrentBlockState() == BlockState.Crumble &&
                        puzzleblocks[targetRow, targetColumn].GetCurrentBlockState() == BlockState.Full)
                    {
                        // The crumble block at the lower row index breaks only when the cell just
                        // filled ended up Full.
                        puzzleblocks[targetRow - 1, targetColumn].DestroyCrumbleBlock();
                    }

                    // CheckMagnets runs its own magnet shake and returns true when any neighbour
                    // is a magnet; the standard shake runs only when it returned false, so a
                    // landing never shakes twice.
                    if (!CheckMagnets(puzzleManager, hudManager, targetRow, targetColumn))                       
                    { 
                        // shake for effect
                        StandardCollisionShake();
                    }

                    shots.RemoveAt(i);  // remove from the shots list
                    i--;
                }      
          
                // The target is re-evaluated after every pass, including passes that left the shot
                // in the list, and its fresh position drives the next shot's checks.
                target.UpdatePosition(currentPuzzle);
                targetPosition = target.Position;
                
            }
        }

        /// <summary>
        /// Update the block and check collision with the current puzzle
        /// </summary>
        public virtual void Update(GameTime gameTime, PuzzleManager puzzleManager, HudManager hudManager)
        {
            // update the current shots
            for (int i = 0; i < shots.Count; i++)
            {
                shots[i].Update(gameTime);

                // Shots past shotMinY are dropped before any collision test; continue skips the
                // checks for the removed index.
                if (shots[i].GetWorld().Translation.Y > shotMinY)
                {
                    shots.RemoveAt(i);
                    i--;
                    continue;
                }
                else if (puzzleManager.GetActivePuzzle().puzzleBoundary.performRotationColision)
                {
                    // While the boundary is rotating, shots only bounce off bottom faces and never
                    // fill cells. Both checks take i by ref so they can remove the shot and step
                    // the index back for this loop.
                    CheckPuzzleRotationCollision(ref i, puzzleManager);
                }
                else
                {
                    CheckPuzzleCollision(ref i, puzzleManager, hudManager);
                }
            }

            // Check if the puzzle has been completed
            if (puzzleManager.puzzleManagerState == PuzzleManagerState.Active && 
                puzzleManager.GetActivePuzzle().IsPuzzleCompleted())
            {
                // Tested only while the puzzle manager is Active and after this frame's shots have
                // landed, so a completing shot triggers the zoom in the same frame.
                hudManager.ClearPopups();
                puzzleManager.ZoomPuzzle();
            }

            // Update any particle explosions
            UpdateExplosions(gameTime, puzzleManager);
        }

        /// <summary>
        /// Update only the shots, for the pause menu
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // update the current shots
            for (int i = 0; i < shots.Count; i++)
            {
                // Moves and culls shots only: no collisions, completion check or explosion updates
                // run, so the puzzle stays unchanged and explosions neither advance nor expire
                // while paused.
                shots[i].Update(gameTime);

                if (shots[i].GetWorld().Translation.Y > shotMinY)
                {
                    shots.RemoveAt(i);
                    i--;
                    continue;
                }
            }
        }

        /// <summary>
        /// draw the block blocks
        /// </summary>
        public virtual void Draw(GameTime gameTime, ref Effect effect)
        {
            // Shots are drawn with the caller's effect, then explosions with the active camera.
            CameraManager cameraManager = GameScreen.ScreenManager.CameraManager;

            for (int i = 0; i < shots.Count; i++)
            {
                shots[i].Draw(gameTime, ref effect);
            }

            foreach (ParticleExplosion explosion in explosions)
            {
                explosion.Draw(cameraManager.GetActiveCamera());
            }
        }

        /// <summary>
        /// Draw only the shots, for the pause screen
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Same order as the gameplay Draw, but shots use their own drawing instead of a passed
            // effect.
            CameraManager cameraManager = GameScreen.ScreenManager.CameraManager;

            for (int i = 0; i < shots.Count; i++)
            {
                shots[i].Draw(gameTime);
            }

            foreach (ParticleExplosion explosion in explosions)
            {
                explosion.Draw(cameraManager.GetActiveCamera());
            }
        }

        /// <summary>
        /// Check if the block has collided with the entire current puzzle
        /// </summary>
        public void CheckPuzzleRotationCollision(ref int i, PuzzleManager puzzleManager)
        {
            Puzzle currentPuzzle = puzzleManager.GetActivePuzzle();

            PuzzleBlock[,] puzzleblocks = currentPuzzle.puzzleBlocks;

            // Scans every cell from the last row back to row 0 and reacts only to a Bottom
            // collision; any other state lets the shot keep flying.
            for (int row = currentPuzzle.TotalRows - 1; row >= 0; row--)
            {
                for (int col = 0; col < currentPuzzle.TotalColumns; col++)
                {
                    CollisionState result = puzzleblocks[row, col].CollidesWith(shots[i].GetBoundingBox());

                    if (result == CollisionState.Bottom)
                    {
                        // create block explosion effect
                        AddExplosion(shots[i].GetPosition());

                        OutsideBoundaryShake();

                        shots.RemoveAt(i);

                        i--;

                        // Returns at once because shots[i] no longer refers to this shot after the
                        // removal.
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Check if the block has collided with the current puzzle
        /// </summary>
        public void CheckPuzzleCollision(ref int i, PuzzleManager puzzleManager, HudManager hudManager)
        {
            Puzzle currentPuzzle = puzzleManager.GetActivePuzzle();

            PuzzleBlock[,] puzzleblocks = currentPuzzle.puzzleBlocks;

            // determine the puzzle column that we are shooting
            int blockColumn = -1;
            if (shots[i].GetPosition().X >= currentPuzzle.GetPosition().X &&
                shots[i].GetPosition().X < currentPuzzle.GetPosition().X + currentPuzzle.TotalColumns)
            {
                // Same column mapping as WarpBlocks; a shot outside the puzzle's X range keeps -1
                // and is never tested, flying on until shotMinY removes it.
                blockColumn = (int)Math.Floor(shots[i].GetPosition().X) + (currentPuzzle.TotalColumns - 1) / 2;
            }
            
            // shooting outside the puzzle
            if (blockColumn == -1)
            {
                return;
            }            
            
            // Rows are scanned from the highest index down, and the first cell reporting any
            // collision decides the outcome.
            for (int row = currentPuzzle.TotalRows - 1; row >= 0; row--)
            {
                CollisionState result = puzzleblocks[row, blockColumn].CollidesWith(shots[i].GetBoundingBox());
                if (result != CollisionState.None)
                {
                    // prevent from landing out of bounds
                    if (puzzleManager.puzzleManagerState != PuzzleManagerState.Active)
                    {
                        // create block explosion effect
                        AddExplosion(shots[i].GetPosition());

                        // shake for effect
                        OutsideBoundaryShake();
                    }
                    else if ((row + 1) >= currentPuzzle.TotalRows)
                    {
                        // create block explosion effect
                        Vector3 offset = new Vector3(0, 1, 0);
                        // The hit block sits in the last row, so row + 1 has no cell to fill; the
                        // burst is placed one unit lower in Y instead.
                        AddExplosion(shots[i].GetPosition() - offset);

                        // special case for the first levels, explain the boundary once
                        if (boundaryMsg && currentPuzzle.Level <= 3)
                        {
                            // Shown only on levels 3 and below, and only once, because boundaryMsg
                            // is cleared right after.
                            hudManager.AddTextPopup("Cannot place blocks outside the yellow puzzle boundary.");
                            boundaryMsg = false;
                        }

                        // shake for effect
                        OutsideBoundaryShake();
                    }
                    else
                    {
                        // Fills the cell one row index past the block hit, e.g. hitting row 2
                        // fills row 3.
                        puzzleblocks[row + 1, blockColumn].FillCurrentBlock(this);

                        // check for crumble puzzle
                        if (puzzleblocks[row, blockColumn].GetCurrentBlockState() == BlockState.Crumble &&
                            puzzleblocks[row + 1, blockColumn].GetCurrentBlockState() != BlockState.Error)
                        {
                            // A hit crumble block breaks unless the fill just made left the filled
                            // cell in the Error state.
                            puzzleblocks[row, blockColumn].DestroyCrumbleBlock();
                        }

                        // The magnet check uses the filled cell, row + 1, not the block that was
                        // hit.
                        if (!CheckMagnets(puzzleManager, hudManager, row + 1, blockColumn))                        
                        {
                            // shake for effect
                            StandardCollisionShake();
                        }
                    }

                    // Every outcome of the column scan, including the non-Active and last-row
                    // cases, consumes the shot.
                    shots.RemoveAt(i);

                    i--;

                    return;
                }
            }

            // check left, right
            int testColumn = blockColumn - 1;
            // With no hit in its own column, a shot still sticks when it touches the Right face of
            // a block in the column to its left; it then fills the same row in its own column.
            if (testColumn >= 0)
            {
                for (int row = currentPuzzle.TotalRows - 1; row >= 0; row--)
                {
                    CollisionState result = puzzleblocks[row, testColumn].CollidesWith(shots[i].GetBoundingBox());

                    if (result == CollisionState.Right)
                    {
                        puzzleblocks[row, blockColumn].FillCurrentBlock(this);

                        // The CheckMagnets result is ignored here, so side landings get no
                        // standard shake and no crumble check; only the magnet shake can fire.
                        CheckMagnets(puzzleManager, hudManager, row, blockColumn);

                        shots.RemoveAt(i);
                        i--;
                        return;
                    }
                }
            }

            testColumn = blockColumn + 1;
            // Mirror of the left test, reacting to the Left face of a block in the column to the
            // right.
            if (testColumn < currentPuzzle.TotalColumns)
            {
                for (int row = currentPuzzle.TotalRows - 1; row >= 0; row--)
                {
                    CollisionState result = puzzleblocks[row, testColumn].CollidesWith(shots[i].GetBoundingBox());

                    if (result == CollisionState.Left)
                    {
                        puzzleblocks[row, blockColumn].FillCurrentBlock(this);

                        CheckMagnets(puzzleManager, hudManager, row, blockColumn);

                        shots.RemoveAt(i);
                        i--;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// adds a shot, at a given position and shotstate
        /// </summary>
        public void AddShot(Vector3 position, ShotState shotState)
        {
            // Appends a new ShotBlock owned by this screen; nothing limits how many shots are in
            // flight.
            shots.Add(new ShotBlock(GameScreen, position, shotState));
        }

        protected void UpdateExplosions(GameTime gameTime, PuzzleManager puzzleManager)
        {
            for (int i = 0; i < explosions.Count; i++)
            {
                explosions[i].Update(gameTime, puzzleManager, this);

                if (explosions[i].IsDead())
                {
                    // Dead explosions are removed in place, stepping i back as the shot loops do.
                    explosions.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// Performs the standard shake
        /// </summary>
        private void StandardCollisionShake()
        {
            GameScreen.ScreenManager.CameraManager.Shake(0.05f, 0.05f);
            // Camera shake paired with controller vibration; reading ControllingPlayer.Value needs
            // a controlling player set on the screen.
            VibrationManager.Vibrate(GameScreen.ControllingPlayer.Value, 0.5f, 0.5f, 0.05f);
        }

        /// <summary>
        /// Performs the boundary shake
        /// </summary>
        private void OutsideBoundaryShake()
        {
            // Stronger shake, used when a shot is rejected or bounced.
            GameScreen.ScreenManager.CameraManager.Shake(0.2f, 0.2f);
            VibrationManager.Vibrate(GameScreen.ControllingPlayer.Value, 0.5f, 0.5f, 0.2f);
        }

        /// <summary>
        /// Performs the magnet shake
        /// </summary>
        private void MagnetShake()
        {
            // Used only when a landing touches a magnet.
            GameScreen.ScreenManager.CameraManager.Shake(0.1f, 0.2f);
            VibrationManager.Vibrate(GameScreen.ControllingPlayer.Value, 0.5f, 0.5f, 0.2f);
        }

        /// <summary>
        /// Checks for magnets and performs necessary actions
        /// </summary>
        private bool CheckMagnets(PuzzleManager puzzleManager, HudManager hudManager, int row, int col)
        {
            // Tests the left and right neighbours and the cell at row - 1, each behind its own
            // bounds check; the row + 1 neighbour is not examined. Each magnet found adds its own
            // popup, so two magnets give two popups but a single shake.
            bool magnetEffect = false;
            PuzzleBlock[,] puzzleblocks = puzzleManager.GetActivePuzzle().puzzleBlocks;

            // check left and right
            if (col - 1 >= 0 && puzzleblocks[row, col - 1].GetCurrentBlockState() == BlockState.Magnet)
            {
                hudManager.AddStickyBlockPopup(puzzleblocks[row, col - 1].GetPosition(), puzzleManager.GetActivePuzzle().currentRotationAngleRadians);
                magnetEffect = true;
            }
            // GetLength(1) is the column count of the [row, col] array.
            if (col + 1 < puzzleblocks.GetLength(1) && puzzleblocks[row, col + 1].GetCurrentBlockState() == BlockState.Magnet)
            {
                hudManager.AddStickyBlockPopup(puzzleblocks[row, col + 1].GetPosition(), puzzleManager.GetActivePuzzle().currentRotationAngleRadians);
                magnetEffect = true;
            }
            if (row - 1 >= 0 && puzzleblocks[row - 1, col].GetCurrentBlockState() == BlockState.Magnet)
            {
                hudManager.AddStickyBlockPopup(puzzleblocks[row - 1, col].GetPosition(), puzzleManager.GetActivePuzzle().currentRotationAngleRadians);
                magnetEffect = true;
            }
                    
            if (magnetEffect)
            {
                MagnetShake();
                return true;
            }

            return false;
        }

        public void AddExplosion(Vector3 position)
        {
            // play explosion sound
            GameScreen.ScreenManager.SoundManager.PlayExplosion();

            // Keeps at most four live explosions by dropping the oldest, at index 0, before adding
            // the new one.
            if (explosions.Count >= 4)
            {
                explosions.RemoveAt(0);
            }

            // Uses the regular particle colour texture; life, round time and the two particle
            // counts are each picked at random within the settings' ranges.
            explosions.Add(new ParticleExplosion(
                GameScreen.ScreenManager.GraphicsDevice,
                position,
                GameScreen.ScreenManager.Random.Next(particleExplosionSettings.minLife, particleExplosionSettings.maxLife),
                GameScreen.ScreenManager.Random.Next(particleExplosionSettings.minRoundTime, particleExplosionSettings.maxRoundTime),
                GameScreen.ScreenManager.Random.Next(particleExplosionSettings.minParticlesPerRound, particleExplosionSettings.maxParticlesPerRound),
                GameScreen.ScreenManager.Random.Next(particleExplosionSettings.minParticles, particleExplosionSettings.maxParticles),
                GameScreen.ScreenManager.TextureManager.ParticleColorsTexture,
                particleSettings,
                GameScreen.ScreenManager.BasicEffect));
        }

        /// <summary>
        /// Same as AddExplosion, including the sound and the cap of four, except that its particles
        /// use the ErrorParticles texture.
        /// </summary>
        public void AddErrorExplosion(Vector3 position)
        {
            // play explosion sound
            GameScreen.ScreenManager.SoundManager.PlayExplosion();

            if (explosions.Count >= 4)
            {
                explosions.RemoveAt(0);
            }

            explosions.Add(new ParticleExplosion(
                GameScreen.ScreenManager.GraphicsDevice,
                position,
                GameScreen.ScreenManager.Random.Next(particleExplosionSettings.minLife, particleExplosionSettings.maxLife),
                GameScreen.ScreenManager.Random.Next(particleExplosionSettings.minRoundTime, particleExplosionSettings.maxRoundTime),
                GameScreen.ScreenManager.Random.Next(particleExplosionSettings.minParticlesPerRound, particleExplosionSettings.maxParticlesPerRound),
                GameScreen.ScreenManager.Random.Next(particleExplosionSettings.minParticles, particleExplosionSettings.maxParticles),
                GameScreen.ScreenManager.TextureManager.ErrorParticles,
                particleSettings,
                GameScreen.ScreenManager.BasicEffect));
        }

        /// <summary>
        /// clears out all the shots
        /// </summary>
        public void ClearShots()
        {
            // Drops all shots in flight with no explosions or shake; explosions already running
            // carry on.
            shots.Clear();
        }
    }
}
