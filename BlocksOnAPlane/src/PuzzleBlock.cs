/*
 * Models one cell of a block puzzle as a small state machine over BlockState, which drives how the
 * cell looks, what it collides with and how it reacts when hit. FillCurrentBlock,
 * DestroyCurrentBlockState and DestroyCrumbleBlock move the state on player actions. Update
 * advances the two timed states, CrumbleExplode and Error, and raises explosions through the
 * BlockManager passed in. Drawing, bounding boxes and collision tests all switch on the same state
 * field, so a new BlockState value needs a case in each of them. The cell's position is the
 * translation of its own transform composed with a puzzle rotation and translation, and it is
 * recomputed whenever either puzzle matrix is set.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Blocks_On_A_Plane
{
    public class PuzzleBlock : Block
    {
        /// <summary>
        /// The one value every method below branches on; only the methods in this class change it.
        /// </summary>
        private BlockState currentBlockState;
        /// <summary>
        /// A flat 0.8 by 0.8 quad used only for the Line state; the solid states use the base
        /// class's vertices and indices instead.
        /// </summary>
        private VertexPositionNormalTexture[] textureVertices;
        private short[] textureIndices;

        /// <summary>
        /// When true, a Line cell draws with the blocked texture instead of the empty one;
        /// GetBlockTexture is the only place here that reads it.
        /// </summary>
        private bool isBlocked = false;
        /// <summary>
        /// Stored for callers only; no method in this class reads or changes this flag or the one
        /// below.
        /// </summary>
        private bool isTravelled = false;
        private bool isCrumbleTravelled = false;

        public bool IsBlocked
        {
            get { return isBlocked; }
            set { isBlocked = value; }
        }

        public bool IsTravelled
        {
            get { return isTravelled; }
            set { isTravelled = value; }
        }

        public bool IsCrumbleTravelled
        {
            get { return isCrumbleTravelled; }
            set { isCrumbleTravelled = value; }
        }

        /// <summary>
        /// Applied after the block's own rotation and translation, so they move the cell as part of
        /// the whole puzzle; both start as identity, which leaves the position unchanged.
        /// </summary>
        private Matrix puzzleRotation = Matrix.Identity;
        private Matrix puzzleTranslation = Matrix.Identity;

        /// <summary>
        /// Shared elapsed-time counter for both timed states; it is reset to zero whenever one of
        /// them fires, and by FillCurrentBlock on an Error cell.
        /// </summary>
        private TimeSpan crumbleBlockDelayCount = TimeSpan.Zero;
        /// <summary>
        /// TimeSpan ticks are 100 ns, so 2,500,000 ticks is 0.25 s before a CrumbleExplode cell
        /// becomes a Line.
        /// </summary>
        private TimeSpan crumbleBlockDelay = new TimeSpan(2500000);

        /// <summary>
        /// 7,500,000 ticks is 0.75 s before an Error cell clears back to Empty.
        /// </summary>
        private TimeSpan errorBlockDelay = new TimeSpan(7500000);

        public PuzzleBlock(Vector3 pos, BlockState state, GameScreen gameScreen)
            : base(gameScreen, pos)
        {
            // The quad geometry depends only on constants, so it is built once here and reused
            // whatever the state becomes.
            InitializeTextureVertices();
            InitializeTextureIndices();

            currentBlockState = state;

            GameScreen = gameScreen;
        }

        public void Update(GameTime gameTime, BlockManager blockManager)
        {
            // Each frame adds the elapsed time; at 60 frames a second (about 16.7 ms each) the
            // 0.25 s delay is reached on the 15th frame, and then the cell turns into an open Line
            // slot and spawns an explosion with a short shake and rumble.
            if (currentBlockState == BlockState.CrumbleExplode)
            {
                crumbleBlockDelayCount += gameTime.ElapsedGameTime;

                if (crumbleBlockDelayCount >= crumbleBlockDelay)
                {
                    crumbleBlockDelayCount = TimeSpan.Zero;
                    currentBlockState = BlockState.Line;
                    blockManager.AddExplosion(currentPosition);

                    GameScreen.ScreenManager.CameraManager.Shake(0.2f, 0.2f);
                    VibrationManager.Vibrate((PlayerIndex)GameScreen.ControllingPlayer, 0.5f, 0.5f, 0.2f);
                }
            }

            // Error cells use the same counter with the longer 0.75 s delay and end as Empty.
            // Because the branch above leaves the state as Line, at most one branch runs per
            // frame.
            if (currentBlockState == BlockState.Error)
            {
                crumbleBlockDelayCount += gameTime.ElapsedGameTime;

                if (crumbleBlockDelayCount >= errorBlockDelay)
                {
                    crumbleBlockDelayCount = TimeSpan.Zero;
                    currentBlockState = BlockState.Empty;
                    blockManager.AddErrorExplosion(currentPosition);

                    GameScreen.ScreenManager.CameraManager.Shake(0.2f, 0.2f);
                    VibrationManager.Vibrate((PlayerIndex)GameScreen.ControllingPlayer, 0.5f, 0.5f, 0.2f);
                }
            }

            // The base update runs last, after any state change made above.
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            BasicEffect effect = GameScreen.ScreenManager.BasicEffect;
            GraphicsDevice device = GameScreen.ScreenManager.GraphicsDevice;

            device.BlendState = BlendState.AlphaBlend;
            // Point sampling with clamped addressing keeps the block textures' pixels sharp
            // instead of filtered.
            device.SamplerStates[0] = SamplerState.PointClamp;

            zalveVo.Camera camera = GameScreen.ScreenManager.CameraManager.GetActiveCamera();

            // XNA multiplies row vectors left to right, so the block is first rotated and placed
            // within the puzzle, and then the puzzle rotation and translation are applied. The
            // same product is used in both Draw overloads and in the position setters.
            effect.World = worldRotation * worldTranslation * puzzleRotation * puzzleTranslation; ;
            effect.View = camera.view;
            effect.Projection = camera.projection;

            effect.TextureEnabled = true;
            effect.Texture = GetBlockTexture();

            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();

                // Empty has no case, so an Empty cell draws nothing, although its texture is still
                // looked up.
                switch (currentBlockState)
                {
                    case BlockState.Line:
                        // The flat Line quad reads depth but does not write it, and culling is
                        // turned off so it shows from either side; culling is set back to
                        // counterclockwise afterward for later draws.
                        device.DepthStencilState = DepthStencilState.DepthRead;
                        device.RasterizerState = RasterizerState.CullNone;
                        device.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, textureVertices, 0, textureVertices.Length, textureIndices, 0, 2);
                        device.RasterizerState = RasterizerState.CullCounterClockwise;
                        break;

                    case BlockState.Full:
                    case BlockState.Error:
                    case BlockState.Perma:
                    case BlockState.Crumble:
                    case BlockState.CrumbleExplode:
                    case BlockState.Magnet:
                        // Solid states draw 12 triangles from the base vertices and indices, with
                        // normal depth testing and writing.
                        device.DepthStencilState = DepthStencilState.Default;
                        device.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, vertices, 0, vertices.Length, indices, 0, 12);
                        break;
                }
            }
        }

        /// <summary>
        /// Works like the BasicEffect overload but for a custom effect, which must expose
        /// parameters named World, View, Projection, TextureEnabled and Texture because each is
        /// looked up by name.
        /// </summary>
        public override void Draw(GameTime gameTime, ref Effect effect)
        {
            GraphicsDevice device = GameScreen.ScreenManager.GraphicsDevice;

            device.BlendState = BlendState.AlphaBlend;
            device.SamplerStates[0] = SamplerState.PointClamp;

            zalveVo.Camera camera = GameScreen.ScreenManager.CameraManager.GetActiveCamera();

            effect.Parameters["World"].SetValue(worldRotation * worldTranslation * puzzleRotation * puzzleTranslation);
            effect.Parameters["View"].SetValue(camera.view);
            effect.Parameters["Projection"].SetValue(camera.projection);

            effect.Parameters["TextureEnabled"].SetValue(true);
            effect.Parameters["Texture"].SetValue(GetBlockTexture());

            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();

                switch (currentBlockState)
                {
                    case BlockState.Line:
                        device.DepthStencilState = DepthStencilState.DepthRead;
                        device.RasterizerState = RasterizerState.CullNone;
                        device.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, textureVertices, 0, textureVertices.Length, textureIndices, 0, 2);
                        device.RasterizerState = RasterizerState.CullCounterClockwise;
                        break;

                    case BlockState.Full:
                    case BlockState.Error:
                    case BlockState.Perma:
                    case BlockState.Crumble:
                    case BlockState.CrumbleExplode:
                    case BlockState.Magnet:
                        device.DepthStencilState = DepthStencilState.Default;
                        device.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, vertices, 0, vertices.Length, indices, 0, 12);
                        break;
                }
            }
        }

        public void InitializeTextureVertices()
        {
            // The corners run top-left, top-right, bottom-left, bottom-right at z = 0 and face +Z.
            // The texture coordinates map the image's top-left to the quad's top-left.
            textureVertices = new VertexPositionNormalTexture[4];

            textureVertices[0] = new VertexPositionNormalTexture(new Vector3(-0.4f, 0.4f, 0), new Vector3(0, 0, 1), new Vector2(0, 0));
            textureVertices[1] = new VertexPositionNormalTexture(new Vector3(0.4f, 0.4f, 0), new Vector3(0, 0, 1), new Vector2(1, 0));
            textureVertices[2] = new VertexPositionNormalTexture(new Vector3(-0.4f, -0.4f, 0), new Vector3(0, 0, 1), new Vector2(0, 1));
            textureVertices[3] = new VertexPositionNormalTexture(new Vector3(0.4f, -0.4f, 0), new Vector3(0, 0, 1), new Vector2(1, 1));
        }

        public void InitializeTextureIndices()
        {
            // The two triangles (0,1,2) and (1,3,2) share the diagonal from vertex 1 to vertex 2
            // and together cover the quad; Draw passes a primitive count of 2 to match.
            textureIndices = new short[6];

            textureIndices[0] = 0;
            textureIndices[1] = 1;
            textureIndices[2] = 2;

            textureIndices[3] = 1;
            textureIndices[4] = 3;
            textureIndices[5] = 2;
        }

        /// <summary>
        /// Only the solid states have a real box, and its X extent is asymmetric: for a cell at (2,
        /// 3, 0) the box runs from (1.5, 2.5, -0.5) to (2.4, 3.5, 0.5).
        /// </summary>
        public override BoundingBox GetBoundingBox()
        {
            if (currentBlockState == BlockState.Full || currentBlockState == BlockState.Perma ||
                currentBlockState == BlockState.Crumble || currentBlockState == BlockState.CrumbleExplode ||
                currentBlockState == BlockState.Magnet)
            {
                Vector3 min = currentPosition - new Vector3(0.5f, 0.5f, 0.5f);
                Vector3 max = currentPosition + new Vector3(0.4f, 0.5f, 0.5f);

                return new BoundingBox(min, max);
            }

            else
            {
                // Line, Empty and Error cells return a zero-size box at (0, 0, 100) instead of a
                // box around the cell, so intersection tests near the cell do not hit it.
                Vector3 min = new Vector3(0, 0, 100);
                Vector3 max = new Vector3(0, 0, 100);

                return new BoundingBox(min, max);
            }
        }

        /// <summary>
        /// Same as GetBoundingBox but with the full unit cube; a cell at (2, 3, 0) gives (1.5, 2.5,
        /// -0.5) to (2.5, 3.5, 0.5).
        /// </summary>
        public BoundingBox GetFullBoundingBox()
        {
            if (currentBlockState == BlockState.Full || currentBlockState == BlockState.Perma ||
                currentBlockState == BlockState.Crumble || currentBlockState == BlockState.CrumbleExplode ||
                currentBlockState == BlockState.Magnet)
            {
                Vector3 min = currentPosition - new Vector3(0.5f, 0.5f, 0.5f);
                Vector3 max = currentPosition + new Vector3(0.5f, 0.5f, 0.5f);

                return new BoundingBox(min, max);
            }

            else
            {
                Vector3 min = new Vector3(0, 0, 100);
                Vector3 max = new Vector3(0, 0, 100);

                return new BoundingBox(min, max);
            }
        }

        public CollisionState CollidesWith(BoundingBox box)
        {
            // Line, Empty and Error cells never collide, and the solid non-magnet states can
            // report only Bottom.
            switch (currentBlockState)
            {
                case BlockState.Line:
                case BlockState.Empty:
                case BlockState.Error:
                    return CollisionState.None;
                case BlockState.Full:
                case BlockState.Crumble:
                case BlockState.CrumbleExplode:
                case BlockState.Perma:
                    {
                        BoundingBox blockBounds = GetBoundingBox();
                        bool down = blockBounds.Intersects(box);

                        if (down)
                        {
                            return CollisionState.Bottom;
                        }

                        else
                        {
                            return CollisionState.None;
                        }
                    }

                // A Magnet cell also tests two boxes one cell up and one cell to each side, sized
                // like GetBoundingBox; for a magnet at (2, 3, 0) the left box spans (0.5, 3.5,
                // -0.5) to (1.4, 4.5, 0.5).
                case BlockState.Magnet:
                    {
                        Vector3 minLeft = currentPosition + new Vector3(-1, 1, 0) - new Vector3(0.5f, 0.5f, 0.5f);
                        Vector3 maxLeft = currentPosition + new Vector3(-1, 1, 0) + new Vector3(0.4f, 0.5f, 0.5f);
                        BoundingBox left = new BoundingBox(minLeft, maxLeft);

                        Vector3 minRight = currentPosition + new Vector3(1, 1, 0) - new Vector3(0.5f, 0.5f, 0.5f);
                        Vector3 maxRight = currentPosition + new Vector3(1, 1, 0) + new Vector3(0.4f, 0.5f, 0.5f);
                        BoundingBox right = new BoundingBox(minRight, maxRight);

                        BoundingBox blockBounds = GetBoundingBox();

                        bool leftCollides = left.Intersects(box);
                        bool rightCollides = right.Intersects(box);
                        bool downCollides = blockBounds.Intersects(box);

                        // The checks run in a fixed order, so a box touching both a side zone and
                        // the block itself reports Left or Right, and Left wins over Right.
                        if (leftCollides)
                        {
                            return CollisionState.Left;
                        }

                        else if (rightCollides)
                        {
                            return CollisionState.Right;
                        }

                        else if (downCollides)
                        {
                            return CollisionState.Bottom;
                        }

                        else
                        {
                            return CollisionState.None;
                        }
                    }
            }

            // Reached only by a state value that has no case above.
            return CollisionState.None;
        }

        public void DestroyCurrentBlockState()
        {
            switch (currentBlockState)
            {
                // States not listed below, such as Line and Empty, are left unchanged.
                default:
                    break;
                case BlockState.Full:
                    currentBlockState = BlockState.Line;
                    break;

                // An error tile came from an empty cell, so it goes back to Empty.
                case BlockState.Error:
                    currentBlockState = BlockState.Empty;
                    break;

                // Destroying a solid cell leaves an open Line slot that FillCurrentBlock can fill
                // again.
                case BlockState.Crumble:
                case BlockState.CrumbleExplode:
                case BlockState.Magnet:
                    currentBlockState = BlockState.Line;
                    break;

                // Perma cells are not changed by this call.
                case BlockState.Perma:
                    break;
            }
        }

        public void DestroyCrumbleBlock()
        {
            // Sets the state whatever the current state is; Update then turns it into a Line after
            // 0.25 s.
            currentBlockState = BlockState.CrumbleExplode;
        }

        public void FillCurrentBlock(BlockManager blockManager)
        {
            // Filling an Empty cell turns it into an Error tile with a strong shake, rumble and
            // error sound, and Update clears it 0.75 s later.
            if (currentBlockState == BlockState.Empty)
            {
                GameScreen.ScreenManager.CameraManager.Shake(1.5f, 0.4f);
                VibrationManager.Vibrate((PlayerIndex)GameScreen.ControllingPlayer, 0.5f, 0.5f, 0.4f);
                GameScreen.ScreenManager.SoundManager.PlayErrorBlock();
                currentBlockState = BlockState.Error;
            }

            else if (currentBlockState == BlockState.Line)
            {
                // Filling an open Line slot makes it Full with a collision sound.
                GameScreen.ScreenManager.SoundManager.PlayCollision();
                currentBlockState = BlockState.Full;
            }

            else if (currentBlockState == BlockState.Error)
            {
                // Filling an Error tile again keeps it as Error but restarts its 0.75 s timer and
                // spawns another error explosion. Other states, such as Full or Perma, are left
                // untouched.
                crumbleBlockDelayCount = TimeSpan.Zero;
                blockManager.AddErrorExplosion(currentPosition);

                GameScreen.ScreenManager.CameraManager.Shake(0.2f, 0.2f);
                VibrationManager.Vibrate((PlayerIndex)GameScreen.ControllingPlayer, 0.5f, 0.5f, 0.2f);
            }
        }

        public BlockState GetCurrentBlockState()
        {
            return currentBlockState;
        }

        private Texture2D GetBlockTexture()
        {
            switch (currentBlockState)
            {
                case BlockState.Line:
                    // The blocked flag changes only how an open Line slot looks.
                    if(isBlocked == true)
                    {
                        return GameScreen.ScreenManager.TextureManager.PixelBlocked;
                    }

                    return GameScreen.ScreenManager.TextureManager.EmptyBlock;

                case BlockState.Full:
                    return GameScreen.ScreenManager.TextureManager.ShotBlock;

                case BlockState.Error:
                    return GameScreen.ScreenManager.TextureManager.ErrorBlock;

                case BlockState.Perma:
                    return GameScreen.ScreenManager.TextureManager.PermaBlock;

                case BlockState.Crumble:
                    return GameScreen.ScreenManager.TextureManager.CrumbleBlock;

                case BlockState.CrumbleExplode:
                    return GameScreen.ScreenManager.TextureManager.CrumbleBlockExplode;

                case BlockState.Magnet:
                    return GameScreen.ScreenManager.TextureManager.MagnetBlock;

                // Empty ends up here, although Draw does not draw Empty cells.
                default:
                    return GameScreen.ScreenManager.TextureManager.ShotBlock;
            }
        }

        /// <summary>
        /// Storing the matrix and then deriving currentPosition from the full product keeps
        /// bounding boxes and collisions in line with what Draw renders. For example, with an
        /// identity block rotation and worldTranslation to (1, 0, 0), a puzzle rotation of 90
        /// degrees about Z moves the position to (0, 1, 0).
        /// </summary>
        public void SetPuzzleRotation(Matrix rotation)
        {
            puzzleRotation = rotation;

            Matrix transform = worldRotation * worldTranslation * puzzleRotation * puzzleTranslation;
            currentPosition.X = transform.Translation.X;
            currentPosition.Y = transform.Translation.Y;
            currentPosition.Z = transform.Translation.Z;
        }

        /// <summary>
        /// Does the same recomputation as SetPuzzleRotation; the two can be called in either order
        /// because each rebuilds the product from the stored matrices.
        /// </summary>
        public void SetPuzzleTranslation(Matrix translation)
        {
            puzzleTranslation = translation;

            Matrix transform = worldRotation * worldTranslation * puzzleRotation * puzzleTranslation;
            currentPosition.X = transform.Translation.X;
            currentPosition.Y = transform.Translation.Y;
            currentPosition.Z = transform.Translation.Z;
        }
    }
}
