using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Blocks_On_A_Plane
{
    /// <summary>
    /// Sets the gamepads' vibration motors and stops them once their duration has passed.
    /// </summary>
    public class VibrationManager : GameComponent
    {
        /// <summary>
        /// Seconds of vibration left on each gamepad.
        /// </summary>
        static readonly float[] timeLeft = new float[4];

        public VibrationManager(Game game)
            : base(game)
        {
        }

        public static void Vibrate(PlayerIndex playerIndex, float leftMotor, float rightMotor, float duration)
        {
            GamePad.SetVibration(playerIndex, leftMotor, rightMotor);
            timeLeft[(int)playerIndex] = duration;
        }

        public override void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            for (int i = 0; i < timeLeft.Length; i++)
            {
                if (timeLeft[i] > 0)
                {
                    timeLeft[i] -= elapsed;

                    if (timeLeft[i] <= 0)
                        GamePad.SetVibration((PlayerIndex)i, 0, 0);
                }
            }

            base.Update(gameTime);
        }
    }
}
