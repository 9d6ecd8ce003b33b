/*
 * Projects a 3D world point to screen pixels once, when the popup is built, and then draws a
 * texture there that fades in and grows over half a second. Update advances lifeSpan from 0 to 1,
 * clamps it, and clears isActive when it gets there. Draw reads lifeSpan for both the scale and
 * the alpha.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace Blocks_On_A_Plane
{
    class MagneticBlockPopup : GameScreenComponent
    {
        Vector2 position;
        float lifeSpan;
        float rotation;
        public bool isActive = true;

        public MagneticBlockPopup(GameScreen gameScreen, Vector3 point, float rotation, zalveVo.Camera camera)
            : base(gameScreen)
        {
            this.rotation = -rotation;
            // The screen position is worked out only here, so the popup stays where it was placed
            // even if the camera moves later.
            position = Convert3DPointTo2D(point, camera);

            Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Doubling the frame time means lifeSpan reaches 1 after 0.5 s. At 60 fps each frame
            // adds about 0.033.
            lifeSpan += elapsedTime * 2;

            // The clamp keeps Draw's scale at most 2.8 and its color multiplier at most 1.
            // isActive is cleared only here.
            if (lifeSpan >= 1)
            {
                isActive = false;
                lifeSpan = 1;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = GameScreen.ScreenManager.SpriteBatch;

            // The scale goes from 2.5 to 2.8, and the white color goes from fully transparent
            // (lifeSpan 0) to opaque (lifeSpan 1).
            float scale = 2.5f + (0.3f * lifeSpan);
            Color color = new Color(255, 255, 255) * (lifeSpan);
            Vector2 origin = new Vector2(GameScreen.ScreenManager.TextureManager.MagnetBlockPopup.Width / 2,
                                            GameScreen.ScreenManager.TextureManager.MagnetBlockPopup.Height / 2);
            spriteBatch.Draw(GameScreen.ScreenManager.TextureManager.MagnetBlockPopup, position, null, color, rotation, origin, scale, SpriteEffects.None, 0);
        }

        public Vector2 Convert3DPointTo2D(Vector3 point, zalveVo.Camera camera)
        {
            // Moves the point into clip space with the view matrix and then the projection matrix.
            // Dividing by W gives normalized coordinates in -1..1, and a zero W is nudged so the
            // division stays finite.
            Vector4 transformed = Vector4.Transform(point, (camera.view * camera.projection));
            if (transformed.W == 0)
                transformed.W = 0.000000001f;
            Vector3 final = new Vector3(transformed.X / transformed.W, transformed.Y / transformed.W,
                                        transformed.Z / transformed.W);

            float halfX = camera.screenSize.X / 2.0f;
            float halfY = camera.screenSize.Y / 2.0f;

            // Maps normalized coordinates to pixels and flips Y because screen Y grows downward.
            // On an 800x480 screen, X=0 gives 400, and Y=1 gives 0, the top edge.
            return new Vector2((final.X) * halfX + halfX, (-final.Y) * halfY + halfY);
        }
    }
}
