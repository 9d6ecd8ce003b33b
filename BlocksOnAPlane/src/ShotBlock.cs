using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Blocks_On_A_Plane
{
    /// <summary>
    /// A block shot by the avatar: it flies straight up its column until the block manager lands
    /// it on the puzzle or drops it above the screen.
    /// </summary>
    public class ShotBlock : Block
    {
        #region Settings
        /// <summary>
        /// Units per second; a slow shot moves at a third of this.
        /// </summary>
        const float speed = 30;
        #endregion

        private ShotState shotState;

        public ShotBlock(GameScreen gameScreen, Vector3 position, ShotState shotState)
            : base(gameScreen, position)
        {
            this.shotState = shotState;
        }

        #region Update and Draw
        public override void Update(GameTime gameTime)
        {
            float distance = speed * (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (shotState == ShotState.Slow)
                distance /= 3;

            currentPosition.Y += distance;
            worldTranslation = Matrix.CreateTranslation(currentPosition);
        }

        public Matrix GetWorld()
        {
            return worldRotation * worldTranslation;
        }

        /// <summary>
        /// A little smaller than a cell, so that a shot touches only the blocks of its own column.
        /// </summary>
        public override BoundingBox GetBoundingBox()
        {
            Vector3 halfSize = new Vector3(0.4f);
            return new BoundingBox(currentPosition - halfSize, currentPosition + halfSize);
        }

        public override void Draw(GameTime gameTime, ref Effect effect)
        {
            zalveVo.Camera camera = GameScreen.ScreenManager.CameraManager.GetActiveCamera();

            effect.Parameters["World"].SetValue(GetWorld());
            effect.Parameters["View"].SetValue(camera.view);
            effect.Parameters["Projection"].SetValue(camera.projection);
            effect.Parameters["TextureEnabled"].SetValue(true);
            effect.Parameters["Texture"].SetValue(GameScreen.ScreenManager.TextureManager.ShotBlock);

            DrawCube(effect);
        }

        public override void Draw(GameTime gameTime)
        {
            BasicEffect effect = GameScreen.ScreenManager.BasicEffect;
            zalveVo.Camera camera = GameScreen.ScreenManager.CameraManager.GetActiveCamera();

            effect.World = GetWorld();
            effect.View = camera.view;
            effect.Projection = camera.projection;
            effect.TextureEnabled = true;
            effect.Texture = GameScreen.ScreenManager.TextureManager.ShotBlock;

            DrawCube(effect);
        }

        private void DrawCube(Effect effect)
        {
            GraphicsDevice device = GameScreen.ScreenManager.GraphicsDevice;
            device.DepthStencilState = DepthStencilState.Default;

            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                device.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, vertices, 0, vertices.Length, indices, 0, 12);
            }
        }
        #endregion
    }
}
