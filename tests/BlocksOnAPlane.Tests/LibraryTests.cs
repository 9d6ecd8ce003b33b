/*
 * Checks the camera and frame-rate components of the zalveVo library on a TestGame, each test
 * creating and disposing its own game rather than using the shared fixture. WithCamera runs one
 * frame so the graphics device exists, then builds a camera at (0, 0, 10) looking at the origin.
 * The shake and zoom tests step the camera with TestGame.Frame, which hands Update only an elapsed
 * time.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;
using zalveVo;

namespace BlocksOnAPlane.Tests
{
    public class LibraryTests
    {
        static readonly Vector3 Position = new Vector3(0, 0, 10);

        static void WithCamera(Action<Camera> test)
        {
            using (TestGame game = new TestGame())
            {
                game.RunOneFrame();
                test(new Camera(game.GraphicsDevice, Position, Vector3.Zero, Vector3.Up));
            }
        }

        [Fact]
        public void CameraBuildsViewAndProjectionFromTheViewport()
        {
            WithCamera(camera =>
            {
                Assert.Equal(Matrix.CreateLookAt(Position, Vector3.Zero, Vector3.Up), camera.view);
                // The aspect ratio comes from the 1280 × 720 back buffer that TestGame asks for.
                Assert.Equal(Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, 1280f / 720f, 1f, 100f), camera.projection);
            });
        }

        [Fact]
        public void ShakeMovesTheViewUntilItsDurationEnds()
        {
            WithCamera(camera =>
            {
                Matrix still = camera.view;
                camera.Shake(1f, 1f);
                camera.Update(TestGame.Frame(0.25f));
                Assert.NotEqual(still, camera.view);
                Assert.Equal(Position, camera.CameraPosition);

                // the last frame of the shake has no strength left, so the view is still again
                camera.Update(TestGame.Frame(1f));
                Assert.Equal(still, camera.view);
            });
        }

        [Fact]
        public void ZoomEasesToTheTargetHoldsAndReturns()
        {
            WithCamera(camera =>
            {
                Vector3 target = new Vector3(0, 0, 4);
                // The arguments act as 1 second in, 2 held and 1 out. Halfway in, SmoothStep at
                // 0.5 puts the camera at z = 7, midway between 10 and 4.
                camera.Zoom(target, 1f, 2f, 1f);

                camera.Update(TestGame.Frame(0.5f));
                Assert.Equal(Vector3.SmoothStep(Position, target, 0.5f), camera.CameraPosition);

                camera.Update(TestGame.Frame(0.5f));
                Assert.Equal(target, camera.CameraPosition);
                // a second zoom while one runs is ignored
                camera.Zoom(Vector3.Zero, 1f, 1f, 1f);
                // This 2-second frame uses up the hold, so the next update starts the way back.
                camera.Update(TestGame.Frame(2f));
                Assert.Equal(target, camera.CameraPosition);

                camera.Update(TestGame.Frame(0.5f));
                Assert.Equal(Vector3.SmoothStep(target, Position, 0.5f), camera.CameraPosition);
                camera.Update(TestGame.Frame(5f));
                Assert.Equal(Position, camera.CameraPosition);
                Assert.Equal(Matrix.CreateLookAt(Position, Vector3.Zero, Vector3.Up), camera.view);
            });
        }

        [Fact]
        public void FramesPerSecondAppliesItsTimingSettingsToTheGame()
        {
            using (TestGame game = new TestGame())
            {
                // The settings are checked straight after Add, with no frame run.
                game.Components.Add(new FramesPerSecond(game, false, true, TimeSpan.FromSeconds(1.0 / 30.0)));
                Assert.False(game.Graphics.SynchronizeWithVerticalRetrace);
                Assert.True(game.IsFixedTimeStep);
                Assert.Equal(TimeSpan.FromSeconds(1.0 / 30.0), game.TargetElapsedTime);
            }
        }
    }
}
