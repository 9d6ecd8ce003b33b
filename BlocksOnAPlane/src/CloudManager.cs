using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Blocks_On_A_Plane
{
    /// <summary>
    /// Draws the sky and the clouds drifting across it behind the menus. With the Unusual Flying
    /// Objects unlockable checked, every cloud that comes in is a UFO.
    /// </summary>
    class CloudManager
    {
        #region Settings
        const int cloudCount = 12;
        /// <summary>
        /// Clouds leave the view past this distance from the centre and come in again on the
        /// other side.
        /// </summary>
        const float edgeX = 40;
        const int ufoIndex = 5;
        #endregion

        #region Fields
        private GameScreen gameScreen;
        private Cloud[] clouds = new Cloud[cloudCount];
        #endregion

        public CloudManager(GameScreen gameScreen)
        {
            this.gameScreen = gameScreen;

            for (int i = 0; i < cloudCount; i++)
            {
                // Spread the clouds over the sky at the start.
                float x = (float)gameScreen.ScreenManager.Random.NextDouble() * edgeX * 2 - edgeX;
                clouds[i] = NewCloud(x);
            }
        }

        private Cloud NewCloud(float x)
        {
            ScreenManager screenManager = gameScreen.ScreenManager;
            float y = (float)screenManager.Random.NextDouble() * 24 - 4;
            float z = (float)screenManager.Random.NextDouble() * -20 - 10;
            float speed = (float)screenManager.Random.NextDouble() * 1.5f + 0.5f;
            float size = (float)screenManager.Random.NextDouble() * 3 + 3;

            return new Cloud(new Vector3(x, y, z), Vector3.Right, CloudTexture(), speed,
                Matrix.CreateScale(size, size * 0.6f, 1));
        }

        private Texture2D CloudTexture()
        {
            ScreenManager screenManager = gameScreen.ScreenManager;
            Texture2D[] textures = screenManager.TextureManager.Clouds;

            if (screenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.UnusualFlyingObjects] == CheckBox.Checked)
                return textures[ufoIndex];

            // Mostly plain clouds, with now and then one of the other flying things.
            int index = screenManager.Random.Next(ufoIndex * 2);
            return textures[index < ufoIndex ? index : 0];
        }

        #region Update and Draw
        public void Update(GameTime gameTime)
        {
            for (int i = 0; i < cloudCount; i++)
            {
                clouds[i].Update(gameTime);

                if (clouds[i].Position.X > edgeX)
                    clouds[i] = NewCloud(-edgeX);
            }
        }

        public void Draw(GameTime gameTime)
        {
            ScreenManager screenManager = gameScreen.ScreenManager;
            GraphicsDevice graphicsDevice = screenManager.GraphicsDevice;
            Viewport viewport = graphicsDevice.Viewport;

            screenManager.SpriteBatch.Begin();
            screenManager.SpriteBatch.Draw(screenManager.TextureManager.SkyBackground,
                new Rectangle(0, 0, viewport.Width, viewport.Height), Color.White * gameScreen.TransitionAlpha);
            screenManager.SpriteBatch.End();

            graphicsDevice.BlendState = BlendState.AlphaBlend;
            graphicsDevice.DepthStencilState = DepthStencilState.DepthRead;
            graphicsDevice.RasterizerState = RasterizerState.CullNone;

            BasicEffect effect = screenManager.BasicEffect;
            zalveVo.Camera camera = screenManager.CameraManager.GetActiveCamera();

            for (int i = 0; i < cloudCount; i++)
            {
                clouds[i].Draw(ref effect, camera, 0);
            }

            graphicsDevice.DepthStencilState = DepthStencilState.Default;
            graphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
        }
        #endregion
    }
}
