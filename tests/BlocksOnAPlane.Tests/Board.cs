using System;
using Blocks_On_A_Plane;
using Microsoft.Xna.Framework;

namespace BlocksOnAPlane.Tests
{
    /// <summary>
    /// A puzzle, its shots and its HUD joined as the gameplay screen joins them, on a gameplay
    /// screen of the running game, updated frame by frame without the rest of the game.
    /// </summary>
    class Board
    {
        public static readonly GameTime Frame = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1.0 / 60));

        public readonly GameScreen Screen;
        public readonly PuzzleManager Puzzles;
        public readonly BlockManager Blocks;
        public readonly HudManager Hud;

        public Board(GameFixture game, int level, char subLevel)
        {
            Screen = new GameplayScreen(level, subLevel);
            game.ScreenManager.AddScreen(Screen, PlayerIndex.One);

            Puzzles = new PuzzleManager(Screen, level, subLevel);
            Blocks = new BlockManager(Screen);
            Hud = new HudManager(Screen);
        }

        public Puzzle Puzzle
        {
            get { return Puzzles.GetActivePuzzle(); }
        }

        public BlockState this[int row, int column]
        {
            get { return Puzzle.puzzleBlocks[row, column].GetCurrentBlockState(); }
        }

        /// <summary>
        /// Shoots a block up the given column of the board and lets it land.
        /// </summary>
        public void Shoot(int column)
        {
            Blocks.AddShot(new Vector3(column - (Puzzle.TotalColumns - 1) / 2, 2, 0), ShotState.Create);
            Run(0.5f);
        }

        public void Run(float seconds)
        {
            for (int i = 0; i < seconds * 60; i++)
            {
                Puzzles.Update(Frame, Blocks, Hud);
                Blocks.Update(Frame, Puzzles, Hud);
            }
        }
    }
}
