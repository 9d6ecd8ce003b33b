using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace zalveVo
{
    /// <summary>
    /// a structure used to define a position, normal and color
    /// </summary>
    public struct VertexPositionNormalColor : IVertexType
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
        /// a static value which returns the size of the structure in bytes.
        /// </summary>
        public static int SizeInBytes = 12 + 12 + 4;

        /// <summary>
        /// a static value which returns the vertex declaration, which the GPU uses to render the geometry.
        /// </summary>
        public static readonly VertexDeclaration VertexDeclaration = new VertexDeclaration
        (
            new VertexElement(0, VertexElementFormat.Vector3, VertexElementUsage.Position, 0),
            new VertexElement(12, VertexElementFormat.Vector3, VertexElementUsage.Normal, 0),
            new VertexElement(24, VertexElementFormat.Color, VertexElementUsage.Color, 0)
        );

        /// <summary>
        /// the constructer for this structure, sets all of the values of each variable.
        /// </summary>
        public VertexPositionNormalColor(Vector3 position, Vector3 normal, Color color)
        {
            this.position = position;
            this.normal = normal;
            this.color = color;
        }

        /// <summary>
        /// the vertex declaration to satisfy the IVertexType interface
        /// </summary>
        VertexDeclaration IVertexType.VertexDeclaration { get { return VertexDeclaration; } }
    }
}
