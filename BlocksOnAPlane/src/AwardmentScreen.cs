/*
 * Builds a scrollable list of twelve awardment entries from the saved unlock flags and draws it
 * beneath a fixed title bar. LoadContent reads each flag in the save data and gives an unlocked
 * awardment the player texture and a locked one the lock texture, then adds the entries in display
 * order. Draw lays the entries out top to bottom from a start height shifted by the scroll offset
 * and the screen transition, and skips any that fall outside the visible band. HandleInput moves
 * that shared scroll offset with the left thumbstick, clamps it, and closes the screen on a menu
 * cancel.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;

namespace Blocks_On_A_Plane
{
    class AwardmentScreen : MenuScreen
    {
        /// <summary>
        /// Vertical gap added after each entry, on top of the measured height of its text.
        /// </summary>
        private const int awardmentSpacing = 60;
        /// <summary>
        /// Screen Y of the first entry before the scroll and transition shifts are applied.
        /// </summary>
        private const int awardmentPositionY = 200;
        /// <summary>
        /// Entries whose Y is at or beyond this value are not drawn, which cuts the list off at the
        /// bottom of the visible band.
        /// </summary>
        private const int drawYDistance = 760;

        /// <summary>
        /// Current scroll amount, added to the start height of the list; HandleInput keeps it
        /// between positionYOffsetMax and zero, so it only ever moves the list upward from its
        /// resting place.
        /// </summary>
        private float positionYOffset = 0;
        /// <summary>
        /// Lowest allowed scroll offset: at -700 the first entry starts at 200 - 700 = -500, which
        /// brings the later entries up into view.
        /// </summary>
        private float positionYOffsetMax = -700;

        public AwardmentScreen()
            : base("Awardments")
        {
            EnabledGestures = GestureType.Tap | GestureType.FreeDrag;

            AddButtonPrompt(new BackButtonPrompt(this));
        }

        public override void LoadContent()
        {
            AwardmentEntry move1; 
            
            // Each block indexes the saved awardment flags by the enum value cast to int; a set
            // flag shows the player texture as the icon, a clear one shows the lock, and the title
            // and description stay the same either way.
            if (ScreenManager.SaveLoadManager.SaveGameData.Awardments[(int)Awardment.SmoothMoves])
            {
                move1 = new AwardmentEntry(this, ScreenManager.TextureManager.PlayerTexture,
                    "Smooth Moves 5G", "Earn your first Gold Move Medal.");
            }
            else
            {
                move1 = new AwardmentEntry(this, ScreenManager.TextureManager.Lock,
                    "Smooth Moves 5G", "Earn your first Gold Move Medal.");
            }

            AwardmentEntry time1; 
            
            if (ScreenManager.SaveLoadManager.SaveGameData.Awardments[(int)Awardment.FingerFrenzy])
            {
                time1 = new AwardmentEntry(this, ScreenManager.TextureManager.PlayerTexture,
                    "Finger Frenzy 5G", "Earn your first Gold Time Medal");
            }
            else
            {
                time1 = new AwardmentEntry(this, ScreenManager.TextureManager.Lock,
                    "Finger Frenzy 5G", "Earn your first Gold Time Medal");
            }

            AwardmentEntry tut; 
            
            if (ScreenManager.SaveLoadManager.SaveGameData.Awardments[(int)Awardment.TrainingWheelsOff])
            {
                tut = new AwardmentEntry(this, ScreenManager.TextureManager.PlayerTexture,
                    "Training Wheels Off 15G", "Complete the tutorial.");
            }
            else
            {
                tut = new AwardmentEntry(this, ScreenManager.TextureManager.Lock,
                    "Training Wheels Off 15G", "Complete the tutorial.");
            }

            AwardmentEntry cookie; 
            
            if (ScreenManager.SaveLoadManager.SaveGameData.Awardments[(int)Awardment.PixelBlocked])
            {
                cookie = new AwardmentEntry(this, ScreenManager.TextureManager.PlayerTexture,
                    "Pixel Blocked! 5G", "Get Pixel Blocked!");
            }
            else
            {
                cookie = new AwardmentEntry(this, ScreenManager.TextureManager.Lock,
                    "Pixel Blocked! 5G", "Get Pixel Blocked!");
            }

            AwardmentEntry apprentice; 
            
            if (ScreenManager.SaveLoadManager.SaveGameData.Awardments[(int)Awardment.PixelApprentice])
            {
                apprentice = new AwardmentEntry(this, ScreenManager.TextureManager.PlayerTexture,
                    "Pixel Apprentice 20G", "Solve all Apprentice puzzles.");
            }
            else
            {
                apprentice = new AwardmentEntry(this, ScreenManager.TextureManager.Lock,
                    "Pixel Apprentice 20G", "Solve all Apprentice puzzles.");
            }

            AwardmentEntry artisan; 
            
            if (ScreenManager.SaveLoadManager.SaveGameData.Awardments[(int)Awardment.BlockArtisan])
            {
                artisan = new AwardmentEntry(this, ScreenManager.TextureManager.PlayerTexture,
                    "Block Artisan 20G", "Solve all Artisan puzzles.");
            }
            else
            {
                artisan = new AwardmentEntry(this, ScreenManager.TextureManager.Lock,
                    "Block Artisan 20G", "Solve all Artisan puzzles.");
            }

            AwardmentEntry master;
            
            if (ScreenManager.SaveLoadManager.SaveGameData.Awardments[(int)Awardment.JustBlocksOnAPlane])
            {
                master = new AwardmentEntry(this, ScreenManager.TextureManager.PlayerTexture,
                    "Just Blocks On A Plane 20G", "Solve all Master puzzles.");
            }
            else
            {
                master = new AwardmentEntry(this, ScreenManager.TextureManager.Lock,
                    "Just Blocks On A Plane 20G", "Solve all Master puzzles.");
            }

            AwardmentEntry bonus; 
            
            if (ScreenManager.SaveLoadManager.SaveGameData.Awardments[(int)Awardment.PixelBlockedImmune])
            {
                bonus = new AwardmentEntry(this, ScreenManager.TextureManager.PlayerTexture,
                    "Pixel Blocked Immune 10G", "Solve all Bonus puzzles.");
            }
            else
            {
                bonus = new AwardmentEntry(this, ScreenManager.TextureManager.Lock,
                    "Pixel Blocked Immune 10G", "Solve all Bonus puzzles.");
            }

            AwardmentEntry half1;
            
            if (ScreenManager.SaveLoadManager.SaveGameData.Awardments[(int)Awardment.FindingGodsAlgorithm])
            {
                half1 = new AwardmentEntry(this, ScreenManager.TextureManager.PlayerTexture,
                    "Finding God's Algorithm 25G", "Earn 50% of all Gold Move Medals.");
            }
            else
            {
                half1 = new AwardmentEntry(this, ScreenManager.TextureManager.Lock,
                    "Finding God's Algorithm 25G", "Earn 50% of all Gold Move Medals.");
            }

            AwardmentEntry half2; 
            
            if (ScreenManager.SaveLoadManager.SaveGameData.Awardments[(int)Awardment.ChasingTime])
            {
                half2 = new AwardmentEntry(this, ScreenManager.TextureManager.PlayerTexture,
                    "Chasing Time 25G", "Earn 50% of all Gold Time Medals.");
            }
            else
            {
                half2 = new AwardmentEntry(this, ScreenManager.TextureManager.Lock,
                    "Chasing Time 25G", "Earn 50% of all Gold Time Medals.");
            }

            AwardmentEntry gold1;
            
            if (ScreenManager.SaveLoadManager.SaveGameData.Awardments[(int)Awardment.OverachievingGenius])
            {
                gold1 = new AwardmentEntry(this, ScreenManager.TextureManager.PlayerTexture,
                    "Overachieving Genius 25G", "Earn Gold Move Medals for every puzzle in the game.");
            }
            else
            {
                gold1 = new AwardmentEntry(this, ScreenManager.TextureManager.Lock,
                    "Overachieving Genius 25G", "Earn Gold Move Medals for every puzzle in the game.");
            }

            AwardmentEntry gold2; 
            
            if (ScreenManager.SaveLoadManager.SaveGameData.Awardments[(int)Awardment.SleightOfHand])
            {
                gold2 = new AwardmentEntry(this, ScreenManager.TextureManager.PlayerTexture,
                    "Sleight of Hand 25G", "Earn Gold Time Medals for every puzzle in the game.");
            }
            else
            {
                gold2 = new AwardmentEntry(this, ScreenManager.TextureManager.Lock,
                    "Sleight of Hand 25G", "Earn Gold Time Medals for every puzzle in the game.");
            }

            // The order of these Add calls is the top-to-bottom order on screen, since Draw places
            // entries by their index in the list.
            MenuEntries.Add(move1);
            MenuEntries.Add(time1);
            MenuEntries.Add(tut);
            MenuEntries.Add(cookie);
            MenuEntries.Add(apprentice);
            MenuEntries.Add(artisan);
            MenuEntries.Add(master);
            MenuEntries.Add(bonus);
            MenuEntries.Add(half1);
            MenuEntries.Add(half2);
            MenuEntries.Add(gold1);
            MenuEntries.Add(gold2);
            
            base.LoadContent();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = this.ScreenManager.MenuFont;
            GraphicsDevice GraphicsDevice = ScreenManager.GraphicsDevice;

            // Layout starts at the horizontal centre; the vertical start is the fixed first-entry
            // height plus the scroll offset.
            Vector2 position = new Vector2(ScreenManager.HalfScreenWidth, awardmentPositionY + positionYOffset);

            // Squaring the transition position eases the slide: a position of 0.5 gives 0.25 of
            // the full shift, and a position of 0 gives no shift.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            // Entries slide in from below by up to 0.71 of half the screen height while
            // transitioning on, and slide out by up to twice that distance while transitioning
            // off.
            if (ScreenState == ScreenState.TransitionOn)
                position.Y += transitionOffset * ScreenManager.HalfScreenHeight * 0.71f;
            else
                position.Y += transitionOffset * ScreenManager.HalfScreenHeight * 1.42f;

            // The title's height depends only on the screen size and the transition, not on the
            // scroll offset, so the entries scroll beneath it.
            Vector2 titlePosition = new Vector2(ScreenManager.HalfScreenWidth, ScreenManager.HalfScreenHeight * 0.19f);

            Vector2 titleOrigin = new Vector2(font.MeasureString(menuTitle).X / 2, 0);

            Color titleColor = Color.White * TransitionAlpha;

            float titleScale = 1.25f;

            // During a transition the title moves upward, while the entries move downward.
            titlePosition.Y -= transitionOffset * ScreenManager.HalfScreenHeight * 0.31f;

            Color overlayColor = ScreenManager.ColorSettings.MenuTitle * TransitionAlpha;

            // Bar behind the title, 750 wide and 84 tall, starting 21 pixels above the title's top
            // edge and hPad to the left of its centre.
            Rectangle overlayRect = new Rectangle((int)titlePosition.X - hPad,
                    (int)titlePosition.Y - 21, 750, 84);

            // Point clamp sampling keeps scaled sprites and text from being blurred.
            spriteBatch.Begin(SpriteSortMode.Deferred, null,
                SamplerState.PointClamp, null, null);

            // Draw each menu entry in turn.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];

                // Only the entry at the selected index is highlighted, and no entry is highlighted
                // while the screen is not active.
                bool isSelected = IsActive && (i == selectedEntry);

                // Every entry gets its position, whether it is drawn or not.
                menuEntry.Position = position;

                // An entry is drawn only when it lies between 15 pixels below the title and the
                // bottom cutoff. For example, with an offset of -700 and no transition, the first
                // entry at -500 is skipped, while later entries that land inside the band are
                // drawn.
                if ((menuEntry.Position.Y < drawYDistance) && (menuEntry.Position.Y > (titlePosition.Y + 15)))
                    menuEntry.Draw(this, isSelected, gameTime);

                // Move down for the next entry the size of this entry plus our padding.
                position.Y += font.MeasureString(menuEntry.Text).Y + awardmentSpacing;
            }

            // The title bar is drawn after the entries, so it covers any entry text that has
            // scrolled up behind it.
            spriteBatch.Draw(ScreenManager.blankTexture, overlayRect, overlayColor);

            spriteBatch.DrawString(font, menuTitle, titlePosition, titleColor, 0,
                titleOrigin, titleScale, SpriteEffects.None, 0);

            spriteBatch.End();

            // The blend state is set back to opaque after the sprite batch ends and before the
            // shared screen drawing runs.
            GraphicsDevice.BlendState = BlendState.Opaque;

            GameScreenDraw(gameTime);
        }

        public override void HandleInput(InputState input)
        {
            // The stick's Y value is scaled by 5 and added on each input pass, so a fully pushed
            // stick moves the list 5 pixels per call. Pushing down lowers the offset and scrolls
            // later entries into view. ControllingPlayer must have a value here, because its Value
            // is read directly.
            positionYOffset += input.CurrentGamePadStates[(int)ControllingPlayer.Value].ThumbSticks.Left.Y * 5;

            // Clamping at zero stops the first entry from sitting below its resting height of 200.
            if (positionYOffset >= 0)
                positionYOffset = 0;

            // Clamping at the lower bound stops the scroll once the offset reaches -700.
            if (positionYOffset < positionYOffsetMax)
                positionYOffset = positionYOffsetMax;

            PlayerIndex playerIndex;

            // Cancel the menu if the back menu entry is picked or the B key is pressed.
            if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
                OnCancel(playerIndex);
        }
    }
}
