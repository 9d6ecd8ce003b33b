/*
 * runs a game that, each frame, moves a free-roam camera and then draws a vertex-colored triangle
 * and a textured one with one shared BasicEffect. the camera and effect are created in
 * LoadContent, which the game runs before the first Update or Draw. Draw copies the camera's view
 * and projection matrices into the effect and switches texturing on only for the second triangle.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace zalveVo.Example
{
    /// <summary>
    /// an example game for the zalveVo library: a gamepad-driven free-roam camera looking at two triangles
    /// built from the library's vertex types, with a frames per second component.
    /// </summary>
    public class ExampleGame : Game
    {
        GraphicsDeviceManager graphics;
        FreeRoamCamera camera;
        BasicEffect effect;
        Texture2D texture;

        /// <summary>
        /// three vertices form exactly one triangle-list primitive.
        /// </summary>
        VertexPositionNormalColor[] colorTriangle =
        {
            new VertexPositionNormalColor(new Vector3(-2, 0, 0), Vector3.Backward, Color.Red),
            new VertexPositionNormalColor(new Vector3(-1, 2, 0), Vector3.Backward, Color.Green),
            new VertexPositionNormalColor(new Vector3(0, 0, 0), Vector3.Backward, Color.Blue),
        };

        VertexPositionNormalColorTexture[] textureTriangle =
        {
            new VertexPositionNormalColorTexture(new Vector3(0.5f, 0, 0), Vector3.Backward, Color.White, new Vector2(0, 1)),
            new VertexPositionNormalColorTexture(new Vector3(1.5f, 2, 0), Vector3.Backward, Color.Yellow, new Vector2(0.5f, 0)),
            new VertexPositionNormalColorTexture(new Vector3(2.5f, 0, 0), Vector3.Backward, Color.White, new Vector2(1, 1)),
        };

        public ExampleGame()
        {
            graphics = new GraphicsDeviceManager(this);
            // 60 frames per second, synchronized with the monitor
            Components.Add(new FramesPerSecond(this, true, true, TimeSpan.FromSeconds(1.0 / 60.0)));
        }

        protected override void LoadContent()
        {
            camera = new FreeRoamCamera(GraphicsDevice, new Vector3(0, 1, 6), new Vector3(0, 1, 0), Vector3.Up);
            // vertex colors stay enabled for both draws, so the textured triangle's texels are
            // tinted by its white and yellow vertex colors.
            effect = new BasicEffect(GraphicsDevice) { VertexColorEnabled = true };

            // a checkerboard texture for the textured triangle
            texture = new Texture2D(GraphicsDevice, 2, 2);
            // the four colors fill the 2x2 texture row by row, so matching colors sit on a
            // diagonal.
            texture.SetData(new[] { Color.White, Color.Gray, Color.Gray, Color.White });
        }

        protected override void Update(GameTime gameTime)
        {
            // the camera moves before base.Update updates the game's components.
            camera.Update(gameTime);
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);
            // turning culling off draws both triangles whatever their winding or the side the
            // camera views them from.
            GraphicsDevice.RasterizerState = RasterizerState.CullNone;
            effect.View = camera.view;
            effect.Projection = camera.projection;

            effect.TextureEnabled = false;
            // Apply pushes the changed effect state to the device, so it must follow each change
            // and come before its draw.
            effect.CurrentTechnique.Passes[0].Apply();
            GraphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleList, colorTriangle, 0, 1);

            effect.TextureEnabled = true;
            effect.Texture = texture;
            effect.CurrentTechnique.Passes[0].Apply();
            GraphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleList, textureTriangle, 0, 1,
                new VertexDeclaration(VertexPositionNormalColorTexture.VertexElements));

            base.Draw(gameTime);
        }

        static void Main()
        {
            using (ExampleGame game = new ExampleGame())
                game.Run();
        }
    }
}
