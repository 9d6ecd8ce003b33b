/*
 * Walks the menus with the keyboard through the shared game fixture. It checks which screen each
 * choice opens and what the option screens write to the save data, textures and volumes. MainMenu
 * and Open push screens and run 40 frames before any key, and Press sends keys one at a time in
 * order. Level reads the private level field of a PuzzleInfoScreen by reflection, so renaming that
 * field breaks these tests at run time.
 */
using System;
using System.Reflection;
using Blocks_On_A_Plane;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace BlocksOnAPlane.Tests
{
    [Collection("Game")]
    public class MenuTests
    {
        readonly GameFixture game;

        /// <summary>
        /// Each test restarts the shared fixture and resets the save data, so tiers and
        /// unblockables start locked.
        /// </summary>
        public MenuTests(GameFixture game)
        {
            this.game = game;
            game.Restart();
            game.ScreenManager.SaveLoadManager.InitializeGameData();
        }

        SaveGameData Data
        {
            get { return game.ScreenManager.SaveLoadManager.SaveGameData; }
        }

        void MainMenu()
        {
            LoadingScreen.Load(game.ScreenManager, false, PlayerIndex.One, new TitleScreen(), new MainMenuScreen());
            game.Frames(40);
        }

        void Open(GameScreen screen)
        {
            game.ScreenManager.AddScreen(screen, PlayerIndex.One);
            game.Frames(40);
        }

        void Press(params Keys[] keys)
        {
            foreach (Keys key in keys)
                game.Press(key);
        }

        static int Level(PuzzleInfoScreen screen)
        {
            // GetField returns null for a missing field, so a rename surfaces here as a
            // NullReferenceException.
            return (int)typeof(PuzzleInfoScreen).GetField("level", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen);
        }

        [Fact]
        public void PuzzlesLeadThroughTheApprenticePagesAndTheTutorialToPlay()
        {
            MainMenu();
            Press(Keys.Enter, Keys.Enter);
            Assert.NotNull(game.Screen<PuzzleMenuScreen>());

            Press(Keys.Enter);
            // Level 0 is the puzzle shown as 1A.
            Assert.Equal(0, Level(game.Screen<PuzzleInfoScreen>()));

            // Play on 1A shows the controller first
            Press(Keys.Enter);
            Assert.NotNull(game.Screen<TutorialControllerScreen>());
            Press(Keys.Enter);
            Assert.Equal(0, game.Screen<GameplayScreen>().GetCurrentLevel());
        }

        [Fact]
        public void ThePuzzlePagesTurnAndTrialPuzzlesPastLevelFiveAskForPurchase()
        {
            Open(new PuzzleMenuScreen(Difficulty.Apprentice));
            // PageUp turns one page forward, to level 1.
            Press(Keys.PageUp, Keys.Enter);
            Assert.Equal(1, Level(game.Screen<PuzzleInfoScreen>()));

            // Each part restarts so the earlier menu and info screens are gone.
            game.Restart();
            Open(new PuzzleMenuScreen(4, 'F'));
            Press(Keys.Enter);
            Assert.NotNull(game.Screen<PuzzleInfoScreen>());

            game.Restart();
            // Level index 5, shown as 6, is past the trial, so its first puzzle asks for purchase
            // instead of opening.
            Open(new PuzzleMenuScreen(5, 'A'));
            Press(Keys.Enter);
            Assert.Null(game.Screen<PuzzleInfoScreen>());
            Assert.NotNull(game.Screen<MessageBoxScreen>());

            // nobody is signed in to buy, so A offers to sign in instead
            Press(Keys.Enter);
            Assert.NotNull(game.Screen<MessageBoxScreen>());
        }

        [Fact]
        public void ATierOpensOnceHalfTheTierBeforeIsCleared()
        {
            // 29 cleared Apprentice puzzles are one short of half of its 60, so the second tier
            // stays shut.
            for (int i = 0; i < 29; i++)
                Data.LevelData[i].Moves = 10;
            Open(new DifficultyMenuScreen());

            Press(Keys.Down, Keys.Enter);
            Assert.NotNull(game.Screen<MessageBoxScreen>());
            Assert.Null(game.Screen<PuzzleMenuScreen>());

            // The tier check reads the data on each press, so marking the thirtieth puzzle cleared
            // and trying again opens the tier.
            Data.LevelData[29].Moves = 10;
            Press(Keys.Escape, Keys.Enter);
            Assert.NotNull(game.Screen<PuzzleMenuScreen>());
        }

        [Fact]
        public void TheSoundSlidersStepATenthWithinTheirBounds()
        {
            Open(new SoundOptionsScreen());

            Press(Keys.Right);
            Assert.Equal(1f, SoundEffect.MasterVolume);
            Press(Keys.Left);
            // Comparisons are to 3 decimals, as 0.9 reached by stepping tenths need not equal 0.9f
            // exactly.
            Assert.Equal(0.9f, SoundEffect.MasterVolume, 3);
            Assert.Equal(0.9f, Data.SFXVolume, 3);

            MediaPlayer.Volume = 0.05f;
            // Down moves to the music slider. From 0.05, a tenth down is clamped to 0 rather than
            // going negative.
            Press(Keys.Down, Keys.Left);
            Assert.Equal(0f, MediaPlayer.Volume);
            Assert.Equal(0f, Data.MusicVolume);
        }

        [Fact]
        public void TheControllerTypeSwitchesBothWays()
        {
            Open(new ControllerOptionsScreen());

            Press(Keys.Right);
            Assert.Equal(ControllerType.TypeB, Data.ControllerType);
            // the second controller's image is drawn where the first one was
            Color[] image = new Color[1], scene = new Color[1];
            game.ScreenManager.TextureManager.Controller.GetData(0, new Rectangle(0, 0, 1, 1), image, 0, 1);
            RenderTarget2D target = (RenderTarget2D)typeof(ScreenManager)
                .GetField("sceneRenderTarget", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game.ScreenManager);
            // A single pixel is compared, which checks where the new image is placed, not the
            // whole picture.
            target.GetData(0, new Rectangle(640, 390, 1, 1), scene, 0, 1);
            Assert.Equal(image[0], scene[0]);
            Press(Keys.PageDown);
            Assert.Equal(ControllerType.TypeA, Data.ControllerType);
        }

        [Fact]
        public void UnblockablesToggleOnlyWhenUnlockedAndSkiesAndSkinsExcludeEachOther()
        {
            Open(new UnblockableScreen());
            TextureManager textures = game.ScreenManager.TextureManager;

            Press(Keys.Enter);
            Assert.Equal(CheckBox.Locked, Data.Unlockables[0]);

            // As the asserts below show, indexes 0 and 1 set the sky and 2 and 3 set the player
            // texture. All four are unlocked here.
            for (int i = 0; i < 4; i++)
                Data.Unlockables[i] = CheckBox.Empty;
            Press(Keys.Enter);
            Assert.Equal(CheckBox.Checked, Data.Unlockables[0]);
            Assert.Equal("Textures/NightTime", textures.SkyBackground.Name);

            Press(Keys.Down, Keys.Enter);
            Assert.Equal(CheckBox.Checked, Data.Unlockables[1]);
            // Checking the second sky unchecks the first, so only one sky is chosen at a time.
            Assert.Equal(CheckBox.Empty, Data.Unlockables[0]);
            Assert.Equal("Textures/SunriseSunset", textures.SkyBackground.Name);

            Press(Keys.Down, Keys.Enter, Keys.Down, Keys.Enter);
            // Index 2 is checked and then cleared when index 3 is checked.
            Assert.Equal(CheckBox.Empty, Data.Unlockables[2]);
            Assert.Equal(CheckBox.Checked, Data.Unlockables[3]);
            Assert.Equal("Textures/MadNinja", textures.PlayerTexture.Name);

            Press(Keys.Enter);
            // Unchecking the only chosen skin falls back to the default player texture.
            Assert.Equal(CheckBox.Empty, Data.Unlockables[3]);
            Assert.Equal("Textures/PlayerTexture", textures.PlayerTexture.Name);
        }

        [Theory]
        [InlineData(new[] { Keys.Down, Keys.Enter }, typeof(OptionsScreen))]
        [InlineData(new[] { Keys.Down, Keys.Enter, Keys.Enter }, typeof(SoundOptionsScreen))]
        [InlineData(new[] { Keys.Down, Keys.Enter, Keys.Down, Keys.Enter }, typeof(ControllerScreen))]
        [InlineData(new[] { Keys.Down, Keys.Down, Keys.Enter }, typeof(ControllerOptionsScreen))]
        [InlineData(new[] { Keys.Up, Keys.Up, Keys.Up, Keys.Enter, Keys.Enter }, typeof(UnblockableScreen))]
        [InlineData(new[] { Keys.Up, Keys.Up, Keys.Up, Keys.Enter, Keys.Down, Keys.Enter }, typeof(AwardmentScreen))]
        [InlineData(new[] { Keys.Up, Keys.Up, Keys.Up, Keys.Enter, Keys.Down, Keys.Down, Keys.Enter }, typeof(GameStatScreen))]
        [InlineData(new[] { Keys.Up, Keys.Up, Keys.Enter, Keys.Enter }, typeof(StatisticsInfoScreen))]
        public void EachScreenIsReachedFromTheMainMenu(Keys[] keys, Type screen)
        {
            MainMenu();
            Press(keys);
            // The last entry of Screens is the topmost screen, the one the keys reached.
            Assert.IsType(screen, game.Screens[game.Screens.Length - 1]);
            // it draws as the player sees it
            game.Frames(2);
        }
    }
}
