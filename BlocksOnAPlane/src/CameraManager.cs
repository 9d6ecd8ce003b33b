/*
 * Keeps a list of cameras and forwards updates, shakes and position, target and up changes to the
 * active one. The active camera is found by casting cameraState to a list index. Initialize runs
 * from the constructor and adds one camera at (0, 8, 24) looking toward (0, 8, 0).
 * OrientationChanged is the only call that reaches every camera.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using zalveVo;

namespace Blocks_On_A_Plane
{
    public class CameraManager
    {
        #region Fields

        private CameraState cameraState;
        private ScreenManager screenManager;

        private List<Camera> cameras = new List<Camera>();

        Vector3 cameraPosition = new Vector3(0, 8, 24);
        Vector3 cameraTarget = new Vector3(0, 8, 0);
        Vector3 cameraUp = Vector3.Up;

        #endregion

        public CameraManager(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
            Initialize();
        }

        public virtual void Initialize()
        {
            cameras.Add(new Camera(screenManager.GraphicsDevice, cameraPosition, cameraTarget, cameraUp));
        }

        public virtual void Update(GameTime gameTime)
        {
            cameras[(int)cameraState].Update(gameTime);
        }

        public Camera GetActiveCamera()
        {
            return cameras[(int)cameraState];
        }

        public CameraState GetCameraState()
        {
            return cameraState;
        }

        public void Shake(float magnitude, float duration)
        {
            // With the excessive shake unlockable checked, both values are scaled by four, so 0.5
            // over 0.25 seconds becomes 2 over 1 second.
            if (screenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.ExcessiveScreenShake] == CheckBox.Checked)
            {
                magnitude *= 4;
                duration *= 4;
            }
            cameras[(int)cameraState].Shake(magnitude, duration);
        }

        public void OrientationChanged()
        {
            foreach (Camera camera in cameras)
            {
                camera.OrientationChanged();
            }
        }

        public void SetCameraPosition(Vector3 pos)
        {
            cameras[(int)cameraState].CameraPosition = pos;
        }

        public void SetCameraTarget(Vector3 tar)
        {
            // The camera stores a direction measured from its current position: position (0, 8,
            // 24) and target (0, 8, 0) give (0, 0, -24). Set the position first, because moving it
            // later leaves the old direction in place.
            cameras[(int)cameraState].CameraDirection = tar - cameras[(int)cameraState].CameraPosition;
        }

        public void SetCameraUp(Vector3 up)
        {
            cameras[(int)cameraState].CameraUp = up;
        }
    }
}
