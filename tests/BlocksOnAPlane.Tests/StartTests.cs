/*
 * Starts the game from the title through the shared fixture and checks the first screens, the
 * sign-in paths, and saving and loading of the save data. The constructor only restarts the game
 * and does not reset the save data. Two tests go through sign-in, and the last sets up its own
 * data device.
 */
using System.IO;
using System.Linq;
using Blocks_On_A_Plane;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace BlocksOnAPlane.Tests
{
    [Collection("Game")]
    public class StartTests
    {
        readonly GameFixture game;

        public StartTests(GameFixture game)
        {
            this.game = game;
            game.Restart();
        }

        [Fact]
        public void TheGameStartsOnTheTitleOverTheBackground()
        {
            Assert.Equal(new[] { typeof(BackgroundScreen), typeof(TitleScreen) },
                game.Screens.Select(s => s.GetType()));
            Assert.NotNull(game.ScreenManager.MenuFont);
            // One preview texture for each of the 186 puzzles.
            Assert.Equal(186, game.ScreenManager.TextureManager.PuzzlePreview.Length);
            // the frames drew the whole scene through both effects
            game.Frames(2);
        }

        [Fact]
        public void SigningInAtTheTitleLeadsToTheMainMenuWithSaving()
        {
            game.Press(Keys.Enter);
            // Nobody is signed in yet, so Start at the title first asks to sign in.
            Assert.NotNull(game.Screen<MessageBoxScreen>());

            // A signs in, which brings a new title; Start there goes on to the main menu
            game.Press(Keys.Enter);
            Assert.NotNull(Gamer.SignedInGamers[PlayerIndex.One]);
            Assert.Null(game.Screen<MainMenuScreen>());
            Assert.NotNull(game.Screen<TitleScreen>());

            game.Press(Keys.Enter);
            Assert.NotNull(game.Screen<MainMenuScreen>());
            Assert.True(game.ScreenManager.SaveLoadManager.IsInitialized);

            game.ScreenManager.SaveLoadManager.DoSaveGame();
            Assert.True(File.Exists(Path.Combine(game.SaveFolder, "BlocksOnAPlane", "SaveGameOne.xml")));
        }

        [Fact]
        public void CancellingTheSignInPlaysWithoutSaving()
        {
            game.Press(Keys.Enter);
            game.Press(Keys.Escape);

            Assert.Null(Gamer.SignedInGamers[PlayerIndex.One]);
            Assert.NotNull(game.Screen<MainMenuScreen>());
            // The data is still set up, so play goes on; saving just writes nothing.
            Assert.True(game.ScreenManager.SaveLoadManager.IsInitialized);

            string saves = Path.Combine(game.SaveFolder, "BlocksOnAPlane");
            // The folder is removed first so the check below sees only what this save would write.
            if (Directory.Exists(saves))
                Directory.Delete(saves, true);
            game.ScreenManager.SaveLoadManager.DoSaveGame();
            Assert.False(Directory.Exists(saves));
        }

        [Fact]
        public void SaveDataStartsAtItsDefaultsAndSurvivesALoad()
        {
            SaveLoadManager manager = game.ScreenManager.SaveLoadManager;
            manager.InitializeDataDevice(PlayerIndex.Two);

            Assert.All(manager.SaveGameData.LevelData, level =>
            {
                Assert.Equal(-1, level.Moves);
                Assert.Equal(Medal.None, level.MoveMedal);
                Assert.Equal(Medal.None, level.TimeMedal);
            });
            Assert.Equal(12, manager.SaveGameData.Awardments.Length);
            Assert.All(manager.SaveGameData.Unlockables, u => Assert.Equal(CheckBox.Locked, u));
            Assert.Equal(ControllerType.TypeA, manager.SaveGameData.ControllerType);

            // Index 1 * 6 + 2 is level 1, sub-level C, as GetLevelData reads it back below.
            manager.SaveGameData.LevelData[1 * 6 + 2].Moves = 9;
            manager.SaveGameData.Awardments[3] = true;
            manager.SaveGameData.Unlockables[0] = CheckBox.Checked;
            manager.SaveGameData.MusicVolume = 0.3f;
            manager.DoSaveGame();

            // Resetting in memory proves that the later 9 comes from the saved file.
            manager.InitializeGameData();
            Assert.Equal(-1, manager.GetLevelData(1, 'C').Moves);

            manager.InitializeDataDevice(PlayerIndex.Two);
            Assert.Equal(9, manager.GetLevelData(1, 'C').Moves);
            Assert.True(manager.SaveGameData.Awardments[3]);
            Assert.Equal(CheckBox.Checked, manager.SaveGameData.Unlockables[0]);
            Assert.Equal(0.3f, manager.SaveGameData.MusicVolume);
            // the loaded choices take effect
            Assert.Equal("Textures/NightTime", game.ScreenManager.TextureManager.SkyBackground.Name);
        }
    }
}
