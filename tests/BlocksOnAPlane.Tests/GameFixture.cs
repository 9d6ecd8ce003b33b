using System;
using System.IO;
using System.Linq;
using Blocks_On_A_Plane;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace BlocksOnAPlane.Tests
{
    /// <summary>
    /// One real game for the whole run (its title screen hooks the sign-in events once a process),
    /// driven frame by frame, with its saves in a folder of its own.
    /// </summary>
    public class GameFixture : IDisposable
    {
        public readonly SteppedGame Game;
        public readonly string SaveFolder;

        public GameFixture()
        {
            SaveFolder = Path.Combine(Path.GetTempPath(), "BlocksOnAPlaneTests" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", SaveFolder);

            Game = new SteppedGame();
            Game.RunOneFrame();
        }

        public ScreenManager ScreenManager
        {
            get { return Game.Components.OfType<ScreenManager>().Single(); }
        }

        public GameScreen[] Screens
        {
            get { return ScreenManager.GetScreens(); }
        }

        public T Screen<T>() where T : GameScreen
        {
            return Screens.OfType<T>().LastOrDefault(s => !s.IsExiting);
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Game.Step();
        }

        /// <summary>
        /// Hands a key press to the screen that has the input, as the screen manager does, then
        /// lets the transitions run.
        /// </summary>
        public void Press(Keys key, int frames = 40)
        {
            GameScreen screen = Screens.Last(s => !s.IsExiting &&
                (s.ScreenState == ScreenState.TransitionOn || s.ScreenState == ScreenState.Active));
            screen.HandleInput(Input(key));
            Frames(frames);
        }

        public static InputState Input(params Keys[] keys)
        {
            InputState input = new InputState();
            input.CurrentKeyboardState = new KeyboardState(keys);
            return input;
        }

        /// <summary>
        /// Back to the title screen with nobody signed in and no game data.
        /// </summary>
        public void Restart()
        {
            Gamer.SignedInGamers[PlayerIndex.One] = null;
            ScreenManager.SaveLoadManager.InitializeGameData();
            LoadingScreen.Load(ScreenManager, false, null, new TitleScreen());
            Frames(40);
        }

        public void Dispose()
        {
            Game.Dispose();
            if (Directory.Exists(SaveFolder))
                Directory.Delete(SaveFolder, true);
        }
    }

    /// <summary>
    /// The game with frames of a fixed 1/60 s of game time, however fast the machine draws them.
    /// </summary>
    public class SteppedGame : Blocks_On_A_Plane.BlocksOnAPlane
    {
        readonly GameTime gameTime = new GameTime(TimeSpan.Zero, Board.Frame.ElapsedGameTime);

        public void Step()
        {
            gameTime.TotalGameTime += gameTime.ElapsedGameTime;
            FrameworkDispatcher.Update();
            Update(gameTime);
            if (BeginDraw())
            {
                Draw(gameTime);
                EndDraw();
            }
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
