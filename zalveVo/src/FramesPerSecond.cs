using System;
using Microsoft.Xna.Framework;

namespace zalveVo
{
    /// <summary>
    /// a FramesPerSecond component counts how many games frames are displayed in a second.
    /// </summary>
    public class FramesPerSecond : DrawableGameComponent
    {
        /// <summary>
        /// the number of frames that were counted in the selected time interval.
        /// </summary>
        int frameCount = 0;

        /// <summary>
        /// the average number of frames that are displayed in a second.
        /// </summary>
        float framesPerSecond = 0;

        /// <summary>
        /// the time since the last update of the framesPerSecond.
        /// </summary>
        float timeSinceLastUpdate = 0;

        /// <summary>
        /// the length at which the framesPerSecond property is updated expressed in seconds.
        /// </summary>
        float updateInterval = 1.0f;

        /// <summary>
        /// a constructor for a framesPerSecond component
        /// </summary>
        /// <param name="game">the game to use the component in</param>
        /// <param name="synchWithVerticalRetrace">set to true if you want to synch the game with vertical retrace</param>
        /// <param name="isFixedTimeStep">set to true in you want a fixed time step</param>
        /// <param name="targetElapsedTime">the target time that the game should take to process one frame (1/60 equals 60 frames per second)</param>
        public FramesPerSecond(Game game, bool synchWithVerticalRetrace, bool isFixedTimeStep, TimeSpan targetElapsedTime)
          : base(game)
        {
            // retrieve a reference to the configured GraphicsDeviceManager
            GraphicsDeviceManager gdm = (GraphicsDeviceManager)Game.Services.
              GetService(typeof(IGraphicsDeviceManager));

            // synchronize with the monitors refresh rate if requested
            gdm.SynchronizeWithVerticalRetrace = synchWithVerticalRetrace;

            // use a fixed time step if requested
            Game.IsFixedTimeStep = isFixedTimeStep;

            // set the target time for one frame
            Game.TargetElapsedTime = targetElapsedTime;
        }

        /// <summary>
        /// Sealed so that derived components cannot change how frames are counted.
        /// </summary>
        public sealed override void Initialize()
        {
            base.Initialize();
        }

        public sealed override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        public sealed override void Draw(GameTime gameTime)
        {
            // Counting in Draw measures frames that are actually drawn, which can be fewer than
            // updates when the game runs slowly with a fixed time step.
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            frameCount++;
            timeSinceLastUpdate += elapsed;
            // Example: 61 frames over 1.02 seconds gives about 59.8 frames per second; the extra
            // 0.02 seconds carries over into the next period.
            if (timeSinceLastUpdate > updateInterval)
            {
                // update the framesPerSecond variable
                // frameCount = number of frames in timeSinceLastUpdate seconds
                framesPerSecond = frameCount / timeSinceLastUpdate;
                // reset for next averaging period
                frameCount = 0;
                // adjust timeSinceLastUpdate
                timeSinceLastUpdate -= updateInterval;
            }
            // The base class Draw is still called so that DrawableGameComponent keeps its normal
            // behaviour.
            base.Draw(gameTime);
        }
    }
}
