using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace zalveVo
{
    /// <summary>
    /// the states that a camera zoom can have
    /// </summary>
    public enum ZoomState
    {
        /// <summary>
        /// The camera eases from its previous position towards the zoom target.
        /// </summary>
        TransitionOn,
        /// <summary>
        /// The camera holds at the zoom target until the active duration runs out.
        /// </summary>
        Active,
        /// <summary>
        /// The camera eases back to the position it had when the zoom began.
        /// </summary>
        TransitionOff
    }

    /// <summary>
    /// a camera that handles creating view and and projection matrixes, and provides methods for doing certain kinds of cammera motion
    /// </summary>
    public class Camera
    {
        /// <summary>
        /// the camera view matrix
        /// </summary>
        public Matrix view{ get; protected set;}

        /// <summary>
        /// the camera projection matrix.
        /// </summary>
        public Matrix projection { get; protected set; }

        /// <summary>
        /// the position the camera is located.
        /// </summary>
        protected Vector3 cameraPosition;

        /// <summary>
        /// a property to access the cameraPosition with a public get and set.
        /// </summary>
        public Vector3 CameraPosition
        {
            get { return cameraPosition; }
            set { cameraPosition = value; }
        }

        /// <summary>
        /// a vector specifying the direction the camera is pointing.
        /// </summary>
        protected Vector3 cameraDirection;

        /// <summary>
        /// a property to access cameraDirection with public get and set;
        /// </summary>
        public Vector3 CameraDirection
        {
            get { return cameraDirection; }
            set { cameraDirection = value; }
        }

        /// <summary>
        /// a vector to indicate which way is up.
        /// </summary>
        protected Vector3 cameraUp;

        /// <summary>
        /// a property to access cameraUp with public get and set;
        /// </summary>
        public Vector3 CameraUp
        {
            get { return cameraUp; }
            set { cameraUp = value; }
        }

        /// <summary>
        /// if the camera is shaking
        /// </summary>
        private bool shaking;

        /// <summary>
        /// how strongly the camera shakes
        /// </summary>
        private float shakeMagnitude;

        /// <summary>
        /// how long the camera shakes for
        /// </summary>
        private float shakeDuration;

        /// <summary>
        /// how long the camera has been shaking for
        /// </summary>
        private float shakeTimer;

        /// <summary>
        /// a 3 dimensional vector to show how much the camera has shaked
        /// </summary>
        private Vector3 shakeOffset;

        /// <summary>
        /// a random number generator for generating random offset for the shake
        /// </summary>
        private static readonly Random random = new Random();

        /// <summary>
        /// weather the camera is zooming or not
        /// </summary>
        private bool zoom;

        /// <summary>
        /// the new position the camera zooms to.
        /// </summary>
        private Vector3 zoomPosition;

        /// <summary>
        /// the position of the camera before it was zhoomed
        /// </summary>
        private Vector3 zoomPreviousPosition;

        /// <summary>
        /// how long the zoom stays active for
        /// </summary>
        private float zoomDuration;

        /// <summary>
        /// the duration of the zoom on
        /// </summary>
        private float zoomTransitionOn;

        /// <summary>
        /// the transition off duration for a zoom
        /// </summary>
        private float zoomTransitionOff;

        /// <summary>
        /// how long the zoom has been running for
        /// </summary>
        private float zoomTimer;

        /// <summary>
        /// the state of the zoom
        /// </summary>
        private ZoomState zoomState;

        /// <summary>
        /// the size of the screen
        /// </summary>
        public Vector2 screenSize;
        /// <summary>
        /// Kept so that OrientationChanged can read the current viewport size again.
        /// </summary>
        GraphicsDevice graphicsDevice;

        /// <summary>
        /// constructor for when the default perspective projection is ok
        /// </summary>
        public Camera(GraphicsDevice graphicsDevice, Vector3 pos, Vector3 target, Vector3 up)
        {
            this.graphicsDevice = graphicsDevice;
            // The aspect ratio comes from the viewport at construction, so a later resize needs
            // OrientationChanged to refresh the projection.
            screenSize = new Vector2(graphicsDevice.Viewport.Width, graphicsDevice.Viewport.Height);

            float aspectRatio = screenSize.X / screenSize.Y;
            cameraPosition = pos;
            // Target and position must differ, otherwise the direction is a zero vector and
            // normalizing it gives no usable direction.
            cameraDirection = target - pos;
            cameraDirection.Normalize();
            cameraUp = up;
            CreateLookAt();

            // A 45 degree field of view with near plane 1 and far plane 100; geometry outside that
            // depth range is clipped.
            projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, aspectRatio, 1f, 100f);
        }

        /// <summary>
        /// a method to set up the camera before it can be updated
        /// </summary>
        public void Initialize()
        {
        }

        /// <summary>
        /// a method to update the camera
        /// </summary>
        public virtual void Update(GameTime gameTime)
        {
            // Zoom timings are cumulative, so the phase boundaries are transitionOn, then
            // transitionOn + duration, then the full sum of all three.
            if (zoom)
            {
                zoomTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;

                if (zoomState == ZoomState.TransitionOn)
                {
                    if (zoomTimer >= zoomTransitionOn)
                    {
                        zoomState = ZoomState.Active;
                        // Clamping keeps the blend factor at exactly 1 on the frame the phase
                        // ends, so the camera lands on the zoom target.
                        zoomTimer = zoomTransitionOn;
                    }

                    // A zero transitionOn divides by zero here, and the resulting NaN reaches the
                    // camera position.
                    float transitionPosition = zoomTimer / zoomTransitionOn;
                    cameraPosition = Vector3.SmoothStep(zoomPreviousPosition, zoomPosition, transitionPosition);
                    CreateLookAt();
                }
                else if (zoomState == ZoomState.Active)
                {
                    if (zoomTimer >= zoomTransitionOn + zoomDuration)
                    {
                        zoomState = ZoomState.TransitionOff;
                        zoomTimer = zoomTransitionOn + zoomDuration;
                    }

                    // The view is not rebuilt in this phase because the previous phase already
                    // left it at the zoom target.
                    cameraPosition = zoomPosition;
                }
                else if (zoomState == ZoomState.TransitionOff)
                {
                    if (zoomTimer >= zoomTransitionOn + zoomDuration + zoomTransitionOff)
                    {
                        zoomTimer = zoomTransitionOn + zoomDuration + zoomTransitionOff;
                        // Zooming stops only after this final frame is blended, so the camera
                        // reaches the previous position exactly.
                        zoom = false;
                    }

                    // Example: with on 1, duration 2, off 1 and a timer of 3.5, the factor is (3.5
                    // - 1 - 2) / 1 = 0.5.
                    float transitionPosition = (zoomTimer - zoomTransitionOn - zoomDuration) / zoomTransitionOff;
                    cameraPosition = Vector3.SmoothStep(zoomPosition, zoomPreviousPosition, transitionPosition);
                    CreateLookAt();
                }
            }

            // Shaking runs after zooming so that its offset view replaces whatever view the zoom
            // step produced on the same frame.
            if (shaking)
            {
                shakeTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;

                if (shakeTimer >= shakeDuration)
                {
                    shaking = false;
                    shakeTimer = shakeDuration;
                }

                // A zero duration gives 0/0 here, and the NaN spreads into the view matrix.
                float progress = shakeTimer / shakeDuration;
                // The strength fades along a curve: at half way it is 1 - 0.25 = 0.75 of the
                // magnitude, and at the end it is 0.
                float magnitude = shakeMagnitude * (1f - progress*progress);

                shakeOffset = new Vector3(NextFloat(), NextFloat(), NextFloat()) * magnitude;

                Vector3 target = cameraPosition + cameraDirection;

                // Both the eye and the target are moved by the same offset, so the camera shifts
                // sideways without turning. The base view is left as it was, so the shake stops
                // once shaking ends.
                view = Matrix.CreateLookAt(cameraPosition + shakeOffset, target + shakeOffset, cameraUp);
            }
        }

        /// <summary>
        /// a method to create the look at matrix.
        /// </summary>
        protected void CreateLookAt()
        {
                view = Matrix.CreateLookAt(cameraPosition, cameraPosition + cameraDirection, cameraUp);
        }

        /// <summary>
        /// a method to start shaking the camera
        /// </summary>
        public void Shake(float magnitude, float duration)
        {
            // A shake that is already running is not restarted or changed; new requests are
            // ignored until it ends.
            if (!shaking)
            {
                shaking = true;
                shakeMagnitude = magnitude;
                shakeDuration = duration;
                shakeTimer = 0.0f;
            }
        }

        /// <summary>
        /// a method to start a camera zoom
        /// </summary>
        public void Zoom(Vector3 position, float transitionOn, float duration, float transitionOff)
        {
            // A zoom that is already running is not restarted; the starting position is captured
            // only once, at the start.
            if (!zoom)
            {
                zoom = true;
                zoomTransitionOn = transitionOn;
                zoomDuration = duration;
                zoomTransitionOff = transitionOff;
                zoomTimer = 0.0f;
                zoomState = ZoomState.TransitionOn;
                zoomPosition = position;
                zoomPreviousPosition = cameraPosition;
            }
        }

        /// <summary>
        /// a method to generate random floats for use with the shake method
        /// </summary>
        private float NextFloat()
        {
            // Maps NextDouble's [0, 1) range to [-1, 1), so each axis offset can go either way.
            return (float)random.NextDouble() * 2 - 1;
        }

        /// <summary>
        /// a method to handle when the orientation of the screen is changed
        /// </summary>
        public void OrientationChanged()
        {
            // The zoom's return point is reset to the current position, so a zoom in progress
            // comes back here instead.
            zoomPreviousPosition = cameraPosition;
            screenSize = new Vector2(graphicsDevice.Viewport.Width, graphicsDevice.Viewport.Height);

            float aspectRatio = screenSize.X / screenSize.Y;
            projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, aspectRatio, 1f, 100f);

            if (!zoom)
            {
                // While zooming, Update rebuilds the view itself, so it is left alone here.
                CreateLookAt();
            }
        }
    }
}
