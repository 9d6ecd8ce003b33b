/*
 * Moves a textured, scaled quad along a fixed direction at a speed in units per second, and draws
 * it through the shared basic effect. Update advances the position by elapsed time, and
 * GetBoundingBox derives a flat box from the same scale matrix the drawing uses.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Blocks_On_A_Plane
{
    /// <summary>
    /// A textured quad that drifts along its direction: the clouds of the background and the
    /// floating puzzles of the title screen.
    /// </summary>
    class Cloud
    {
        #region Fields
        private Vector3 position;
        private Vector3 direction;
        private Texture2D texture;
        private float speed;
        private Matrix scale;

        /// <summary>
        /// A unit quad facing the camera, centred on the origin.
        /// </summary>
        private static readonly VertexPositionTexture[] vertices =
        {
            new VertexPositionTexture(new Vector3(-0.5f, 0.5f, 0), new Vector2(0, 0)),
            new VertexPositionTexture(new Vector3(0.5f, 0.5f, 0), new Vector2(1, 0)),
            new VertexPositionTexture(new Vector3(-0.5f, -0.5f, 0), new Vector2(0, 1)),
            new VertexPositionTexture(new Vector3(0.5f, -0.5f, 0), new Vector2(1, 1)),
        };
        #endregion

        #region Properties
        public Vector3 Position
        {
            get { return position; }
        }
        #endregion

        public Cloud(Vector3 position, Vector3 direction, Texture2D texture, float speed, Matrix scale)
        {
            this.position = position;
            this.direction = direction;
            this.texture = texture;
            this.speed = speed;
            this.scale = scale;
        }

        #region Update and Draw
        public void Update(GameTime gameTime)
        {
            // Movement is scaled by elapsed seconds, so it does not depend on frame rate:
            // direction (1, 0, 0), speed 2 and a 0.5 s frame move the quad 1 unit in X.
            position += direction * speed * (float)gameTime.ElapsedGameTime.TotalSeconds;
        }

        public BoundingBox GetBoundingBox()
        {
            // This is half the scaled quad. A scale of (6, 3.6, 1) gives halfSize (3, 1.8, 0),
            // which makes a box 6 by 3.6 around the position with no depth.
            Vector3 halfSize = Vector3.Transform(new Vector3(0.5f, 0.5f, 0), scale);
            return new BoundingBox(position - halfSize, position + halfSize);
        }

        public void ReverseDirection()
        {
            direction = -direction;
        }

        /// <summary>
        /// Draws the quad with the basic effect, raised by offset.
        /// </summary>
        public void Draw(ref BasicEffect effect, zalveVo.Camera camera, float offset)
        {
            // Scale is applied before translation, so the quad is sized about its own centre. The
            // offset raises only the drawn quad and leaves Position unchanged.
            effect.World = scale * Matrix.CreateTranslation(position + new Vector3(0, offset, 0));
            effect.View = camera.view;
            effect.Projection = camera.projection;
            effect.TextureEnabled = true;
            effect.Texture = texture;
            effect.VertexColorEnabled = false;
            effect.LightingEnabled = false;

            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                // Two primitives from the four vertices as a strip: corners 0-1-2 and then 1-2-3.
                effect.GraphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleStrip, vertices, 0, 2);
            }
        }
        #endregion
    }
}
