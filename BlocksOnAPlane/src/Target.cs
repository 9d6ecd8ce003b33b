/*
 * Places and draws an aiming marker over a puzzle of blocks, plus a scrolling line that joins the
 * marker to a given position. Each frame, Update stores that position and calls UpdatePosition.
 * UpdatePosition picks the puzzle column under the position's X and puts the marker just below the
 * solid block with the largest row index, or next to a qualifying magnet in a neighbouring column.
 * Update then rebuilds the pulsing scale, the stretched line's matrices and its texture range. The
 * Draw overloads render both quads as triangle strips, either with the screen manager's
 * BasicEffect or with a caller's effect through named parameters. LoadContent creates the vertex
 * and index arrays, so it has to run before Update or Draw.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Blocks_On_A_Plane
{
    public class Target : GameScreenComponent
    {
        #region Constants

        /// <summary>
        /// Multiplies elapsed seconds into the pulse phase; |sin| repeats every π radians, so a
        /// value of 3 gives one pulse about every 1.05 seconds.
        /// </summary>
        private const float speed = 3f;
        /// <summary>
        /// Base scale of the marker; wavelength times |sin| is added on top, so the scale ranges
        /// from 0.82 to 0.97.
        /// </summary>
        private const float size = 0.82f;

        /// <summary>
        /// Extra scale added at the peak of the pulse.
        /// </summary>
        private const float wavelength = 0.15f;

        // Target line.
        private const float targetLineRatio = 50f;
        /// <summary>
        /// Amount per second by which both texture edges of the line scroll in UpdateTargetLine.
        /// </summary>
        private const float targetLineSpeed = 0.03f;

        #endregion

        #region Target Properties

        /// <summary>
        /// Marker quad drawn as a four-corner triangle strip; built in InitializeVertices.
        /// </summary>
        private VertexPositionNormalTexture[] vertices;
        private Int16[] indices;

        /// <summary>
        /// Line quad whose vertical texture coordinates are rewritten on every Update to scroll its
        /// texture.
        /// </summary>
        private VertexPositionNormalTexture[] lineVertices;
        private Int16[] lineIndices;
        
        /// <summary>
        /// Set by UpdatePosition; linePosition is the midpoint between the position passed to
        /// Update and the marker.
        /// </summary>
        private Vector3 targetPosition;
        private Vector3 linePosition;

        public Vector3 Position { get { return targetPosition; } }

        /// <summary>
        /// Rebuilt in Update and overwritten by the offset Draw overloads; nothing in this class
        /// changes the rotation from identity.
        /// </summary>
        private Matrix worldTranslation = Matrix.Identity;
        private Matrix worldRotation = Matrix.Identity;
        private Matrix worldScale = Matrix.Identity;

        /// <summary>
        /// Stretches the line quad's 1-unit height to the line's length.
        /// </summary>
        private Matrix worldLineScale = Matrix.Identity;
        private Matrix worldLineTranslation = Matrix.Identity;
        
        #endregion

        #region Private Variables

        // Scale animation.
        private double milliseconds = 0;

        // Target line.
        private float y0;
        /// <summary>
        /// Texture edge of the line's bottom corners; y0 is the edge of its top corners. Until the
        /// first Update they are 0.2 and 0.
        /// </summary>
        private float y1 = 0.2f;

        /// <summary>
        /// Read by UpdatePosition, so Update stores it before that call.
        /// </summary>
        private Vector3 playerPosition;

        #endregion

        #region Initialization

        public Target(GameScreen gameScreen)
            : base(gameScreen)
        {
            Initialize();
        }

        /// <summary>
        /// Update writes into lineVertices and Draw reads both arrays, so this must have run first.
        /// </summary>
        public override void LoadContent()
        {
            InitializeVertices();
            InitializeIndices();
        }

        #endregion

        #region Update

        /// <summary>
        /// Advances the pulse, repositions the marker for pos over puzzlePiece, then sizes and
        /// places the line between them.
        /// </summary>
        public virtual void Update(GameTime gameTime, Vector3 pos, Puzzle puzzlePiece)
        {
            // Update scale.
            milliseconds += gameTime.ElapsedGameTime.TotalSeconds * speed;
            // Keeps the phase in [0, 2π) so the double stays small; the sine value is unchanged by
            // the wrap.
            if (milliseconds >= MathHelper.TwoPi)
            {
                milliseconds -= MathHelper.TwoPi;
            }
            
            playerPosition = pos;

            // Update.
            UpdatePosition(puzzlePiece);
            worldScale = Matrix.CreateScale(size + (wavelength * 
                Math.Abs((float)Math.Sin(milliseconds))));
            
            // Update the target's translation and scale.
            float pixelDistance = targetPosition.Y - 0.2f - (pos.Y + 0.5f);
            // The line runs from 0.5 above pos to 0.2 below the marker. With pos.Y 0 and marker Y
            // 5.7, pixelDistance is 5.0, so the unit-height quad is scaled to 5.
            worldLineScale = Matrix.CreateScale(1, pixelDistance, 1);
            worldTranslation = Matrix.CreateTranslation(targetPosition);

            linePosition = targetPosition;
            // Centre between those ends: 0 + 0.5 + 2.5 = 3.0, so the line covers 0.5 to 5.5.
            linePosition.Y = pos.Y + 0.5f + pixelDistance / 2f;

            worldLineTranslation = Matrix.CreateTranslation(linePosition);

            // The texture span is length divided by 50, which keeps texture density fixed as the
            // line stretches: length 5 gives a span of 0.1 ending at y1.
            y0 = y1 - (pixelDistance / targetLineRatio);

            // If the span would start below 0, both edges move up. With y1 0.05 and length 5, y0
            // is -0.05, so y1 becomes 0.1 and y0 becomes 0.
            if (y0 < 0)
            {
                y1 -= y0;
                y0 = 0;
            }

            // Runs last because it scrolls the range just computed and writes it into
            // lineVertices.
            UpdateTargetLine(gameTime);
        }

        public void UpdatePosition(Puzzle puzzlePiece)
        {
            PuzzleBlock[,] bricks = puzzlePiece.puzzleBlocks;
            Int32 lastBrick = -1;

            // X and Z follow the stored position. Y defaults to 1.1 above the puzzle's position
            // and stays there when no column matches or the column has no solid block.
            targetPosition = playerPosition;
            targetPosition.Y = puzzlePiece.GetPosition().Y + 1.1f;

            // Check horizontal bounds.
            if ((playerPosition.X >= (puzzlePiece.GetPosition().X)) && 
                (playerPosition.X < (puzzlePiece.GetPosition().X + puzzlePiece.TotalColumns)))
            {
                // Integer division: with 7 columns the offset is 3, so an X of -2.4 floors to -3
                // and maps to column 0.
                lastBrick =
                        (Int32)Math.Floor(playerPosition.X) + ((puzzlePiece.TotalColumns - 1) / 2);
            }

            // -1 means the position lies outside the puzzle's horizontal range, so the default Y
            // stands.
            if (lastBrick != -1)
            {
                // Top to bottom.
                for (Int32 row = puzzlePiece.TotalRows - 1; row >= 0; row--)
                {
                    // Just set the target's y to y0 - x.
                    switch (bricks[row, lastBrick].GetCurrentBlockState())
                    {
                        // These states count as solid. The first match has the largest row index
                        // and sets Y to puzzle Y minus row minus 1, so larger rows give lower Y.
                        case BlockState.Full:
                        case BlockState.Perma:
                        case BlockState.Crumble:
                        case BlockState.CrumbleExplode:
                        case BlockState.Magnet:
                            {
                                targetPosition.Y = puzzlePiece.GetPosition().Y - row - 1;
                                break;
                            }
                        // Any other state moves on to the next row and skips the break below.
                        default:
                            {
                                continue;
                            }
                    }
                    // Reached only after a solid match; it ends the row loop.
                    break;
                }
                // Left side magnet.
                if (lastBrick - 1 >= 0)
                {
                    for (Int32 row = puzzlePiece.TotalRows - 1; row >= 0; row--)
                    {
                        // Just set the target's y to y0 - x.
                        BlockState brick = bricks[row, lastBrick - 1].GetCurrentBlockState();
                        // Non-magnets, and magnets not below the marker, are passed over while the
                        // search continues to smaller rows.
                        if (brick == BlockState.Magnet)
                        {
                            // If above the magnet, set the position to the factor of the magnet's y.
                            if (targetPosition.Y > bricks[row, lastBrick - 1].GetPosition().Y)
                            {
                                // One unit higher than a solid block in the same row would place
                                // the marker.
                                targetPosition.Y = puzzlePiece.GetPosition().Y - row;
                                break;
                            }
                        }
                    }
                }
                // Right side magnet.
                if (lastBrick + 1 < puzzlePiece.TotalColumns)
                {
                    // Runs after the left-side check and compares against any Y it set, so a
                    // right-side match can override it.
                    for (Int32 row = puzzlePiece.TotalRows - 1; row >= 0; row--)
                    {
                        // Just set the target's y to y0 - x.
                        BlockState brick = bricks[row, lastBrick + 1].GetCurrentBlockState();
                        if (brick == BlockState.Magnet)
                        {
                            // If above the magnet, set the position to the factor of the magnet's y.
                            if (targetPosition.Y > bricks[row, lastBrick + 1].GetPosition().Y)
                            {
                                targetPosition.Y = puzzlePiece.GetPosition().Y - row;
                                break;
                            }
                        }
                    }
                }
            }
        }

        private void UpdateTargetLine(GameTime gameTime)
        {
            y0 += (float)gameTime.ElapsedGameTime.TotalSeconds * targetLineSpeed;
            y1 += (float)gameTime.ElapsedGameTime.TotalSeconds * targetLineSpeed;
            // When the bottom edge passes 1, both edges move down by 1 minus the span, which keeps
            // the span: y0 0.85 and y1 1.01 become 0.01 and 0.17.
            if (y1 > 1)
            {
                float factor = y1 - y0;
                y0 -= 1 - factor;
                y1 -= 1 - factor;
            }

            // The top corners take y0 and the bottom corners take y1.
            lineVertices[0].TextureCoordinate.Y = y0;
            lineVertices[1].TextureCoordinate.Y = y0;
            lineVertices[2].TextureCoordinate.Y = y1;
            lineVertices[3].TextureCoordinate.Y = y1;
        }

        #endregion

        #region Draw

        /// <summary>
        /// Draws the target with a translated offset, if current state is transition.
        /// </summary>
        /// <param name="gameTime">The current game time.</param>
        public virtual void Draw(GameTime gameTime, float transitionOffset)
        {
            // Starts from the marker position of the last UpdatePosition, lowered by
            // transitionOffset.
            Vector3 offsetPosition = targetPosition;
            offsetPosition.Y -= transitionOffset;

            worldTranslation = Matrix.CreateTranslation(offsetPosition);

            // The line sits at the marker with identity scale, so it is 1 unit long; these
            // matrices stay until the next Update rebuilds them.
            worldLineTranslation = Matrix.CreateTranslation(offsetPosition);
            worldLineScale = Matrix.Identity;

            Draw(gameTime);
        }

        /// <summary>
        /// Draws the target with a translated offset, if current state is transition.
        /// </summary>
        /// <param name="gameTime">The current game time.</param>
        public virtual void Draw(GameTime gameTime, ref Effect effect, float transitionOffset)
        {
            // Same as the other offset overload, but draws through the given effect.
            Vector3 offsetPosition = targetPosition;
            offsetPosition.Y -= transitionOffset;

            worldTranslation = Matrix.CreateTranslation(offsetPosition);

            worldLineTranslation = Matrix.CreateTranslation(offsetPosition);
            worldLineScale = Matrix.Identity;

            Draw(gameTime, ref effect);
        }

        /// <summary>
        /// Draws the target and its line with the basic effect.
        /// </summary>
        /// <param name="gameTime">The current game time.</param>
        public override void Draw(GameTime gameTime)
        {
            // Set basic effect properties.
            BasicEffect effect = ((BasicEffect)GameScreen.ScreenManager.BasicEffect);
            GraphicsDevice device = GameScreen.ScreenManager.GraphicsDevice;

            // Alpha blending, depth testing and clamped point sampling are set for both quads.
            device.BlendState = BlendState.AlphaBlend;
            device.DepthStencilState = DepthStencilState.Default;
            device.SamplerStates[0] = SamplerState.PointClamp;

            // Fetch matrices.
            zalveVo.Camera activeCamera = GameScreen.ScreenManager.CameraManager.GetActiveCamera();

            // XNA row-vector order: scale first, then rotate, then translate.
            effect.World = worldScale * worldRotation * worldTranslation;
            effect.View = activeCamera.view;
            effect.Projection = activeCamera.projection;

            effect.TextureEnabled = true;
            effect.Texture = GameScreen.ScreenManager.TextureManager.Target;

            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();

                // Four vertices make two triangles from the strip.
                device.DrawUserIndexedPrimitives(PrimitiveType.TriangleStrip,
                                                            vertices, 0, vertices.Length,
                                                            indices, 0, 2);
            }

            // Draw the target's line.
            effect.World = worldLineScale * worldRotation * worldLineTranslation;
            // The same effect draws the line; only World and Texture change, so View and
            // Projection carry over.
            effect.Texture = GameScreen.ScreenManager.TextureManager.TargetLine;

            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();

                device.DrawUserIndexedPrimitives(PrimitiveType.TriangleStrip,
                                                            lineVertices, 0, lineVertices.Length,
                                                            lineIndices, 0, 2);
            }
        }

        /// <summary>
        /// Draws the target and its line with the given effect.
        /// </summary>
        /// <param name="gameTime">The current game time.</param>
        public virtual void Draw(GameTime gameTime, ref Effect effect)
        {
            GraphicsDevice device = GameScreen.ScreenManager.GraphicsDevice;

            device.BlendState = BlendState.AlphaBlend;
            device.DepthStencilState = DepthStencilState.Default;
            device.SamplerStates[0] = SamplerState.PointClamp;

            // Fetch matrices.
            zalveVo.Camera activeCamera = GameScreen.ScreenManager.CameraManager.GetActiveCamera();
            // The effect must define parameters named World, View, Projection, TextureEnabled and
            // Texture.
            effect.Parameters["World"].SetValue(worldScale * worldRotation * worldTranslation);
            effect.Parameters["View"].SetValue(activeCamera.view);
            effect.Parameters["Projection"].SetValue(activeCamera.projection);

            effect.Parameters["TextureEnabled"].SetValue(true);
            effect.Parameters["Texture"].SetValue(GameScreen.ScreenManager.TextureManager.Target);

            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();

                device.DrawUserIndexedPrimitives(PrimitiveType.TriangleStrip,
                                                            vertices, 0, vertices.Length,
                                                            indices, 0, 2);
            }

            // Draw the target's line.
            effect.Parameters["World"].SetValue(worldLineScale * worldRotation * worldLineTranslation);
            effect.Parameters["Texture"].SetValue(GameScreen.ScreenManager.TextureManager.TargetLine);

            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();

                device.DrawUserIndexedPrimitives(PrimitiveType.TriangleStrip,
                                                            lineVertices, 0, lineVertices.Length,
                                                            lineIndices, 0, 2);
            }
        }

        #endregion

        #region VertexBuffer Methods

        /// <summary>
        /// Generate quad vertices.
        /// </summary>
        private void InitializeVertices()
        {
            // The marker quad is 1 by 1, centred on the origin at z 0.4, faces +Z and maps the
            // full texture.
            vertices = new VertexPositionNormalTexture[4];
            
            // The target model.
            vertices[0] = new VertexPositionNormalTexture(new Vector3(-0.5f, 0.5f, 0.4f),
                new Vector3(0, 0, 1), new Vector2(0, 0));
            vertices[1] = new VertexPositionNormalTexture(new Vector3(0.5f, 0.5f, 0.4f),
                new Vector3(0, 0, 1), new Vector2(1, 0));
            vertices[2] = new VertexPositionNormalTexture(new Vector3(-0.5f, -0.5f, 0.4f),
                new Vector3(0, 0, 1), new Vector2(0, 1));
            vertices[3] = new VertexPositionNormalTexture(new Vector3(0.5f, -0.5f, 0.4f),
                new Vector3(0, 0, 1), new Vector2(1, 1));
            
            // The target's line.
            lineVertices = new VertexPositionNormalTexture[4];

            // The line quad is 0.2 wide and 1 tall, so worldLineScale's Y factor equals its
            // length; its v coordinates start from y0 and y1.
            lineVertices[0] = new VertexPositionNormalTexture(new Vector3(-0.1f, 0.5f, 0.4f),
                new Vector3(0, 0, 1), new Vector2(0, y0));
            lineVertices[1] = new VertexPositionNormalTexture(new Vector3(0.1f, 0.5f, 0.4f),
                new Vector3(0, 0, 1), new Vector2(1, y0));
            lineVertices[2] = new VertexPositionNormalTexture(new Vector3(-0.1f, -0.5f, 0.4f),
                new Vector3(0, 0, 1), new Vector2(0, y1));
            lineVertices[3] = new VertexPositionNormalTexture(new Vector3(0.1f, -0.5f, 0.4f),
                new Vector3(0, 0, 1), new Vector2(1, y1));
        }


        /// <summary>
        /// Generate quad indices.
        /// </summary>
        private void InitializeIndices()
        {
            // Strip order 0,1,2,3 gives triangles (0,1,2) and (2,1,3), which cover the quad; both
            // quads share the same order.
            indices = new short[4] { 0, 1, 2, 3 };
            lineIndices = new short[4] { 0, 1, 2, 3 };
        }

        #endregion
    }
}
