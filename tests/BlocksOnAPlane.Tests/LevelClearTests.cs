/*
 * Clears puzzles through the shared game fixture and checks the records, medals, awardments and
 * unblockables that clearing writes to the save data, and where the clear screen's buttons lead.
 * Clear reuses the gameplay screen already on the stack or adds one, then pushes a
 * LevelClearScreen for the result. Some tests read the records with no frames run after it.
 * Records sit at level * 6 plus the sub-level's place, so 0 'C' is index 2 and 30 'A' is index
 * 180, the first Bonus puzzle of the 186.
 */
using System;
using System.IO;
using Blocks_On_A_Plane;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace BlocksOnAPlane.Tests
{
    [Collection("Game")]
    public class LevelClearTests
    {
        readonly GameFixture game;

        /// <summary>
        /// Restarting and resetting the save data before each test keeps records and unlocks left
        /// by another test of the shared fixture out of the results here.
        /// </summary>
        public LevelClearTests(GameFixture game)
        {
            this.game = game;
            game.Restart();
            game.ScreenManager.SaveLoadManager.InitializeGameData();
        }

        SaveGameData Data
        {
            get { return game.ScreenManager.SaveLoadManager.SaveGameData; }
        }

        /// <summary>
        /// Clears a puzzle as the gameplay screen does when the puzzle is done.
        /// </summary>
        GameplayScreen Clear(int level, char subLevel, int moves, double seconds)
        {
            // Reusing the screen lets a second clear in one test act on the same gameplay screen.
            GameplayScreen play = game.Screen<GameplayScreen>();
            if (play == null)
            {
                play = new GameplayScreen(level, subLevel);
                game.ScreenManager.AddScreen(play, PlayerIndex.One);
            }
            game.ScreenManager.AddScreen(new LevelClearScreen(level, subLevel, TimeSpan.FromSeconds(seconds), moves, 0, 0, moves), PlayerIndex.One);
            return play;
        }

        [Fact]
        public void ClearingAPuzzleSavesItsRecordsAndNextPlaysTheFollowingOne()
        {
            // Signing in player one and setting up its data device lets this clear reach the save
            // file.
            Guide.ShowSignIn(1, false);
            game.ScreenManager.SaveLoadManager.InitializeDataDevice(PlayerIndex.One);
            GameplayScreen play = Clear(0, 'A', 6, 1.5);
            game.Frames(90);

            LevelData record = game.ScreenManager.SaveLoadManager.GetLevelData(0, 'A');
            Assert.Equal(6, record.Moves);
            Assert.Equal(TimeSpan.FromSeconds(1.5).Ticks, record.TimeSpan);
            // 6 moves in 1.5 seconds meets both gold targets of 1A: 6 moves and 6 × 0.3 = 1.8
            // seconds.
            Assert.Equal(1, record.Stars);
            Assert.Equal(Medal.Gold, record.MoveMedal);
            Assert.Equal(Medal.Gold, record.TimeMedal);
            // Smooth Moves and Finger Frenzy
            Assert.True(Data.Awardments[0]);
            Assert.True(Data.Awardments[1]);

            // signed in, the records reach the save file
            game.ScreenManager.SaveLoadManager.InitializeDataDevice(PlayerIndex.One);
            Assert.Equal(6, game.ScreenManager.SaveLoadManager.GetLevelData(0, 'A').Moves);

            game.Press(Keys.Enter);
            Assert.Null(game.Screen<LevelClearScreen>());
            // Next, which is selected first, closes the clear screen and moves the same gameplay
            // screen on to B.
            Assert.Equal('B', play.GetCurrentSubLevel());
        }

        [Fact]
        public void ReplayRestartsAndQuitReturnsToThePuzzlePages()
        {
            Clear(0, 'A', 6, 1.5);
            game.Frames(90);
            game.Press(Keys.Right);
            game.Press(Keys.Enter, 0);
            Assert.Null(game.Screen<LevelClearScreen>());
            // One step right is Replay, which keeps the gameplay screen and sets its puzzle to
            // restart.
            Assert.Equal(PuzzleManagerState.RestartPuzzle, PlayTests.Part<PuzzleManager>(game.Screen<GameplayScreen>()).puzzleManagerState);

            Clear(0, 'A', 6, 1.5);
            game.Frames(90);
            game.Press(Keys.Right);
            game.Press(Keys.Right);
            game.Press(Keys.Enter);
            Assert.Null(game.Screen<GameplayScreen>());
            Assert.NotNull(game.Screen<PuzzleMenuScreen>());
        }

        [Theory]
        // puzzle A of each level is solved in 6 moves: gold 6, silver 10, bronze 18; times 0.3,
        // 0.6 and 0.9 seconds a move of those
        [InlineData(1, 6, 1.8, Medal.Gold, Medal.Gold)]
        [InlineData(2, 10, 6.0, Medal.Silver, Medal.Silver)]
        [InlineData(3, 18, 16.2, Medal.Bronze, Medal.Bronze)]
        [InlineData(4, 19, 16.3, Medal.None, Medal.None)]
        public void MedalsFollowTheTargetsOfThePuzzle(int level, int moves, double seconds, Medal movesMedal, Medal timeMedal)
        {
            // Each row sits exactly on a target, for example 10 × 0.6 = 6.0 seconds for silver, so
            // equalling a target earns it. 19 moves and 16.3 seconds are just past bronze and earn
            // none.
            Clear(level, 'A', moves, seconds);

            Assert.Equal(movesMedal, Data.LevelData[level * 6].MoveMedal);
            Assert.Equal(timeMedal, Data.LevelData[level * 6].TimeMedal);
        }

        [Fact]
        public void OnlyABetterTimeOrFewerMovesReplaceARecord()
        {
            Clear(0, 'C', 10, 5);
            // Moves and time are kept apart: the record takes 8 moves from this clear and keeps
            // the 5 seconds of the first.
            Clear(0, 'C', 8, 9);
            Assert.Equal(8, Data.LevelData[2].Moves);
            Assert.Equal(TimeSpan.FromSeconds(5).Ticks, Data.LevelData[2].TimeSpan);

            Clear(0, 'C', 12, 3);
            Assert.Equal(8, Data.LevelData[2].Moves);
            Assert.Equal(TimeSpan.FromSeconds(3).Ticks, Data.LevelData[2].TimeSpan);
            // 12 moves improve only the time, and the 8-move record keeps its silver move medal.
            Assert.Equal(Medal.Silver, Data.LevelData[2].MoveMedal);
        }

        [Fact]
        public void AwardmentsComeWithLevelsAndTiersAndGoldMedals()
        {
            for (int i = 1; i < 60; i++)
            {
                // A move count in place of the -1 default marks a puzzle cleared. With 0A cleared
                // below, indexes 0 to 59 are all of Apprentice, and only level 1's six puzzles
                // carry a star.
                Data.LevelData[i].Moves = 20;
                Data.LevelData[i].Stars = i < 6 ? 1 : 0;
            }
            Clear(0, 'A', 20, 60);
            // Training Wheels Off: all of level 1; Pixel Apprentice: all of Apprentice
            Assert.True(Data.Awardments[2]);
            Assert.True(Data.Awardments[4]);
            Assert.False(Data.Awardments[5]);
            Assert.False(Data.Awardments[8]);

            for (int i = 0; i < 93; i++)
                Data.LevelData[i].MoveMedal = Medal.Gold;
            Clear(30, 'A', 20, 60);
            // Finding God's Algorithm: gold moves on half of the puzzles; Pixel Blocked Immune
            // needs all of Bonus
            Assert.True(Data.Awardments[8]);
            Assert.False(Data.Awardments[10]);
            Assert.False(Data.Awardments[7]);

            for (int i = 0; i < 186; i++)
            {
                Data.LevelData[i].Moves = 20;
                Data.LevelData[i].TimeMedal = Medal.Gold;
            }
            // Every puzzle is now cleared with a gold time medal, and this clear raises awardments
            // 7, 9 and 11 at once.
            Clear(30, 'B', 20, 0.1);
            Assert.True(Data.Awardments[7]);
            Assert.True(Data.Awardments[9]);
            Assert.True(Data.Awardments[11]);
        }

        [Fact]
        public void MedalCountsUnlockTheUnblockables()
        {
            // records that a slow clear does not replace
            for (int i = 0; i < 186; i++)
            {
                // One move and one tick beat the 100 moves and 600 seconds of the clears below, so
                // those clears only rerun the unlock checks.
                Data.LevelData[i].Moves = 1;
                Data.LevelData[i].TimeSpan = 1;
            }
            for (int i = 0; i < 59; i++)
                Data.LevelData[i].MoveMedal = Medal.Bronze;
            // 59 medals are one short; the sixtieth, added next, opens the first unblockable.
            Clear(0, 'A', 100, 600);
            Assert.Equal(CheckBox.Locked, Data.Unlockables[0]);

            Data.LevelData[59].MoveMedal = Medal.Bronze;
            Clear(0, 'A', 100, 600);
            Assert.Equal(CheckBox.Empty, Data.Unlockables[0]);
            Assert.Equal(CheckBox.Locked, Data.Unlockables[1]);

            for (int i = 0; i < 60; i++)
                Data.LevelData[i].TimeMedal = Medal.Bronze;
            // The 60 time medals bring the total to 120 and open the second.
            Clear(0, 'A', 100, 600);
            Assert.Equal(CheckBox.Empty, Data.Unlockables[1]);

            // Bonus has 6 puzzles: 6 and 12 medals
            for (int i = 180; i < 186; i++)
                Data.LevelData[i].MoveMedal = Medal.Bronze;
            // Only index 6 opens, so the 120 Apprentice medals do not count toward the Bonus
            // unblockables.
            Clear(30, 'A', 100, 600);
            Assert.Equal(CheckBox.Empty, Data.Unlockables[6]);
            Assert.Equal(CheckBox.Locked, Data.Unlockables[7]);
        }

        [Fact]
        public void NextAfterTheLastTrialPuzzleOpensThePurchasePrompt()
        {
            // 4F is the last trial puzzle. With trial mode on, Next opens a message box over the
            // clear screen and the sub-level stays F.
            GameplayScreen play = Clear(4, 'F', 6, 10);
            game.Frames(90);
            game.Press(Keys.Enter);

            Assert.NotNull(game.Screen<MessageBoxScreen>());
            Assert.NotNull(game.Screen<LevelClearScreen>());
            Assert.Equal('F', play.GetCurrentSubLevel());
        }

        [Fact]
        public void NextAfterATiersLastPuzzleShowsTheTiersStatistics()
        {
            GameplayScreen play = Clear(30, 'F', 6, 10);
            game.Frames(90);
            // Trial mode is off only for this press so the trial gate does not answer Next. The
            // finally restores it for the other tests of the shared fixture.
            Guide.IsTrialMode = false;
            try
            {
                game.Press(Keys.Enter, 60);
            }
            finally
            {
                Guide.IsTrialMode = true;
            }
            Assert.NotNull(game.Screen<InGameStatisticsInfoScreen>());

            game.Press(Keys.Enter);
            Assert.Null(game.Screen<GameplayScreen>());
            Assert.NotNull(game.Screen<PuzzleMenuScreen>());
        }
    }
}
