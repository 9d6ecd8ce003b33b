/*
 * Steers a Camera in six degrees of freedom from the first gamepad, changing the position,
 * direction and up vectors that the base class keeps. Each Update reads the sticks, shoulder
 * buttons and triggers, scales every change by elapsed seconds, and then rebuilds the view matrix.
 * Translation and rotation use the camera's current axes, so the controls act relative to where
 * the camera faces. The base Update runs last, so an active zoom or shake applied there takes
 * precedence over this frame's result.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace zalveVo
{
    /// <summary>
    /// a camera that moves around with 6 degrees of freedom
    /// </summary>
    public class FreeRoamCamera : Camera
    {
        /// <summary>
        /// Movement rate in world units per second at full stick or trigger deflection.
        /// </summary>
        private float speed = 3f;

        /// <summary>
        /// constructor for when the default perspective projection is ok
        /// </summary>
        public FreeRoamCamera(GraphicsDevice graphicsDevice, Vector3 pos, Vector3 target, Vector3 up)
            : base(graphicsDevice, pos, target, up)
        {
        }

        /// <summary>
        /// a method to update the camera from the first gamepad.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Frame time in seconds, which makes motion depend on time rather than frame rate.
            float timeDifference = (float)gameTime.ElapsedGameTime.TotalSeconds;

            float leftY = GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y;
            float leftX = GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X;
            float rightY = GamePad.GetState(PlayerIndex.One).ThumbSticks.Right.Y;
            float rightX = GamePad.GetState(PlayerIndex.One).ThumbSticks.Right.X;
            float leftTrigger = GamePad.GetState(PlayerIndex.One).Triggers.Left;
            float rightTrigger = GamePad.GetState(PlayerIndex.One).Triggers.Right;
            
                //change position
                if (leftY > 0)
                {
                    // When cameraDirection has unit length, full deflection at 1/60 s moves 3 × 1
                    // × 1/60 = 0.05 units per frame.
                    cameraPosition += cameraDirection * speed * (float)Math.Abs(leftY) * timeDifference;
                }
                if (leftY < 0)
                {
                    cameraPosition -= cameraDirection * speed * (float)Math.Abs(leftY) * timeDifference;
                }
                if (leftX > 0)
                {
                    // With up (0,1,0) and direction (0,0,-1), Cross(up, direction) is (-1,0,0),
                    // which points left, so a positive X subtracts it and moves right.
                    cameraPosition -= Vector3.Cross(cameraUp, cameraDirection) * speed * (float)Math.Abs(leftX) * timeDifference;
                }
                if (leftX < 0)
                {
                    cameraPosition += Vector3.Cross(cameraUp, cameraDirection) * speed * (float)Math.Abs(leftX) * timeDifference;
                }

                //change direction
                if (rightX > 0)
                {
                    // Yaw about the up vector at up to PiOver4 radians per second, which is about
                    // 0.013 radians per frame at 60 fps.
                    Matrix rot = Matrix.CreateFromAxisAngle(cameraUp, -MathHelper.PiOver4 * (float)Math.Abs(rightX) * timeDifference);
                    cameraDirection = Vector3.Transform(cameraDirection, rot);
                }
                if (rightX < 0)
                {
                    Matrix rot = Matrix.CreateFromAxisAngle(cameraUp, MathHelper.PiOver4 * (float)Math.Abs(rightX) * timeDifference);
                    cameraDirection = Vector3.Transform(cameraDirection, rot);
                }
                if (rightY > 0)
                {
                    // Pitch about the sideways axis; up is rotated together with direction to keep
                    // the two aligned.
                    Matrix rot = Matrix.CreateFromAxisAngle(Vector3.Cross(cameraUp, cameraDirection), -MathHelper.PiOver4 * (float)Math.Abs(rightY) * timeDifference);
                    cameraDirection = Vector3.Transform(cameraDirection, rot);
                    cameraUp = Vector3.Transform(cameraUp, rot);
                }
                if (rightY < 0)
                {
                    Matrix rot = Matrix.CreateFromAxisAngle(Vector3.Cross(cameraUp, cameraDirection), MathHelper.PiOver4 * (float)Math.Abs(rightY) * timeDifference);
                    cameraDirection = Vector3.Transform(cameraDirection, rot);
                    cameraUp = Vector3.Transform(cameraUp, rot);
                }

                //change roll
                if (GamePad.GetState(PlayerIndex.One).Buttons.LeftShoulder == ButtonState.Pressed)
                {
                    // Roll turns only the up vector around the viewing direction, at PiOver4
                    // radians per second while held.
                    Matrix rot = Matrix.CreateFromAxisAngle(cameraDirection, -MathHelper.PiOver4 * timeDifference);
                    cameraUp = Vector3.Transform(cameraUp, rot);
                }
                if (GamePad.GetState(PlayerIndex.One).Buttons.RightShoulder == ButtonState.Pressed)
                {
                    Matrix rot = Matrix.CreateFromAxisAngle(cameraDirection, MathHelper.PiOver4 * timeDifference);
                    cameraUp = Vector3.Transform(cameraUp, rot);
                }

                //change position
                if (leftTrigger > 0)
                {
                    // Triggers move the camera along its own up vector, not along the world Y
                    // axis.
                    cameraPosition -= cameraUp * speed * (float)Math.Abs(leftTrigger) * timeDifference;
                }
                if (rightTrigger > 0)
                {
                    cameraPosition += cameraUp * speed * (float)Math.Abs(rightTrigger) * timeDifference;
                }

                // Rebuilds the view from the updated vectors before the base class applies any
                // zoom or shake.
                CreateLookAt();
                base.Update(gameTime);
        }
    }
}
