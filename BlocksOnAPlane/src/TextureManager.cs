#region File Description
//-----------------------------------------------------------------------------
// TextureManager.cs
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System.Threading;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

#endregion

namespace Blocks_On_A_Plane
{
    /// <summary>
    /// A class that loads, stores and contains all texture assets.
    /// </summary>
    public class TextureManager
    {
        #region Fields

        // The ScreenManager, used for extension methods and loading.
        private ScreenManager screenManager;

        // Gameplay related textures.
        private Texture2D arrow;
        private Texture2D bronzeMoves;
        private Texture2D bronzeTime;
        private Texture2D[] clouds;
        private Texture2D checkBoxLocked;
        private Texture2D checkBoxEmpty;
        private Texture2D checkBoxChecked;
        private Texture2D crumbleBlock;
        private Texture2D crumbleBlockExplode;
        private Texture2D errorBlock;
        private Texture2D errorParticles;
        private Texture2D emptyBlock;
        private Texture2D[] floatingPuzzles;
        private Texture2D goldMoves;
        private Texture2D goldTime;
        private Texture2D happyStar;
        private Texture2D[] levelBackgroundsLeft;
        private Texture2D[] levelBackgroundsRight;
        private Texture2D locked;
        private Texture2D magnetBlock;
        private Texture2D magnetBlockPopup;
        private Texture2D noMedalMoves;
        private Texture2D noMedalTime;
        private Texture2D particleColorsTexture;
        private Texture2D permaBlock;
        private Texture2D pixelBlocked;
        private Texture2D puzzleBoundary;
        private Texture2D puzzleBoundaryError;
        private Texture2D[] puzzlePreview;
        private Texture2D sadStar;
        private Texture2D silverMoves;
        private Texture2D silverTime;
        private Texture2D sliderStrip;
        private Texture2D target;
        private Texture2D targetLine;
        private Texture2D standardTargetLine;
        private Texture2D wiseOwlTargetLine;
        private Texture2D madNinjaTargetLine;
        private Texture2D podingtonBearTargetLine;
        private Texture2D delightfulDragonTargetLine;
        private Texture2D title;

        // Environmental textures.
        private Texture2D blueSkyBackground;
        private Texture2D nightTime;
        private Texture2D sunriseSunset;

        // Player textures.
        private Texture2D skyBackground;
        private Texture2D playerTexture;
        private Texture2D playerHeart;
        private Texture2D wiseOwl;
        private Texture2D madNinja;
        private Texture2D podingtonBear;
        private Texture2D delightfulDragon;
        private Texture2D wingTexture;
        private Texture2D wiseOwlWing;
        private Texture2D madNinjaWing;
        private Texture2D podingtonBearWing;
        private Texture2D delightfulDragonWing;
        private Texture2D playerWingTexture;
        private Texture2D standardBlock;
        private Texture2D wiseOwlBlock;
        private Texture2D madNinjaBlock;
        private Texture2D podingtonBearBlock;
        private Texture2D delightfulDragonBlock;
        private Texture2D shotBlock;

        // Button icons.
        private Texture2D buttonA;
        private Texture2D buttonB;
        private Texture2D controller;
        private Texture2D leftTrigger;
        private Texture2D rightTrigger;

        #endregion

        #region Properties

        // Return the arrow icon.
        public Texture2D Arrow
        {
            // The getters hand out the shared texture instances. Callers should not dispose them.
            get { return arrow; }
        }

        // Return the bronze moves icon.
        public Texture2D BronzeMoves
        {
            get { return bronzeMoves; }
        }

        // Return the bronze time icon.
        public Texture2D BronzeTime
        {
            get { return bronzeTime; }
        }

        // Return the cloud textures.
        public Texture2D[] Clouds
        {
            get { return clouds; }
        }

        // Return the checkbox locked texture.
        public Texture2D CheckBoxLocked
        {
            get { return checkBoxLocked; }
        }

        // Return the checkbox empty texture.
        public Texture2D CheckBoxEmpty
        {
            get { return checkBoxEmpty; }
        }

