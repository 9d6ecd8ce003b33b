/*
 * Checks gameplay rules on real puzzles through Board: each shot into a column is followed by 30
 * fixed 1/60 s frames of puzzle and block updates, then cell states are read. Other tests step a
 * particle explosion or a text popup frame by frame and check when they end. Every test uses the
 * one shared game and first restarts it to the title screen with nobody signed in and fresh game
 * data.
 */
using System;
using System.Collections;
using System.Reflection;
using Blocks_On_A_Plane;
using Microsoft.Xna.Framework;
using Xunit;

namespace BlocksOnAPlane.Tests
{
    /// <summary>
    /// The Game collection hands every test class the same GameFixture instance, and xUnit runs
    /// tests of one collection one at a time. The Restart in the constructor runs before each test,
    /// because xUnit builds a new instance of the class for every test.
    /// </summary>
    [Collection("Game")]
    public class BoardTests
    {
        readonly GameFixture game;

        public BoardTests(GameFixture game)
        {
            this.game = game;
            game.Restart();
        }

        [Fact]
        public void AShotFillsTheLineCellBelowTheLowestSolidBlockAndCompletesThePuzzle()
        {
            Board board = new Board(game, 0, 'A');

            // One shot into column 2 is expected to fill only row 1 of it. The puzzle is not
            // complete until columns 1 and 3 are also filled.
            board.Shoot(2);
            Assert.Equal(BlockState.Full, board[1, 2]);
            Assert.False(board.Puzzle.IsPuzzleCompleted());

            board.Shoot(1);
            board.Shoot(3);
            Assert.True(board.Puzzle.IsPuzzleCompleted());
            Assert.Equal(PuzzleManagerState.ZoomPuzzle, board.Puzzles.puzzleManagerState);
        }

        [Fact]
        public void AShotUnderAnEmptyCellMakesAnErrorThatReverts()
        {
            Board board = new Board(game, 0, 'A');

            board.Shoot(0);
            Assert.Equal(BlockState.Error, board[1, 0]);
            Assert.False(board.Puzzle.IsPuzzleCompleted());

            // Run(1) is 60 frames, so the error must revert to Empty within one second of game
            // time after it appears.
            board.Run(1);
            Assert.Equal(BlockState.Empty, board[1, 0]);

            // an error destroyed before it reverts goes back to empty too
            board.Shoot(0);
            // The cell is destroyed while it is still in its Error state, right after the shot, so
            // this covers destroying an error cell rather than waiting for it to revert.
            board.Puzzle.puzzleBlocks[1, 0].DestroyCurrentBlockState();
            Assert.Equal(BlockState.Empty, board[1, 0]);
        }

        [Fact]
        public void ACrumbleGivesWayAboveAFilledCellAndItsLineIsPixelBlocked()
        {
            Board board = new Board(game, 0, 'E');

            board.Shoot(2);
            Assert.Equal(BlockState.Full, board[2, 2]);
            // the crumble above has given way and left a line to fill
            Assert.Equal(BlockState.Line, board[1, 2]);
            Assert.False(board.Puzzle.IsPuzzleCompleted());
            Assert.True(board.Puzzle.PixelBlocked);
        }

        [Fact]
        public void ACrumbleStaysWhenTheCellBelowItTurnsToError()
        {
            Board board = new Board(game, 0, 'F');

            // Here the cell under the crumble becomes Error rather than Full, and the crumble at
            // row 0 must not give way.
            board.Shoot(0);
            Assert.Equal(BlockState.Error, board[1, 0]);
            Assert.Equal(BlockState.Crumble, board[0, 0]);
        }

        [Fact]
        public void AMagnetPullsAShotPassingBesideItIntoItsRow()
        {
            Board board = new Board(game, 0, 'C');

            board.Shoot(1);
            board.Shoot(3);
            Assert.Equal(BlockState.Full, board[2, 1]);
            Assert.Equal(BlockState.Full, board[2, 3]);
            Assert.True(board.Puzzle.IsPuzzleCompleted());
        }

        [Fact]
        public void AShotStoppedByTheBottomRowFillsNothing()
        {
            Board board = new Board(game, 0, 'B');

            // The shot into column 0 leaves all five rows of that column Perma, so it changed none
            // of them, and the bottom of column 1 stays Empty.
            board.Shoot(0);
            for (int row = 0; row < 5; row++)
                Assert.Equal(BlockState.Perma, board[row, 0]);
            Assert.Equal(BlockState.Empty, board[4, 1]);
        }

