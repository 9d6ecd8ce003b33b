/*
 * Builds and draws a rectangular frame around a puzzle grid of totalRows by totalColumns cells,
 * plus two animated quads called wings on its left and right, and labels it with the level name
 * projected into screen space. The constructor computes the wing and text offsets first, then
 * builds the vertex and index arrays. Each Update runs UpdateWings, which rewrites wing vertex X
 * and Z values in place. Either Draw overload renders the frame with worldRotation *
 * worldTranslation and the wings with worldTranslation only, then draws the label. SpreadWings
 * starts a one-shot outward sweep of the wings and label that UpdateWings plays out over later
 * frames.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using zalveVo;

namespace Blocks_On_A_Plane
{
    public class PuzzleBoundary : GameScreenComponent
    {
        /// <summary>
        /// Sixteen vertices forming four quads, which are the top, right, bottom and left bars of
        /// the frame, each 0.1 units thick.
        /// </summary>
        private VertexPositionNormalTexture[] vertices;
        /// <summary>
        /// Two triangles per frame quad, giving 24 indices and the 8 primitives passed to
        /// DrawUserIndexedPrimitives.
        /// </summary>
        private short[] indices;

        /// <summary>
        /// Two quads: vertices 0-3 are the left wing and 4-7 the right. They are placed around x =
        /// 0 rather than topLeftPosition.X, and UpdateWings overwrites their X and Z every frame.
        /// </summary>
        private VertexPositionNormalTexture[] wingVertices;
        private short[] wingIndices;

        /// <summary>
        /// Grid origin that is baked into every frame vertex, so worldRotation turns the frame
        /// about the model-space origin, not about the frame's centre.
        /// </summary>
        private Vector3 topLeftPosition;
        private int totalRows;
        private int totalColumns;

        /// <summary>
        /// Applied to the frame, the wings and the label position; worldRotation is applied only to
        /// the frame.
        /// </summary>
        protected Matrix worldTranslation;
        protected Matrix worldRotation;
        public bool performRotationColision;
        /// <summary>
        /// When true, both Draw overloads texture the frame with PuzzleBoundaryError instead of
        /// PuzzleBoundary.
        /// </summary>
        public bool containsErrorBlock;

        public bool isEmpty;

        /// <summary>
        /// Distance from x = 0 to each wing's inner edge minus 0.5; the inner edges sit at ±(0.5 +
        /// xOffset). With 4 columns the base value is 2 - 0.4 = 1.6, so the inner edges sit at
        /// ±2.1.
        /// </summary>
        private float xOffset;
        private float yOffset;
        /// <summary>
        /// Extra height added to the label while the wings spread; it is 0 at rest.
        /// </summary>
        private float yTextOffset;

        /// <summary>
        /// Flap phase, advanced at flappingSpeed per second and wrapped into [0, 2π).
        /// </summary>
        private float totalTime;
        private float flappingSpeed = 3.0f;

        private bool spreadWings;
        /// <summary>
        /// Sweep phase, which climbs from 0 to π at 18 per second, so one spread lasts about 0.17
        /// seconds.
        /// </summary>
        private float wingSpan;
        private float wingSpreadSpeed = 18.0f;

        private string levelName;

        public PuzzleBoundary(GameScreen gameScreen, Vector3 position, string levelName, int rows, int columns)
            : base(gameScreen)
        {
            this.levelName = levelName;
            topLeftPosition = position;
            totalRows = rows;
            totalColumns = columns;

            worldTranslation = Matrix.Identity;
            worldRotation = Matrix.Identity;

            // Calculations for starting location
            xOffset = (totalColumns / 2f) - 0.4f;
            // Vertical centre of both wings. For example, with topLeftPosition.Y = 5 and 4 rows
            // the result is 5 - 2 + 0.5 = 3.5, so the wing quads span y 3 to 4.
            yOffset = topLeftPosition.Y - (totalRows / 2f) + 0.5f;
            yTextOffset = 0f;

            // Must run after the offsets are set, because the wing vertices are built from xOffset
            // and yOffset.
            InitializeVertices();
            InitializeIndices();
        }

        public override void Update(GameTime gameTime)
        {
            // The only per-frame state change is the wing animation.
            UpdateWings(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice device = GameScreen.ScreenManager.GraphicsDevice;

            device.BlendState = BlendState.AlphaBlend;
            device.DepthStencilState = DepthStencilState.Default;
            device.SamplerStates[0] = SamplerState.PointClamp;
            // Culling is off so both faces show while the frame rotates and the wings flap; the
            // last step of Draw sets it back to CullCounterClockwise.
            device.RasterizerState = RasterizerState.CullNone;

            BasicEffect effect = GameScreen.ScreenManager.BasicEffect;

            Camera camera = GameScreen.ScreenManager.CameraManager.GetActiveCamera();
            effect.View = camera.view;
            effect.Projection = camera.projection;

            effect.TextureEnabled = true;

            // Rotation is applied before translation, so the frame turns in model space and is
            // then moved.
            effect.World = worldRotation * worldTranslation;
            if (containsErrorBlock)
            {
                effect.Texture = GameScreen.ScreenManager.TextureManager.PuzzleBoundaryError;
            }
            else
            {
                effect.Texture = GameScreen.ScreenManager.TextureManager.PuzzleBoundary;
            }

            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();

                // Eight triangles cover the four frame quads.
                device.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, vertices, 0, vertices.Length, indices, 0, 8);
            }

            // Draw the wings
            effect.World = worldTranslation;
            // The wings get translation only, so they stay level while the frame rotates.
            effect.Texture = GameScreen.ScreenManager.TextureManager.WingTexture;

            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();

                // Four triangles cover the two wing quads.
                device.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, wingVertices, 0, wingVertices.Length, wingIndices, 0, 4);
            }

            // Revert the rasterizer state for the rest of the drawing
            device.RasterizerState = RasterizerState.CullCounterClockwise;

            // Render the text showing the level
            DrawLevelText();
        }

        /// <summary>
        /// Overload for a custom effect that must expose parameters named World, View, Projection,
        /// TextureEnabled and Texture. Unlike the BasicEffect path, it draws the wings before the
        /// frame.
        /// </summary>
        public virtual void Draw(GameTime gameTime, ref Effect effect)
        {
            GraphicsDevice device = GameScreen.ScreenManager.GraphicsDevice;

            device.BlendState = BlendState.AlphaBlend;
            device.DepthStencilState = DepthStencilState.Default;
            device.RasterizerState = RasterizerState.CullNone;
            device.SamplerStates[0] = SamplerState.PointClamp;

            Camera camera = GameScreen.ScreenManager.CameraManager.GetActiveCamera();

            effect.Parameters["World"].SetValue(worldTranslation);
            effect.Parameters["View"].SetValue(camera.view);
            effect.Parameters["Projection"].SetValue(camera.projection);

            effect.Parameters["TextureEnabled"].SetValue(true);
            
            effect.Parameters["Texture"].SetValue(GameScreen.ScreenManager.TextureManager.WingTexture);
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();

                device.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, wingVertices, 0, wingVertices.Length, wingIndices, 0, 4);
            }

            // The frame's world matrix is set only after the wing pass, because the wings used
            // translation alone.
            effect.Parameters["World"].SetValue(worldRotation * worldTranslation);

            if (containsErrorBlock)
            {
                effect.Parameters["Texture"].SetValue(GameScreen.ScreenManager.TextureManager.PuzzleBoundaryError);
            }
            else
            {
                effect.Parameters["Texture"].SetValue(GameScreen.ScreenManager.TextureManager.PuzzleBoundary);
            }

            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();

                device.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, vertices, 0, vertices.Length, indices, 0, 8);
            }

            // Revert the rasterizer state for the rest of the drawing
            device.RasterizerState = RasterizerState.CullCounterClockwise;

            // Render the text showing the level
            DrawLevelText();
        }

        private void DrawLevelText()
        {
            SpriteBatch batch = GameScreen.ScreenManager.SpriteBatch;
            SpriteFont font = GameScreen.ScreenManager.MenuFont;

            Vector3 locationOfText = topLeftPosition;
            // Places the label near the grid's horizontal middle and one unit above the top row,
            // raised further by yTextOffset. With 4 columns, X gets 2 - 0.6 = 1.4 added.
            locationOfText.X += (totalColumns / 2f) - 0.6f;
            locationOfText.Y += 1f + yTextOffset;

            // Only translation is applied, so the label does not follow worldRotation.
            Vector3 worldLocation = Vector3.Transform(locationOfText, worldTranslation);

            Vector2 textLocationIn2D = Convert3DPointTo2D(worldLocation,
                GameScreen.ScreenManager.CameraManager.GetActiveCamera());

            // The origin is the text's centre, so the string is centred on the projected point.
            Vector2 textCenter = new Vector2(font.MeasureString(levelName).X / 2, font.MeasureString(levelName).Y / 2);

            // The scale grows with world Z: Z = 0 gives 0.6 and Z = 20 gives 0.9, while negative Z
            // shrinks the text.
            float scale = 0.6f + (worldLocation.Z * 0.015f);

            batch.Begin();
            batch.DrawString(font, levelName, textLocationIn2D, Color.White, 0.0f, textCenter, scale, SpriteEffects.None, 0.0f);
            batch.End();
        }

        public void UpdateWings(GameTime gameTime)
        {
            float elapsed = ((float)gameTime.ElapsedGameTime.TotalSeconds);
            if (spreadWings)
            {
                wingSpan += elapsed * wingSpreadSpeed;
                // When the sweep passes π it resets to 0 and stops. The lines below then use
                // sin(0) = 0, so xOffset and yTextOffset land exactly back on their rest values.
                if (wingSpan >= MathHelper.Pi)
                {
                    wingSpan = 0f;
                    spreadWings = false;
                }

                xOffset = (totalColumns / 2.0f) - 0.4f;
                // sin(wingSpan) rises from 0 to 1 and falls back to 0, so the wings move out by up
                // to 2 units and return. At wingSpan = π/2, with 4 columns, xOffset is 3.6 and the
                // label is raised by 1.
                xOffset += ((float)Math.Sin(wingSpan) * 2.0f);

                yTextOffset = 0f;
                yTextOffset += ((float)Math.Sin(wingSpan) * 1.0f);
            }

            totalTime += elapsed * flappingSpeed;

            // Subtracting 2π rather than letting the phase grow keeps the float precise over long
            // play.
            if (totalTime >= MathHelper.TwoPi)
            {
                totalTime -= MathHelper.TwoPi;
            }

            // The flap angle is in degrees, swinging between -45 and +45.
            float angle = ((float)Math.Sin(totalTime) * 45.0f);

            float cosAngle = (float)Math.Cos(MathHelper.ToRadians(angle));
            // The outer edges sit |cos| units beyond the inner edges: 1 unit when the wing is
            // level, shrinking to about 0.707 at ±45°, as if the wing tilted.
            float leftX = -0.5f - xOffset - Math.Abs(cosAngle);
            float rightX = 0.5f + xOffset + Math.Abs(cosAngle);

            float sinAngle = (float)Math.Sin(MathHelper.ToRadians(angle));
            // The outer-edge Z ranges from about -0.21 to 1.21 around 0.5.
            float flapUpDown = 0.5f + sinAngle;

            // Only the outer vertices 0, 2, 5 and 7 get Z, so the inner vertices 1, 3, 4 and 6
            // stay at Z = 0 and act as hinges; their X only follows xOffset.
            wingVertices[0].Position.X = leftX;
            wingVertices[0].Position.Z = flapUpDown;

            wingVertices[1].Position.X = -0.5f - xOffset;

            wingVertices[2].Position.X = leftX;
            wingVertices[2].Position.Z = flapUpDown;

            wingVertices[3].Position.X = -0.5f - xOffset;

            wingVertices[4].Position.X = 0.5f + xOffset;

            wingVertices[5].Position.X = rightX;
            wingVertices[5].Position.Z = flapUpDown;

            wingVertices[6].Position.X = 0.5f + xOffset;

            wingVertices[7].Position.X = rightX;
            wingVertices[7].Position.Z = flapUpDown;
        }

        public void InitializeVertices()
        {
            vertices = new VertexPositionNormalTexture[16];

            vertices[0] = new VertexPositionNormalTexture(topLeftPosition + new Vector3(-0.6f, 0.6f, 0f), new Vector3(0f, 0f, 1f), new Vector2(0f, 0f));
            vertices[1] = new VertexPositionNormalTexture(topLeftPosition + new Vector3(totalColumns - 0.4f, 0.6f, 0f), new Vector3(0f, 0f, 1f), new Vector2(1f, 0f));
            vertices[2] = new VertexPositionNormalTexture(topLeftPosition + new Vector3(-0.6f, 0.5f, 0f), new Vector3(0f, 0f, 1f), new Vector2(0f, 1f));
            vertices[3] = new VertexPositionNormalTexture(topLeftPosition + new Vector3(totalColumns - 0.4f, 0.5f, 0f), new Vector3(0f, 0f, 1f), new Vector2(0f, 1f));

            vertices[4] = new VertexPositionNormalTexture(topLeftPosition + new Vector3(totalColumns - 0.5f, 0.6f, 0f), new Vector3(0f, 0f, 1f), new Vector2(0f, 0f));
            vertices[5] = new VertexPositionNormalTexture(topLeftPosition + new Vector3(totalColumns - 0.4f, 0.6f, 0f), new Vector3(0f, 0f, 1f), new Vector2(1f, 0f));
            vertices[6] = new VertexPositionNormalTexture(topLeftPosition + new Vector3(totalColumns - 0.5f, -totalRows + 0.4f, 0f), new Vector3(0f, 0f, 1f), new Vector2(0f, 1f));
            vertices[7] = new VertexPositionNormalTexture(topLeftPosition + new Vector3(totalColumns - 0.4f, -totalRows + 0.4f, 0f), new Vector3(0f, 0f, 1f), new Vector2(0f, 1f));

            vertices[8] = new VertexPositionNormalTexture(topLeftPosition + new Vector3(-0.6f, -totalRows + 0.5f, 0f), new Vector3(0f, 0f, 1f), new Vector2(0f, 0f));
            vertices[9] = new VertexPositionNormalTexture(topLeftPosition + new Vector3(totalColumns - 0.4f, -totalRows + 0.5f, 0f), new Vector3(0f, 0f, 1f), new Vector2(1f, 0f));
            vertices[10] = new VertexPositionNormalTexture(topLeftPosition + new Vector3(-0.6f, -totalRows + 0.4f, 0f), new Vector3(0f, 0f, 1f), new Vector2(0f, 1f));
            vertices[11] = new VertexPositionNormalTexture(topLeftPosition + new Vector3(totalColumns - 0.4f, -totalRows + 0.4f, 0f), new Vector3(0f, 0f, 1f), new Vector2(0f, 1f));

            vertices[12] = new VertexPositionNormalTexture(topLeftPosition + new Vector3(-0.6f, 0.6f, 0f), new Vector3(0f, 0f, 1f), new Vector2(0f, 0f));
            vertices[13] = new VertexPositionNormalTexture(topLeftPosition + new Vector3(-0.5f, 0.6f, 0f), new Vector3(0f, 0f, 1f), new Vector2(0f, 0f));
            vertices[14] = new VertexPositionNormalTexture(topLeftPosition + new Vector3(-0.6f, -totalRows + 0.4f, 0f), new Vector3(0f, 0f, 1f), new Vector2(0f, 1f));
            vertices[15] = new VertexPositionNormalTexture(topLeftPosition + new Vector3(-0.5f, -totalRows + 0.4f, 0f), new Vector3(0f, 0f, 1f), new Vector2(0f, 1f));

            wingVertices = new VertexPositionNormalTexture[8];

            // These starting positions match what UpdateWings produces at angle 0 in X, but the
            // outer Z is 0 until the first update moves it to 0.5.
            wingVertices[0] = new VertexPositionNormalTexture(new Vector3(-1.5f - xOffset, 0.5f + yOffset, 0f), new Vector3(0f, 0f, 1f), new Vector2(0f, 0f));
            wingVertices[1] = new VertexPositionNormalTexture(new Vector3(-0.5f - xOffset, 0.5f + yOffset, 0f), new Vector3(0f, 0f, 1f), new Vector2(1f, 0f));
            wingVertices[2] = new VertexPositionNormalTexture(new Vector3(-1.5f - xOffset, -0.5f + yOffset, 0f), new Vector3(0f, 0f, 1f), new Vector2(0f, 1f));
            wingVertices[3] = new VertexPositionNormalTexture(new Vector3(-0.5f - xOffset, -0.5f + yOffset, 0f), new Vector3(0f, 0f, 1f), new Vector2(1f, 1f));

            wingVertices[4] = new VertexPositionNormalTexture(new Vector3(0.5f + xOffset, 0.5f + yOffset, 0f), new Vector3(0f, 0f, 1f), new Vector2(1f, 0f));
            wingVertices[5] = new VertexPositionNormalTexture(new Vector3(1.5f + xOffset, 0.5f + yOffset, 0f), new Vector3(0f, 0f, 1f), new Vector2(0f, 0f));
            wingVertices[6] = new VertexPositionNormalTexture(new Vector3(0.5f + xOffset, -0.5f + yOffset, 0f), new Vector3(0f, 0f, 1f), new Vector2(1f, 1f));
            wingVertices[7] = new VertexPositionNormalTexture(new Vector3(1.5f + xOffset, -0.5f + yOffset, 0f), new Vector3(0f, 0f, 1f), new Vector2(0f, 1f));
        }

        public void InitializeIndices()
        {
            // Each quad uses the pattern (a, b, c), (b, d, c) over its four vertices, giving the
            // same winding for every quad.
            indices = new short[24];

            indices[0] = 0; indices[1] = 1; indices[2] = 2;
            indices[3] = 1; indices[4] = 3; indices[5] = 2;

            indices[6] = 4; indices[7] = 5; indices[8] = 6;
            indices[9] = 5; indices[10] = 7; indices[11] = 6;

            indices[12] = 8; indices[13] = 9; indices[14] = 10;
            indices[15] = 9; indices[16] = 11; indices[17] = 10;

            indices[18] = 12; indices[19] = 13; indices[20] = 14;
            indices[21] = 13; indices[22] = 15; indices[23] = 14;

            wingIndices = new short[12];

            wingIndices[0] = 0; wingIndices[1] = 1; wingIndices[2] = 2;
            wingIndices[3] = 1; wingIndices[4] = 3; wingIndices[5] = 2;

            wingIndices[6] = 4; wingIndices[7] = 5; wingIndices[8] = 6;
            wingIndices[9] = 5; wingIndices[10] = 7; wingIndices[11] = 6;
        }

        /// <summary>
        /// Stored and used at the next Draw call.
        /// </summary>
        public void SetWorldRotation(Matrix rotation)
        {
            worldRotation = rotation;
        }

        public void SetWorldTranslation(Matrix translation)
        {
            worldTranslation = translation;
        }

        public void SpreadWings()
        {
            // Calls made while a spread is already running are ignored, so a sweep is never
            // restarted midway.
            if (!spreadWings)
            {
                spreadWings = true;
            }
        }

        /// <summary>
        /// Projects a world point through view * projection, divides by W, and maps the normalized
        /// range [-1, 1] to pixels with Y flipped. For an 800x600 screen, the normalized point (0,
        /// 0) maps to (400, 300) and (1, 1) maps to (800, 0).
        /// </summary>
        public Vector2 Convert3DPointTo2D(Vector3 point, Camera camera)
        {
            Vector4 originalPoint = Vector4.Transform(point, camera.view * camera.projection);

            // A zero W would divide by zero, so it is replaced by a tiny value; points behind the
            // camera with negative W are still projected.
            if (originalPoint.W == 0)
            {
                originalPoint.W = 1e-06f;
            }

            Vector3 NDCSpace = new Vector3(originalPoint.X / originalPoint.W, originalPoint.Y / originalPoint.W,
                originalPoint.Z / originalPoint.W);

            float halfWidth = camera.screenSize.X / 2.0f;
            float halfHeight = camera.screenSize.Y / 2.0f;

            return new Vector2((NDCSpace.X * halfWidth) + halfWidth,
                (-NDCSpace.Y * halfHeight) + halfHeight);
        }
    }
}