        // Return the checkbox checked-texture.
        public Texture2D CheckBoxChecked
        {
            get { return checkBoxChecked; }
        }

        // Return the crumble block texture.
        public Texture2D CrumbleBlock
        {
            get { return crumbleBlock; }
        }

        // Return the successful crumble block texture.
        public Texture2D CrumbleBlockExplode
        {
            get { return crumbleBlockExplode; }
        }

        // Return the error block texture.
        public Texture2D ErrorBlock
        {
            get { return errorBlock; }
        }

        // Return the error particles texture.
        public Texture2D ErrorParticles
        {
            get { return errorParticles; }
        }

        // Return the empty block texture.
        public Texture2D EmptyBlock
        {
            get { return emptyBlock; }
        }

        // Return the floating puzzles textures.
        public Texture2D[] FloatingPuzzles
        {
            get { return floatingPuzzles; }
        }

        // Return the gold moves icon.
        public Texture2D GoldMoves
        {
            get { return goldMoves; }
        }

        // Return the gold time icon.
        public Texture2D GoldTime
        {
            get { return goldTime; }
        }

        // Return the happy star icon.
        public Texture2D HappyStar
        {
            get { return happyStar; }
        }

        // Return the level background textures.
        public Texture2D[] LevelBackgroundsLeft
        {
            get { return levelBackgroundsLeft; }
        }

        // Return the level background textures.
        public Texture2D[] LevelBackgroundsRight
        {
            get { return levelBackgroundsRight; }
        }

        // Return the lock icon.
        public Texture2D Lock
        {
            get { return locked; }
        }

        // Return the magnet block texture.
        public Texture2D MagnetBlock
        {
            get { return magnetBlock; }
        }

        // Return the popup magnet block texture.
        public Texture2D MagnetBlockPopup
        {
            get { return magnetBlockPopup; }
        }

        // Return the no medal moves icon.
        public Texture2D NoMedalMoves
        {
            get { return noMedalMoves; }
        }

        // Return the no medal time icon.
        public Texture2D NoMedalTime
        {
            get { return noMedalTime; }
        }

        // Return the particle color texture.  This color grid is used to save having to get
        // color data in the Blocks class.  Since this information is needed repeatedly, it
        // can cause a lot of unnecessary overhead, since we are only looking for 5 colors.
        public Texture2D ParticleColorsTexture
        {
            // Reading the colours once from this small grid avoids calling GetData every time a
            // particle colour is needed.
            get { return particleColorsTexture; }
        }

        // Return the permament block texture.
        public Texture2D PermaBlock
        {
            get { return permaBlock; }
        }

        // Return the pixel blocked texture.
        public Texture2D PixelBlocked
        {
            get { return pixelBlocked; }
        }

        // Return the puzzle boundary texture.
        public Texture2D PuzzleBoundary
        {
            get { return puzzleBoundary; }
        }

        // Return the puzzle boundary error texture.
        public Texture2D PuzzleBoundaryError
        {
            get { return puzzleBoundaryError; }
        }

        // Return the preview textures.
        public Texture2D[] PuzzlePreview
        {
            get { return puzzlePreview; }
        }

        // Return the sad star icon.
        public Texture2D SadStar
        {
            get { return sadStar; }
        }

        // Return the silver moves icon.
        public Texture2D SilverMoves
        {
            get { return silverMoves; }
        }

        // Return the silver time icon.
        public Texture2D SilverTime
        {
            get { return silverTime; }
        }

        // Return the slider strip texture.
        public Texture2D SliderStrip
        {
            get { return sliderStrip; }
        }

        // Return the target texture.
        public Texture2D Target
        {
            get { return target; }
        }

        // Return the target line texture.
        public Texture2D TargetLine
        {
            // This field, along with PlayerTexture, PlayerWingTexture and ShotBlock, changes
            // whenever RefreshPlayerTexture runs. Callers that keep a reference will hold on to
            // the old skin.
            get { return targetLine; }
        }

        // Return the title.
        public Texture2D Title
        {
            get { return title; }
        }

