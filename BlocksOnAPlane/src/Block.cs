/*
 * Holds the geometry and placement shared by cube-shaped game objects. The constructor stores the
 * starting position both as a vector and as a translation matrix, then fills one unit cube of 24
 * vertices and 36 indices centred on the origin. Subclasses supply the bounding box and the
 * drawing, and work from the protected fields.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Blocks_On_A_Plane
{
    /// <summary>
    /// A unit cube at a position, textured on each face: the base of the puzzle blocks and the
    /// shots.
    /// </summary>
    public abstract class Block : GameScreenComponent
    {
        #region Fields
        protected Vector3 currentPosition;
        protected Matrix worldRotation = Matrix.Identity;
        protected Matrix worldTranslation;
        protected VertexPositionNormalTexture[] vertices;
        protected short[] indices;
        #endregion

        public Block(GameScreen gameScreen, Vector3 position)
            : base(gameScreen)
        {
            currentPosition = position;
            worldTranslation = Matrix.CreateTranslation(position);

            InitializeCube();
        }

        /// <summary>
        /// Four vertices and two clockwise triangles for each of the six faces.
        /// </summary>
        private void InitializeCube()
        {
            // Each row gives a face's outward normal and then its right and up directions as seen
            // from outside the face. The corner order and the triangle winding below are derived
            // from these, so all three vectors in a row must agree.
            Vector3[,] faces =
            {
                // normal, right and up as seen from outside the face
                { Vector3.Backward, Vector3.Right, Vector3.Up },
                { Vector3.Forward, Vector3.Left, Vector3.Up },
                { Vector3.Right, Vector3.Forward, Vector3.Up },
                { Vector3.Left, Vector3.Backward, Vector3.Up },
                { Vector3.Up, Vector3.Right, Vector3.Forward },
                { Vector3.Down, Vector3.Right, Vector3.Backward },
            };

            // Each face gets its own four vertices instead of sharing corners, so every face keeps
            // its own normal and texture coordinates.
            vertices = new VertexPositionNormalTexture[24];
            indices = new short[36];

            for (int face = 0; face < 6; face++)
            {
                Vector3 normal = faces[face, 0];
                Vector3 right = faces[face, 1];
                Vector3 up = faces[face, 2];
                // The face centre sits half a unit out along the normal, so every corner lies
                // within -0.5 to 0.5; e.g. the Backward face's top-right corner is (0, 0, 0.5) +
                // (0.5, 0.5, 0) = (0.5, 0.5, 0.5).
                Vector3 centre = normal * 0.5f;
                int v = face * 4;

                vertices[v] = new VertexPositionNormalTexture(centre + (up - right) * 0.5f, normal, new Vector2(0, 0));
                vertices[v + 1] = new VertexPositionNormalTexture(centre + (up + right) * 0.5f, normal, new Vector2(1, 0));
                vertices[v + 2] = new VertexPositionNormalTexture(centre - (up + right) * 0.5f, normal, new Vector2(0, 1));
                vertices[v + 3] = new VertexPositionNormalTexture(centre + (right - up) * 0.5f, normal, new Vector2(1, 1));

                // Triangles 0-1-2 and 1-3-2 run clockwise seen from outside. Offset by v, face 2
                // (Right) uses vertices 8 to 11 and index slots 12 to 17.
                short[] quad = { 0, 1, 2, 1, 3, 2 };
                for (int i = 0; i < 6; i++)
                    indices[face * 6 + i] = (short)(v + quad[i]);
            }
        }

        public Vector3 GetPosition()
        {
            return currentPosition;
        }

        public abstract BoundingBox GetBoundingBox();

        public abstract void Draw(GameTime gameTime, ref Effect effect);
    }
}
