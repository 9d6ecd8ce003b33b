/*
 * Plays puzzles through the shared game fixture, by key presses and by calling HandleInput
 * directly. It checks moves, block states, restarts and the pause and popup screens. Play adds a
 * GameplayScreen and runs 40 frames. Part<T> reaches the screen's private puzzle manager, HUD and
 * target by their field types, and State reads one block of the active puzzle.
 */
using System.Linq;
using System.Reflection;
using Blocks_On_A_Plane;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace BlocksOnAPlane.Tests
{
    [Collection("Game")]
    public class PlayTests
    {
        readonly GameFixture game;

        public PlayTests(GameFixture game)
        {
            this.game = game;
            game.Restart();
            game.ScreenManager.SaveLoadManager.InitializeGameData();
        }

        GameplayScreen Play(int level, char subLevel)
        {
            GameplayScreen play = new GameplayScreen(level, subLevel);
            game.ScreenManager.AddScreen(play, PlayerIndex.One);
            game.Frames(40);
            return play;
        }

        /// <summary>
        /// Single requires exactly one private instance field of type T. Adding a second field of
        /// that type, or removing the only one, makes every caller throw.
        /// </summary>
        internal static T Part<T>(GameplayScreen play)
        {
            return (T)typeof(GameplayScreen).GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                .Single(f => f.FieldType == typeof(T)).GetValue(play);
        }

        static BlockState State(GameplayScreen play, int row, int column)
        {
            return Part<PuzzleManager>(play).GetActivePuzzle().puzzleBlocks[row, column].GetCurrentBlockState();
        }

        [Fact]
        public void PlayingAPuzzleWithTheKeysCompletesItAndClearsTheLevel()
        {
            GameplayScreen play = Play(0, 'B');

            foreach (Keys key in new[] { Keys.PageUp, Keys.Space, Keys.Left, Keys.Space, Keys.Right, Keys.Right, Keys.Space })
                game.Press(key);
            // Each of the seven keys counts as a move, turns and strafes as well as shots.
            Assert.Equal(7, Part<HudManager>(play).GetMovesCount());

            game.Frames(120);
            Assert.Equal(PuzzleManagerState.PausePuzzle, Part<PuzzleManager>(play).puzzleManagerState);
            Assert.NotNull(game.Screen<LevelClearScreen>());
            Assert.Equal(7, game.ScreenManager.SaveLoadManager.GetLevelData(0, 'B').Moves);
        }

        [Fact]
        public void TheAvatarStaysInsideTheBoardAndEveryMoveCounts()
        {
            GameplayScreen play = Play(0, 'A');

            foreach (Keys key in new[] { Keys.Left, Keys.Left, Keys.Left })
                game.Press(key);
            game.Press(Keys.Space, 20);

            // the third strafe is refused at the edge, so the shot lands in the first column
            Assert.Equal(BlockState.Error, State(play, 1, 0));
            // The count is two strafes and one shot; the refused strafe is not counted.
            Assert.Equal(3, Part<HudManager>(play).GetMovesCount());

            // HandleInput is called without running frames, so the board is still turning when X
            // arrives.
            play.HandleInput(GameFixture.Input(Keys.Z));
            Assert.True(Part<PuzzleManager>(play).GetActivePuzzle().IsRotating);
            // no second turn while the board is turning
            play.HandleInput(GameFixture.Input(Keys.X));
            // Z is counted and X refused: 3 + 1 = 4.
            Assert.Equal(4, Part<HudManager>(play).GetMovesCount());
        }

        [Fact]
        public void TheTargetLineJoinsTheAvatarToTheTarget()
        {
            GameplayScreen play = Play(0, 'A');
            Target target = Part<Target>(play);
            BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Instance;
            // Scale then translation places the line. The unit line's ends at y = -0.5 and 0.5 map
            // to half a unit above the avatar and 0.2 below the target.
            Matrix line = (Matrix)typeof(Target).GetField("worldLineScale", hidden).GetValue(target) *
                (Matrix)typeof(Target).GetField("worldLineTranslation", hidden).GetValue(target);
            Vector3 avatar = (Vector3)typeof(GameplayScreen).GetProperty("AvatarPosition", hidden).GetValue(play);

            Assert.Equal(avatar.Y + 0.5f, Vector3.Transform(new Vector3(0, -0.5f, 0), line).Y, 3);
            Assert.Equal(target.Position.Y - 0.2f, Vector3.Transform(new Vector3(0, 0.5f, 0), line).Y, 3);
        }

        [Fact]
        public void ControllerTypesAssignTheButtonsDifferently()
        {
            GameplayScreen play = Play(0, 'A');

            // Type A: A shoots, the right trigger turns the board
            play.HandleInput(Pad(Buttons.A));
            // Each Pad state holds one button on player one's pad; the two calls give one shot and
            // one turn.
            play.HandleInput(Pad(Buttons.RightTrigger));
            Assert.Equal(2, Part<HudManager>(play).GetMovesCount());
            Assert.True(Part<PuzzleManager>(play).GetActivePuzzle().IsRotating);

            // The frames let the turn finish, so IsRotating below reflects only the Type B input.
            game.Frames(60);
            game.ScreenManager.SaveLoadManager.SaveGameData.ControllerType = ControllerType.TypeB;

            // Type B: A does nothing, the right trigger shoots
            play.HandleInput(Pad(Buttons.A));
            Assert.Equal(2, Part<HudManager>(play).GetMovesCount());
            play.HandleInput(Pad(Buttons.RightTrigger));
            Assert.Equal(3, Part<HudManager>(play).GetMovesCount());
            Assert.False(Part<PuzzleManager>(play).GetActivePuzzle().IsRotating);
        }

        static InputState Pad(Buttons button)
        {
            InputState input = new InputState();
            // Only player one's current pad state is set; everything else is left as a new
            // InputState holds it.
            input.CurrentGamePadStates[0] = new GamePadState(new GamePadThumbSticks(), new GamePadTriggers(),
                new GamePadButtons(button), new GamePadDPad());
            return input;
        }

        [Fact]
        public void BackRestartsThePuzzle()
        {
            GameplayScreen play = Play(0, 'A');

            game.Press(Keys.Space);
            // The shot turns block (1, 2) from Line, its start state, to Full.
            Assert.Equal(BlockState.Full, State(play, 1, 2));

            game.Press(Keys.Back, 90);
            Assert.Equal(BlockState.Line, State(play, 1, 2));
            Assert.Equal(0, Part<HudManager>(play).GetMovesCount());
            Assert.Equal(PuzzleManagerState.Active, Part<PuzzleManager>(play).puzzleManagerState);

            // a time penalty larger than the time so far leaves the clock at zero
            Part<HudManager>(play).AddTimerPopup(Vector3.Zero, -10);
            Assert.Equal(System.TimeSpan.Zero, Part<HudManager>(play).GetTotalTime());
        }

        [Fact]
        public void APixelBlockedBoardSaysSoAndCountsIt()
        {
            GameplayScreen play = Play(0, 'E');

            // One shot is enough to block 0E. The save data counts it and sets its awardment
            // within these 60 frames.
            game.Press(Keys.Space, 60);
            Assert.True(Part<PuzzleManager>(play).GetActivePuzzle().PixelBlocked);
            Assert.Equal(1, game.ScreenManager.SaveLoadManager.SaveGameData.PixelBlocked);
            Assert.True(game.ScreenManager.SaveLoadManager.SaveGameData.Awardments[(int)Awardment.PixelBlocked]);

            game.Press(Keys.Back, 90);
            Assert.False(Part<PuzzleManager>(play).GetActivePuzzle().PixelBlocked);
            // Restarting clears the blocked flag and puts block (1, 2) back to Crumble, this
            // puzzle's start state for it.
            Assert.Equal(BlockState.Crumble, State(play, 1, 2));
        }

        [Fact]
        public void ThePauseMenuPausesResumesRestartsAndQuits()
        {
            GameplayScreen play = Play(0, 'A');
            game.Press(Keys.Space);

            // Escape opens the pause menu over play. The shot before it leaves something for the
            // restart below to undo.
            game.Press(Keys.Escape);
            Assert.NotNull(game.Screen<PauseMenuScreen>());
            Assert.True(game.ScreenManager.IsGameplayPaused);

            // Resume
            game.Press(Keys.Enter);
            Assert.Null(game.Screen<PauseMenuScreen>());
            Assert.False(game.ScreenManager.IsGameplayPaused);

            // Options opens the sound and controls menu over the game
            game.Press(Keys.Escape);
            game.Press(Keys.Down);
            game.Press(Keys.Down);
            game.Press(Keys.Enter);
            Assert.NotNull(game.Screen<PauseOptionsMenuScreen>());
            // Escape closes only the options menu; the pause menu stays open for the next choice.
            game.Press(Keys.Escape);

            // Restart Puzzle
            game.Press(Keys.Up);
            // From Options, one step up reaches the restart item, so the order is Resume, Restart,
            // Options.
            game.Press(Keys.Enter, 90);
            Assert.Null(game.Screen<PauseMenuScreen>());
            Assert.Equal(BlockState.Line, State(play, 1, 2));

            // Quit, confirmed, goes back to the puzzle pages
            game.Press(Keys.Escape);
            game.Press(Keys.Up);
            // The first Enter picks Quit and opens the confirmation; the second confirms.
            game.Press(Keys.Enter);
            game.Press(Keys.Enter);
            Assert.Null(game.Screen<GameplayScreen>());
            Assert.NotNull(game.Screen<PuzzleMenuScreen>());
        }

        [Fact]
        public void ThePuzzleInfoAndControlsPopupsPausePlay()
        {
            Play(0, 'A');

            game.Press(Keys.Tab);
            Assert.NotNull(game.Screen<PuzzleInfoPopupScreen>());
            Assert.True(game.ScreenManager.IsGameplayPaused);
            game.Press(Keys.Escape);
            Assert.Null(game.Screen<PuzzleInfoPopupScreen>());
            Assert.False(game.ScreenManager.IsGameplayPaused);

            game.Press(Keys.F1);
            Assert.NotNull(game.Screen<ControllerScreenPopup>());
            Assert.True(game.ScreenManager.IsGameplayPaused);
            game.Press(Keys.Escape);
            Assert.False(game.ScreenManager.IsGameplayPaused);
        }
    }
}