        // Return the sky background.
        public Texture2D SkyBackground
        {
            // This changes with RefreshSkyTexture, so read it each frame rather than caching it.
            get { return skyBackground; }
        }

        // Return the player texture.
        public Texture2D PlayerTexture
        {
            get { return playerTexture; }
        }

        // Return the wing texture.
        public Texture2D WingTexture
        {
            get { return wingTexture; }
        }

        // Return the player wing texture.
        public Texture2D PlayerWingTexture
        {
            get { return playerWingTexture; }
        }

        // Return the standard block texture.
        public Texture2D StandardBlock
        {
            get { return standardBlock; }
        }

        // Return the shot block texture.
        public Texture2D ShotBlock
        {
            get { return shotBlock; }
        }

        // Return the Xbox button a texture.
        public Texture2D ButtonA
        {
            get { return buttonA; }
        }

        // Return the Xbox button b texture.
        public Texture2D ButtonB
        {
            get { return buttonB; }
        }

        // Return the Xbox controller texture.
        public Texture2D Controller
        {
            get { return controller; }
        }

        // Return the Xbox left trigger texture.
        public Texture2D LeftTrigger
        {
            get { return leftTrigger; }
        }

        // Return the Xbox right trigger texture.
        public Texture2D RightTrigger
        {
            get { return rightTrigger; }
        }
        #endregion

        /// <summary>
        /// Construction loads every asset at once, so the ScreenManager's Game and GraphicsDevice
        /// must already be ready when this runs.
        /// </summary>
        public TextureManager(ScreenManager screenManager)
        {
            // Set the ScreenManager instance variable, to allow the TextureManager
            // to load textures.
            this.screenManager = screenManager;

            // Initialize the components.
            Initialize();
        }

        #region Public methods

        // Initialize the components.
        public void Initialize()
        {
            // Load the textures.
            LoadContent();
        }

        // Load the game level textures.
        public void LoadContent()
        {
            // Load the textures.
            LoadTextures();

            // Load the level backgrounds.
            LoadLevelBackgrounds();

            // Load the preview textures.
            CreatePuzzleSilhouettes();
        }

        // Refresh the textures that correlate with LevelSelect world properties.
        public void RefreshTextures()
        {
            // These two reads of the save data are independent of each other, so they can run in
            // either order. Both need SaveLoadManager.SaveGameData to be loaded before they are
            // called.
            RefreshSkyTexture();
            RefreshPlayerTexture();
        }

        // Parse the puzzle previews and return the correct texture.
        public Texture2D GetPuzzlePreview(int level, char subLevel)
        {
            // Return the correct texture.
            return puzzlePreview[level * 6 + (subLevel - 'A')];
        }

