using System;
using Microsoft.Xna.Framework;
using Xunit;

// MonoGame keeps one window and one graphics device a process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BlocksOnAPlane.Tests
{
    /// <summary>
    /// A plain game that gives library tests a GraphicsDevice.
    /// </summary>
    class TestGame : Game
    {
        public GraphicsDeviceManager Graphics;

        public TestGame()
        {
            Graphics = new GraphicsDeviceManager(this);
            Graphics.PreferredBackBufferWidth = 1280;
            Graphics.PreferredBackBufferHeight = 720;
        }

        public static GameTime Frame(float seconds)
        {
            return new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(seconds));
        }
    }
}
