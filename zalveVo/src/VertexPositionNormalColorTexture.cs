using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace zalveVo
{
    /// <summary>
    /// a structure used to define a position, normal, color and texture coordinate
    /// </summary>
    public struct VertexPositionNormalColorTexture
    {
        /// <summary>
        /// the position of the vertex
        /// </summary>
        public Vector3 position;

        /// <summary>
        /// the normal of the vertex
        /// </summary>
        public Vector3 normal;

        /// <summary>
        /// the color of the vertex
        /// </summary>
        public Color color;

        /// <summary>
        /// the texture coordinate of the vertex
        /// </summary>
        public Vector2 texture;

        /// <summary>
        /// Unlike VertexPositionNormalColor, this struct does not implement IVertexType; callers
        /// must build a declaration from VertexElements themselves.
        /// </summary>
        public VertexPositionNormalColorTexture(Vector3 position, Vector3 normal, Color color, Vector2 texture)
        {
            this.position = position;
            this.normal = normal;
            this.color = color;
            this.texture = texture;
        }

        /// <summary>
        /// a static value which returns the size of the structure in bytes.
        /// </summary>
        public static int SizeInBytes = 12 + 12 + 4 + 8;

        /// <summary>
        /// a static array of vertex elements.
        /// </summary>
        public static VertexElement[] VertexElements = new VertexElement[]
        {
            new VertexElement(0, VertexElementFormat.Vector3, VertexElementUsage.Position, 0),
            new VertexElement(12, VertexElementFormat.Vector3, VertexElementUsage.Normal, 0),
            new VertexElement(24, VertexElementFormat.Color, VertexElementUsage.Color, 0),
            new VertexElement(28, VertexElementFormat.Vector2, VertexElementUsage.TextureCoordinate, 0)
        };
    }
}