        // Reflect the player skin in the texture.
        public void RefreshPlayerTexture()
        {
            // Unlockables 2 to 5 are skins, checked in priority order. If more than one is
            // checked, the first in this order wins. If none is checked, the default heart skin
            // and standard parts are restored. Each branch must set all four fields, or a previous
            // skin's parts would remain.
            if (screenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.WiseOwl] == CheckBox.Checked)
            {
                playerTexture = wiseOwl;
                playerWingTexture = wiseOwlWing;
                shotBlock = wiseOwlBlock;
                targetLine = wiseOwlTargetLine;
            }
            else if (screenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.MadNinja] == CheckBox.Checked)
            {
                playerTexture = madNinja;
                playerWingTexture = madNinjaWing;
                shotBlock = madNinjaBlock;
                targetLine = madNinjaTargetLine;
            }
            else if (screenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.PodingtonBear] == CheckBox.Checked)
            {
                playerTexture = podingtonBear;
                playerWingTexture = podingtonBearWing;
                shotBlock = podingtonBearBlock;
                targetLine = podingtonBearTargetLine;
            }
            else if (screenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.DelightfulDragon] == CheckBox.Checked)
            {
                playerTexture = delightfulDragon;
                playerWingTexture = delightfulDragonWing;
                shotBlock = delightfulDragonBlock;
                targetLine = delightfulDragonTargetLine;
            }
            else
            {
                playerTexture = playerHeart;
                playerWingTexture = wingTexture;
                shotBlock = standardBlock;
                targetLine = standardTargetLine;
            }
        }

        // Change the sky texture according to the save game data.
        public void RefreshSkyTexture()
        {
            // Unlockables 0 and 1 select the sky. Night takes priority over sunrise/sunset, and
            // anything else falls back to the blue gradient.
            if (screenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.NightTime] == CheckBox.Checked)
                skyBackground = nightTime;
            else if (screenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.SunriseSunset] == CheckBox.Checked)
                skyBackground = sunriseSunset;
            else
                skyBackground = blueSkyBackground;
        }
        #endregion

        #region Private methods

        // Load each texture and store them to the array.
        private void LoadTextures()
        {
            // Initialize the arrow texture.
            arrow = screenManager.Game.Content.Load<Texture2D>("Textures/RightArrow");

            // Initialize the background texture.
            blueSkyBackground = screenManager.Game.Content.Load<Texture2D>("Textures/BlueGradient");

            // Initialize the bronze medal moves texture.
            bronzeMoves = screenManager.Game.Content.Load<Texture2D>("Textures/BronzeMoves");

            // Initialize the bronze medal time texture.
            bronzeTime = screenManager.Game.Content.Load<Texture2D>("Textures/BronzeTime");

            // Initialize the Xbox A button texture.
            buttonA = screenManager.Game.Content.Load<Texture2D>("Textures/XboxControllerButtonA");

            // Initialize the Xbox B button texture.
            buttonB = screenManager.Game.Content.Load<Texture2D>("Textures/XboxControllerButtonB");

            // Initialize the checkbox locked texture.
            checkBoxLocked = screenManager.Game.Content.Load<Texture2D>("Textures/CheckBoxLocked");

            // Initialize the checkbox empty texture.
            checkBoxEmpty = screenManager.Game.Content.Load<Texture2D>("Textures/CheckBoxEmpty");

            // Initialize the checkbox checked texture.
            checkBoxChecked = screenManager.Game.Content.Load<Texture2D>("Textures/CheckBoxChecked");

            // Initialize the cloud textures.
            clouds = new Texture2D[6];
            // The cloud array index is used as the kind of sky object. The size of 6 must match
            // however many are loaded here.
            clouds[0] = screenManager.Game.Content.Load<Texture2D>("Textures/cloud");
            clouds[1] = screenManager.Game.Content.Load<Texture2D>("Textures/Airplane");
            clouds[2] = screenManager.Game.Content.Load<Texture2D>("Textures/Penguin");
            clouds[3] = screenManager.Game.Content.Load<Texture2D>("Textures/Rainbow");
            clouds[4] = screenManager.Game.Content.Load<Texture2D>("Textures/FlyingPig");
            clouds[5] = screenManager.Game.Content.Load<Texture2D>("Textures/UFO");

            // Initialize the Xbox controller texture.
            controller = screenManager.Game.Content.Load<Texture2D>("Textures/Controller");

            // Initialize the crumble block texture.
            crumbleBlock = screenManager.Game.Content.Load<Texture2D>("Textures/CrumbleBlock");

            // Initialize the crumble block explode texture.
            crumbleBlockExplode = screenManager.Game.Content.Load<Texture2D>("Textures/CrumbleBlockExplode");

            // Initialize the delightful dragon texture.
            delightfulDragon = screenManager.Game.Content.Load<Texture2D>("Textures/DelightfulDragon");

            // Initialize the delightful dragon block texture.
            delightfulDragonBlock = screenManager.Game.Content.Load<Texture2D>("Textures/DelightfulDragonBlock");

            // Initialize the delightful dragon target line texture.
            delightfulDragonTargetLine = screenManager.Game.Content.Load<Texture2D>("Textures/DelightfulDragonTargetLine");

            // Initialize the delightful dragon wing texture.
            delightfulDragonWing = screenManager.Game.Content.Load<Texture2D>("Textures/DelightfulDragonWing");

            // Initialize the empty block texture.
            emptyBlock = screenManager.Game.Content.Load<Texture2D>("Textures/EmptyBlock");

            // Initialize the error block texture.
            errorBlock = screenManager.Game.Content.Load<Texture2D>("Textures/ErrorBlock");

            // Initialize the error particles texture.
            errorParticles = screenManager.Game.Content.Load<Texture2D>("Textures/ErrorParticles");

            // Initialize the gold moves texture.
            goldMoves = screenManager.Game.Content.Load<Texture2D>("Textures/GoldMoves");

            // Initialize the gold time texture.
            goldTime = screenManager.Game.Content.Load<Texture2D>("Textures/GoldTime");

            // Initialize the happy star texture.
            happyStar = screenManager.Game.Content.Load<Texture2D>("Textures/HappyStar");

            // Initialize the Xbox left trigger texture.
            leftTrigger = screenManager.Game.Content.Load<Texture2D>("Textures/XboxControllerLeftTrigger");

            // Initialize the lock texture.
            locked = screenManager.Game.Content.Load<Texture2D>("Textures/Lock");

            // Initialize the mad ninja texture.
            madNinja = screenManager.Game.Content.Load<Texture2D>("Textures/MadNinja");

            // Initialize the mad ninja block.
            madNinjaBlock = screenManager.Game.Content.Load<Texture2D>("Textures/MadNinjaBlock");

            // Initialize the mad ninja target line texture.
            madNinjaTargetLine = screenManager.Game.Content.Load<Texture2D>("Textures/MadNinjaTargetLine");

            // Initialize the mad ninja wing texture.
            madNinjaWing = screenManager.Game.Content.Load<Texture2D>("Textures/MadNinjaWing");

            // Initialize the magnet block texture.
            magnetBlock = screenManager.Game.Content.Load<Texture2D>("Textures/StickyBlock");

            // Initialize the magnet block popup texture.
            magnetBlockPopup = screenManager.Game.Content.Load<Texture2D>("Textures/Magnet");

            // Initialize the night time texture.
            nightTime = screenManager.Game.Content.Load<Texture2D>("Textures/NightTime");

            // Initialize the no medal moves texture.
            noMedalMoves = screenManager.Game.Content.Load<Texture2D>("Textures/NoMedalMoves");

            // Initialize the no medal time texture.
            noMedalTime = screenManager.Game.Content.Load<Texture2D>("Textures/NoMedalTime");

            // Initialize the particle colors texture.
            particleColorsTexture = screenManager.Game.Content.Load<Texture2D>("Textures/ParticleExplosion");

            // Initialize the permanent block texture.
            permaBlock = screenManager.Game.Content.Load<Texture2D>("Textures/PermaBlock");

            // Initialize the pixel blocked texture.
            pixelBlocked = screenManager.Game.Content.Load<Texture2D>("Textures/PixelBlocked");

            // Initialize the player heart texture.
            playerHeart = screenManager.Game.Content.Load<Texture2D>("Textures/PlayerTexture");

            // Initialize the podington bear texture.
            podingtonBear = screenManager.Game.Content.Load<Texture2D>("Textures/PodingtonBear");

            // Initialize the podington bear block.
            podingtonBearBlock = screenManager.Game.Content.Load<Texture2D>("Textures/PodingtonBearBlock");

            // Initialize the podington bear target line texture.
            podingtonBearTargetLine = screenManager.Game.Content.Load<Texture2D>("Textures/PodingtonBearTargetLine");

            // Initialize the podington bear wing texture.
            podingtonBearWing = screenManager.Game.Content.Load<Texture2D>("Textures/PodingtonBearWing");

            // Initialize the puzzle boundary 2D texture.
            puzzleBoundary = screenManager.Game.Content.Load<Texture2D>("Textures/PuzzleBoundary");

            // Initialize the puzzle boundary error 2D texture.
            puzzleBoundaryError = screenManager.Game.Content.Load<Texture2D>("Textures/PuzzleBoundaryError");

            // Initialize the Xbox right trigger texture.
            rightTrigger = screenManager.Game.Content.Load<Texture2D>("Textures/XboxControllerRightTrigger");

            // Initialize the sad star texture.
            sadStar = screenManager.Game.Content.Load<Texture2D>("Textures/SadStar");

            // Initilaize the sliding block texture.
            sliderStrip = screenManager.Game.Content.Load<Texture2D>("Textures/SliderStrip");

            // Initialize the silver moves texture.
            silverMoves = screenManager.Game.Content.Load<Texture2D>("Textures/SilverMoves");

            // Initialize the silver time texture.
            silverTime = screenManager.Game.Content.Load<Texture2D>("Textures/SilverTime");

            // Initialize the standard block texture.
            standardBlock = screenManager.Game.Content.Load<Texture2D>("Textures/StandardBlock");

            // Initialize the standard target line texture.
            standardTargetLine = screenManager.Game.Content.Load<Texture2D>("Textures/TargetLine");

            // Initialize the sunrise/sunset texture.
            sunriseSunset = screenManager.Game.Content.Load<Texture2D>("Textures/SunriseSunset");

            // Initialize the target texture.
            target = screenManager.Game.Content.Load<Texture2D>("Textures/Target");

            // Initialize the title texture
            title = screenManager.Game.Content.Load<Texture2D>("Textures/Title");

            // Initialize the wing texture.
            wingTexture = screenManager.Game.Content.Load<Texture2D>("Textures/Wing");

            // Initialize the wise owl texture.
            wiseOwl = screenManager.Game.Content.Load<Texture2D>("Textures/WiseOwl");

            // Initialize the wise owl wing texture.
            wiseOwlWing = screenManager.Game.Content.Load<Texture2D>("Textures/WiseOwlWing");

            // Initialize the wise owl block.
            wiseOwlBlock = screenManager.Game.Content.Load<Texture2D>("Textures/WiseOwlBlock");

            // Initialize the wise owl target line texture.
            wiseOwlTargetLine = screenManager.Game.Content.Load<Texture2D>("Textures/WiseOwlTargetLine");

            // Set the player texture, wing texture, and block texture to their default textures.
            skyBackground = blueSkyBackground;
            // These defaults apply until RefreshTextures is called, so the player and sky are
            // valid even before any save data has been read.
            playerTexture = playerHeart;
            playerWingTexture = wingTexture;
            shotBlock = standardBlock;
            targetLine = standardTargetLine;
        }

        // Load the background textures.
        private void LoadLevelBackgrounds()
        {
            // Intialize the arrays.
            levelBackgroundsLeft = new Texture2D[31];
            // There are 31 backgrounds per side, one for each level. The count must agree with the
            // level count used in CreatePuzzleSilhouettes.
            levelBackgroundsRight = new Texture2D[31];

            // Loop through each level.
            for (int i = 0; i < 31; i++)
            {
                // Initialize the background textures.
                levelBackgroundsLeft[i] = screenManager.Game.Content.Load<Texture2D>("Textures/Backgrounds/BackgroundLeft" + i);
                // Asset names are built from the loop index with no padding. For example, i = 12
                // loads "Textures/Backgrounds/BackgroundRight12".
                levelBackgroundsRight[i] = screenManager.Game.Content.Load<Texture2D>("Textures/Backgrounds/BackgroundRight" + i);
            }
        }

        // Parse each level and create a silhouette of the puzzle.
        private void CreatePuzzleSilhouettes()
        {
            // Create a new array.
            puzzlePreview = new Texture2D[186];

            // Create a new array.
            floatingPuzzles = new Texture2D[31];

            // Set the level character to 'A'.
            char subLevel = 'A';

            // Set the level index to 0.
            int level = 0;

            // Loop through all puzzle previews.
            for (int i = 0; i < 186; i++)
            {
                // Instantiate the puzzle preview level.
                puzzlePreview[i] = screenManager.Game.Content.Load<Texture2D>
                    ("Puzzles/Level" + (level + 1) + "/Level" + (level + 1) + subLevel);

                // Create a new array.
                Color[] silhouetteColors = new Color[puzzlePreview[i].Height * puzzlePreview[i].Width];
                // This array is never filled from the source image, so it starts as all-default
                // (transparent) colours. Only the recognised key colours write an opaque border
                // value into it.
                Color[] borderColors = new Color[puzzlePreview[i].Height * puzzlePreview[i].Width];

                // Initialize the puzzle color details to us.
                puzzlePreview[i].GetData<Color>(silhouetteColors);

                // Loop through the height.
                for (int j = 0; j < puzzlePreview[i].Height; j++)
                {
                    // Loop through the width.
                    for (int k = 0; k < puzzlePreview[i].Width; k++)
                    {
                        // Store the current color.
                        Color currentColor = silhouetteColors[j * puzzlePreview[i].Width + k];

                        // Set the current border color.
                        Color currentBorderColor = new Color(255, 255, 255) * 0.0f;

                        // Find the new color.
                        if (currentColor == Color.Black)
                        {
                            // Each recognised key colour in the source image is replaced by a
                            // fixed display colour. Only exact matches of pure black, red, green
                            // or blue are recoloured; any other pixel keeps its original colour in
                            // the silhouette and stays transparent in the border image.
                            currentColor = new Color(137,137,137);
                            // Every recognised cell gets the same opaque slate border colour. The
                            // border image is therefore a single-colour outline of the puzzle's
                            // filled cells, whatever their original colour.
                            currentBorderColor = new Color(47, 79, 79);
                        }
                        else if (currentColor == Color.Red)
                        {
                            // Multiplying by 0.75 scales all four channels, alpha included, so red
                            // cells become a partly transparent dark slate. On a
                            // premultiplied-alpha pipeline that is XNA's default, this gives a
                            // darker, see-through fill rather than a solid one.
                            currentColor = new Color(47, 79, 79) * 0.75f;
                            currentBorderColor = new Color(47, 79, 79);
                        }
                        else if (currentColor == Color.Green)
                        {
                            currentColor = new Color(89, 170, 78);
                            currentBorderColor = new Color(47, 79, 79);
                        }
                        else if (currentColor == Color.Blue)
                        {
                            currentColor = new Color(54, 102, 165);
                            currentBorderColor = new Color(47, 79, 79);
                        }

                        // Set the color.
                        silhouetteColors[j * puzzlePreview[i].Width + k] = currentColor;

                        // Set the border color.
                        borderColors[j * puzzlePreview[i].Width + k] = currentBorderColor;
                    }
                }

                // Assign a new instance to the puzzle preview level.
                Texture2D temp = new Texture2D(screenManager.Game.GraphicsDevice,
                    puzzlePreview[i].Width, puzzlePreview[i].Height);

                // Set the temporary level to the silhouette data.
                temp.SetData<Color>(silhouetteColors);

                // Set the next subLevel.
                subLevel++;

                // If the character is 'G'.
                if (subLevel == 'G')
                {
                    // Increase the level count and set the subLevel back to 'A'.
                    level++;
                    // Sub-levels run 'A' to 'F', six per level, so reaching 'G' rolls over to the
                    // next level. This matches the i * 6 layout used by GetPuzzlePreview. With 186
                    // previews that gives 31 levels, matching the 31 backgrounds and floating
                    // puzzles.
                    subLevel = 'A';
                }

                // Store the silhouetted texture.
                puzzlePreview[i] = temp;

                // Only create the puzzle preview once for each level.
                if (i % 6 == 0)
                {
                    // Assign a new instance to the puzzle preview level.
                    Texture2D borderTemp = new Texture2D(screenManager.Game.GraphicsDevice,
                        puzzlePreview[i].Width, puzzlePreview[i].Height);

                    // Set the temporary border to the color data.
                    borderTemp.SetData<Color>(borderColors);

                    // If we are on the first level, set the value to 0.
                    if (i == 0)
                        floatingPuzzles[i] = borderTemp;
                    else
                        // Set the color to border.
                        floatingPuzzles[i / 6] = borderTemp;
                }
            }
        }
        #endregion
    }
}