        [Fact]
        public void ALineShutInAboveAndBelowWithNothingBesideIsPixelBlocked()
        {
            Board board = new Board(game, 0, 'A');
            PuzzleBlock[,] blocks = board.Puzzle.puzzleBlocks;

            // column 2: perma, line, line, full; the lower line can be reached from no side
            for (int row = 2; row < 4; row++)
                blocks[row, 2] = new PuzzleBlock(blocks[row, 2].GetPosition(), BlockState.Line, board.Screen);
            Assert.False(board.Puzzle.IsPuzzleCompleted());
            Assert.False(board.Puzzle.PixelBlocked);

            // Filling row 3 leaves the line at row 2 with solid cells above and below. Only that
            // cell, not the one at row 1, must be marked blocked, and the puzzle then reports
            // PixelBlocked.
            blocks[3, 2].FillCurrentBlock(board.Blocks);
            Assert.False(board.Puzzle.IsPuzzleCompleted());
            Assert.True(board.Puzzle.PixelBlocked);
            Assert.True(blocks[2, 2].IsBlocked);
            Assert.False(blocks[1, 2].IsBlocked);
        }

        [Fact]
        public void TheDataRotationsTurnTheBoardAQuarterEachWay()
        {
            Board board = new Board(game, 0, 'B');
            Puzzle puzzle = board.Puzzle;
            PuzzleBlock topOfWall = puzzle.puzzleBlocks[0, 0];
            PuzzleBlock firstLine = puzzle.puzzleBlocks[1, 1];

            // the wall on the left becomes the top row
            puzzle.ClockwiseDataRotation();
            // Assert.Same checks object identity, so rotation moves the same PuzzleBlock objects.
            // Clockwise takes (row, column) to (column, 4 - row): (0, 0) goes to (0, 4) and (1, 1)
            // goes to (1, 3).
            Assert.Same(topOfWall, puzzle.puzzleBlocks[0, 4]);
            Assert.Same(firstLine, puzzle.puzzleBlocks[1, 3]);
            for (int column = 0; column < 5; column++)
                Assert.Equal(BlockState.Perma, board[0, column]);

            puzzle.CounterClockwiseDataRotation();
            Assert.Same(topOfWall, puzzle.puzzleBlocks[0, 0]);
            Assert.Same(firstLine, puzzle.puzzleBlocks[1, 1]);

            // Counter-clockwise takes (row, column) to (4 - column, row), so from the start
            // position the top of the wall lands at (4, 0).
            puzzle.CounterClockwiseDataRotation();
            Assert.Same(topOfWall, puzzle.puzzleBlocks[4, 0]);
            for (int column = 0; column < 5; column++)
                Assert.Equal(BlockState.Perma, board[4, column]);
        }

        ParticleExplosion Explosion(int life, int roundTime, int particlesPerRound, int maxParticles)
        {
            ScreenManager screenManager = game.ScreenManager;
            return new ParticleExplosion(screenManager.GraphicsDevice, Vector3.Zero, life, roundTime,
                particlesPerRound, maxParticles, screenManager.TextureManager.ParticleColorsTexture,
                new ParticleSettings(), screenManager.BasicEffect);
        }

        [Fact]
        public void AParticleExplosionDiesAfterItsLifeAndItsParticles()
        {
            ParticleExplosion explosion = Explosion(200, 50, 10, 30);

            // One frame is 1/60 s of game time.
            explosion.Update(Board.Frame);
            Assert.False(explosion.IsDead());

            // After 13 frames in all, about 0.22 s of game time, the explosion must still be
            // alive.
            for (int i = 0; i < 12; i++)
                explosion.Update(Board.Frame);
            Assert.False(explosion.IsDead());

            // After 73 frames, about 1.22 s of game time, the explosion must be dead.
            for (int i = 0; i < 60; i++)
                explosion.Update(Board.Frame);
            Assert.True(explosion.IsDead());
        }

        [Fact]
        public void ParticlesShowForTheLifeTheExplosionIsGiven()
        {
            // as the level clear's fireworks: all the particles at once
            ParticleExplosion explosion = Explosion(2000, 0, 300, 300);

            // 90 frames is 1.5 s of game time. All 300 particles must still be present then.
            for (int i = 0; i < 90; i++)
                explosion.Update(Board.Frame);
            // The private field is read by name. If it is renamed, GetField returns null and the
            // test fails with a NullReferenceException rather than a failed assertion.
            IList particles = (IList)typeof(ParticleExplosion)
                .GetField("particles", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(explosion);
            Assert.Equal(300, particles.Count);
        }

        [Fact]
        public void ATextPopupBecomesInactiveAfterItsTime()
        {
            TextPopup popup = new TextPopup(game.Screen<TitleScreen>(), "Hello", 1.0f);

            // half a second on, one second shown, half a second off
            for (int i = 0; i < 110; i++)
                popup.Update(Board.Frame);
            // 110 frames is about 1.83 s, still short of the 2.0 s the three phases add up to.
            Assert.True(popup.isActive);

            // 15 more frames bring the total to 125, about 2.08 s, past 2.0 s. The margin of a few
            // frames keeps float rounding in the summed frame times from deciding the result.
            for (int i = 0; i < 15; i++)
                popup.Update(Board.Frame);
            Assert.False(popup.isActive);
        }
    }
}
