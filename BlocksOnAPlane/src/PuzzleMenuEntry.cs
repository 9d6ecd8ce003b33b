/*
 * Draws one puzzle tile in a level select menu: the label at the entry's position, then a 160 by
 * 160 box below it holding the puzzle preview. Below the box are a star and two medal icons, read
 * from the saved data for the tile's level and sub level. That data is fetched on every draw, so
 * the tile always shows current results. When pressed, the box, preview and label shift onto the
 * shadow while the star and medals stay put.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Blocks_On_A_Plane
{
    class PuzzleMenuEntry : MenuEntry
    {
        #region Fields

        /// <summary>
        /// Half of Width, so the tile is centred horizontally on position.
        /// </summary>
        private const int hPad = 80;
        private const int vPad = 80;
        private const int hPreviewPad = 70;
        private const int vPreviewPad = 70;
        private const int hMedalPad = 20;
        private const int vMedalPad = 20;
        private const int hStarPad = 23;
        private const int vStarPad = 23;
        /// <summary>
        /// The tile starts this far below position, which leaves the label above it.
        /// </summary>
        private const int textPad = 20;
        private const int shadowPad = 7;
        private const int previewPad = 10;
        private const int medalPad = 10;
        private const int starPad = 13;
        private const int starXOffset = 0;

        private int level;
        private char subLevel;

        public int Level
        {
            get { return level; }
        }
        public char SubLevel
        {
            get { return subLevel; }
        }
        public static int Width
        {
            get { return 160; }
        }
        public static int Height
        {
            get { return 160; }
        }

        #endregion

        public PuzzleMenuEntry(string text, int level, char subLevel)
            : base(text)
        {
            this.level = level;
            this.subLevel = subLevel;
        }

        #region Update and Draw

        public override void Draw(MenuScreen screen, bool isSelected, GameTime gameTime)
        {
            // Selected labels turn yellow and scale by 1.2, and either colour fades with the
            // screen's transition alpha.
            Color color = isSelected ? Color.Yellow : Color.DarkSlateGray;
            float scale = isSelected ? 1 + 0.2f : 1;

            // Looked up by level and sub level; its Stars, MoveMedal and TimeMedal choose the
            // icons drawn below.
            LevelData levelData = screen.ScreenManager.SaveLoadManager.GetLevelData(level, subLevel);

            // Modify the alpha to fade text out during transitions.
            color *= screen.TransitionAlpha;

            ScreenManager screenManager = screen.ScreenManager;
            SpriteBatch spriteBatch = screenManager.SpriteBatch;
            SpriteFont spriteFont = screenManager.MenuFont;
            Vector2 origin = new Vector2(spriteFont.MeasureString(text).X / 2, spriteFont.MeasureString(text).Y / 2);

            // Worked example for position (400, 100): tile (320, 120, 160, 160), shadow at (327,
            // 127), preview (330, 130, 140, 140), star (327, 273, 46, 46), left medal (380, 280,
            // 40, 40) and right medal (430, 280, 40, 40).
            menuEntryRectangle = new Rectangle(
                 (int)position.X - hPad,
                 (int)position.Y + textPad,
                 Width,
                 Height);

            Rectangle shadowRectangle = new Rectangle(
                (int)position.X - hPad + shadowPad,
                (int)position.Y + textPad + shadowPad,
                Width,
                Height);

            // The preview is inset by previewPad on every side, so it is 140 by 140 inside the
            // 160-pixel tile.
            Rectangle previewRectangle = new Rectangle(
                 (int)position.X - hPreviewPad,
                 (int)position.Y + textPad + previewPad,
                 Width - 2 * previewPad,
                 Height - 2 * previewPad);

            // The star and medal rows are measured from position.Y plus Height, not from the
            // tile's bottom, which lies textPad lower. Changing textPad therefore moves the tile
            // but not these icons.
            Rectangle starImageRectangle = new Rectangle(
                 (int)position.X - 60 - starPad,
                 (int)position.Y + Height + starPad,
                 46,
                 46);

            Rectangle leftMedalImageRectangle = new Rectangle(
                 (int)position.X - hMedalPad,
                 (int)position.Y + Height + vMedalPad,
                 40,
                 40);

            Rectangle rightMedalImageRectangle = new Rectangle(
                 (int)position.X + hMedalPad + medalPad,
                 (int)position.Y + Height + vMedalPad,
                 40,
                 40);

            if (isPressed)
            {
                // Only the box, preview and label move when pressed; the star and medal rectangles
                // are already built and stay where they are.
                menuEntryRectangle = shadowRectangle;
                previewRectangle.X += shadowPad;
                previewRectangle.Y += shadowPad;
                position += new Vector2(shadowPad, shadowPad);
            }

            spriteBatch.Draw(screenManager.blankTexture, shadowRectangle, screenManager.ColorSettings.ButtonShadow);

            if (isSelected)
            {
                spriteBatch.Draw(screenManager.blankTexture, menuEntryRectangle, screenManager.ColorSettings.MenuEntrySelected);
            }
            else
            {
                spriteBatch.Draw(screenManager.blankTexture, menuEntryRectangle, screenManager.ColorSettings.MenuEntry);
            }

            spriteBatch.Draw(screenManager.TextureManager.GetPuzzlePreview(level, subLevel), previewRectangle, Color.White);

            // Zero stars draws the sad star and one star draws the happy star; any other count
            // draws nothing here.
            switch (levelData.Stars)
            {
                case 0: spriteBatch.Draw(screenManager.TextureManager.SadStar, starImageRectangle, Color.White); break;
                case 1: spriteBatch.Draw(screenManager.TextureManager.HappyStar, starImageRectangle, Color.White); break;
                default: break;
            }

            Medal movesMedal = levelData.MoveMedal;
            switch (movesMedal)
            {
                case Medal.Gold: spriteBatch.Draw(screenManager.TextureManager.GoldMoves, leftMedalImageRectangle, Color.White); break;
                case Medal.Silver: spriteBatch.Draw(screenManager.TextureManager.SilverMoves, leftMedalImageRectangle, Color.White); break;
                case Medal.Bronze: spriteBatch.Draw(screenManager.TextureManager.BronzeMoves, leftMedalImageRectangle, Color.White); break;
                // Medal.None still draws an empty placeholder, so only values outside these four
                // leave the slot blank.
                case Medal.None: spriteBatch.Draw(screenManager.TextureManager.NoMedalMoves, leftMedalImageRectangle, Color.White); break;
                default: break;
            }

            Medal timeMedal = levelData.TimeMedal;
            switch (timeMedal)
            {
                case Medal.Gold: spriteBatch.Draw(screenManager.TextureManager.GoldTime, rightMedalImageRectangle, Color.White); break;
                case Medal.Silver: spriteBatch.Draw(screenManager.TextureManager.SilverTime, rightMedalImageRectangle, Color.White); break;
                case Medal.Bronze: spriteBatch.Draw(screenManager.TextureManager.BronzeTime, rightMedalImageRectangle, Color.White); break;
                case Medal.None: spriteBatch.Draw(screenManager.TextureManager.NoMedalTime, rightMedalImageRectangle, Color.White); break;
                default: break;
            }

            spriteBatch.DrawString(spriteFont, text, position, color, 0,
                origin, scale, SpriteEffects.None, 0);
        }

        #endregion

    }
}
