/*
 * Shows a scrolling menu of eight entries, each tied to an Unblockable value and a description of
 * how it is earned, and lets the player switch each one on or off in the saved game data. Choosing
 * an entry flips its CheckBox slot in SaveGameData.Unlockables between Empty and Checked, and
 * plays an error sound for any other value. Some entries are mutually exclusive: NightTime and
 * SunriseSunset clear each other, and WiseOwl, MadNinja, PodingtonBear and DelightfulDragon clear
 * one another. HandleInput moves a scroll target by 40 pixels per selection step, Update eases the
 * drawn offset toward it, and Draw lays the entries out from that offset. ExitScreen saves on a
 * background thread when a gamer is signed in for the controlling player.
 */
#region Using Statements

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input.Touch;
using System.Threading;

#endregion


namespace Blocks_On_A_Plane
{
    /// <summary>
    /// Builds on MenuScreen and uses its menuEntries, selectedEntry, menuTitle and hPad, so
    /// selection, layout and title drawing all work on the base class's shared state.
    /// </summary>
    class UnblockableScreen : MenuScreen
    {

        #region Constructors

        /// <summary>
        /// Extra vertical gap in pixels added to each entry's text height when Draw steps from one
        /// entry to the next.
        /// </summary>
        private const int unblockableSpacing = 60;
        /// <summary>
        /// Y of the first entry before scroll and transition offsets are added.
        /// </summary>
        private const int unblockablePositionY = 200;
        /// <summary>
        /// Entries whose Y is at or below this value are skipped in Draw, so the list is cut off
        /// near the bottom of the screen.
        /// </summary>
        private const int drawYDistance = 760;
        /// <summary>
        /// Amount the scroll target yOffset changes for each up or down step; because it is a
        /// multiple of the 4-pixel easing step, the animation lands on the target exactly.
        /// </summary>
        private const float yMovement = 40f;

        /// <summary>
        /// Scroll offset Draw actually uses; Update moves it toward yOffset a few pixels per frame.
        /// </summary>
        private float positionYOffset;
        /// <summary>
        /// Scroll target, starting at 0 with entry 0 selected; while only HandleInput changes the
        /// selection it equals -40 times selectedEntry, e.g. -120 with entry 3 selected.
        /// </summary>
        private float yOffset;

        /// <summary>
        /// Only gestures and button prompts are set here; the eight menu entries are created later
        /// in LoadContent.
        /// </summary>
        public UnblockableScreen()
            : base("Unblockables")
        {
            // Tell the controlling screen that we want gestures.
            EnabledGestures = GestureType.FreeDrag |
                              GestureType.Tap;

            // Back Button
            BackButtonPrompt backButton = new BackButtonPrompt(this);
            AddButtonPrompt(backButton);

            // Next Button
            NextButtonPrompt nextButton = new NextButtonPrompt(this);
            AddButtonPrompt(nextButton);
        }

        /// <summary>
        /// The order of the Add calls fixes each entry's index, which selectedEntry, the scroll
        /// offset and the drawing order in Draw all use. base.LoadContent runs after the list is
        /// filled, so it sees all eight entries.
        /// </summary>
        public override void LoadContent()
        {
            // Create our menu entries.
            UnblockableEntry unblockableNightTime = new UnblockableEntry(this, Unblockable.NightTime, "Night Time", "Earn half of the medals in Apprentice");
            UnblockableEntry unblockableSunriseSunset = new UnblockableEntry(this, Unblockable.SunriseSunset, "Sunrise Sunset", "Earn all of the medals in Apprentice");
            UnblockableEntry unblockableWiseOwl = new UnblockableEntry(this, Unblockable.WiseOwl, "Wise Owl", "Earn half of the medals in Artisan");
            UnblockableEntry unblockableMadNinja = new UnblockableEntry(this, Unblockable.MadNinja, "Mad Ninja", "Earn all of the medals in Artisan");
            UnblockableEntry unblockablePodingtonBear = new UnblockableEntry(this, Unblockable.PodingtonBear, "Podington Bear", "Earn half of the medals in Master");
            UnblockableEntry unblockableDelightfulDragon = new UnblockableEntry(this, Unblockable.DelightfulDragon, "Delightful Dragon", "Earn all of the medals in Master");
            UnblockableEntry unblockableExcessiveScreenShake = new UnblockableEntry(this, Unblockable.ExcessiveScreenShake, "Excessive Screen Shakes", "Earn half of the medals in Bonus");
            UnblockableEntry unblockableUnusualFlyingObjects = new UnblockableEntry(this, Unblockable.UnusualFlyingObjects, "Unusual Flying Objects", "Earn all of the medals in Bonus");


            // Hook up menu event handlers.
            unblockableNightTime.Selected += NightTimeMenuEntrySelected;
            unblockableSunriseSunset.Selected += SunriseSunsetMenuEntrySelected;
            unblockableWiseOwl.Selected += WiseOwlMenuEntrySelected;
            unblockableMadNinja.Selected += MadNinjaMenuEntrySelected;
            unblockablePodingtonBear.Selected += PodingtonBearMenuEntrySelected;
            // Entry order, Unblockable value and slot index must stay in step across all eight
            // entries.
            unblockableDelightfulDragon.Selected += DelightfulDragonMenuEntrySelected;
            unblockableExcessiveScreenShake.Selected += ExcessiveScreenShakeMenuEntrySelected;
            unblockableUnusualFlyingObjects.Selected += UnusualFlyingObjectsMenuEntrySelected;


            // Add entries to the menu.
            MenuEntries.Add(unblockableNightTime);
            MenuEntries.Add(unblockableSunriseSunset);
            MenuEntries.Add(unblockableWiseOwl);
            MenuEntries.Add(unblockableMadNinja);
            MenuEntries.Add(unblockablePodingtonBear);
            MenuEntries.Add(unblockableDelightfulDragon);
            MenuEntries.Add(unblockableExcessiveScreenShake);
            MenuEntries.Add(unblockableUnusualFlyingObjects);

            base.LoadContent();
        }

        #endregion

        #region Update and Draw


        /// <summary>
        /// Eases the drawn offset toward the target at 4 pixels per update. Example: one down press
        /// moves yOffset from 0 to -40, and positionYOffset reaches -40 after 10 updates; two quick
        /// presses give -80 and 20 updates.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Moving down the list raised the target, so the offset climbs; the inner check clamps
            // any overshoot to the target.
            if (positionYOffset < yOffset)
            {
                positionYOffset += 4;
                if (positionYOffset > yOffset)
                {
                    positionYOffset = yOffset;
                }
            }

            // Runs after the first branch; if that branch reached the target the values are equal
            // and this one does nothing, so the offset moves in at most one direction per update.
            if (positionYOffset > yOffset)
            {
                positionYOffset -= 4;
                if (positionYOffset < yOffset)
                {
                    positionYOffset = yOffset;
                }
            }

            // The base update runs after the scroll step, using this frame's offset.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

        }

        /// <summary>
        /// Draws the unblockables screen, drawing each visible menu entry below the title.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Only the shared sprite batch, menu font and graphics device from ScreenManager are
            // used for all drawing below.
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.MenuFont;
            GraphicsDevice device = ScreenManager.GraphicsDevice;

            // Calculate the start position for first entry.
            Vector2 position = new Vector2(ScreenManager.HalfScreenWidth, unblockablePositionY + positionYOffset);

            // Squaring the transition position makes movement ease in, e.g. a position of 0.5
            // gives 0.25 and 0.1 gives 0.01.
            float transitionOffset = (float)System.Math.Pow(TransitionPosition, 2);

            // While transitioning on, entries are pushed down by 0.71 of half the screen height
            // times the eased value; in any other state the factor is doubled to 1.42. With
            // HalfScreenHeight 400 and an eased value of 0.25 that is 71 pixels on and 142 pixels
            // otherwise.
            if (ScreenState == ScreenState.TransitionOn)
            {
                position.Y += transitionOffset * ScreenManager.HalfScreenHeight * 0.71f;
            }
            else
            {
                position.Y += transitionOffset * ScreenManager.HalfScreenHeight * 1.42f;
            }

            // The title sits at 19 percent of half the screen height and does not scroll with the
            // entries.
            Vector2 titlePosition = new Vector2(ScreenManager.HalfScreenWidth, ScreenManager.HalfScreenHeight * 0.19f);
            // The origin is half the title's measured width, so the title is centred on the
            // screen's horizontal middle.
            Vector2 titleOrigin = new Vector2(font.MeasureString(menuTitle).X / 2f, 0f);

            Color titleColor = Color.White * TransitionAlpha;

            float titleScale = 1.25f;

            // The title slides up during a transition, the opposite way to the entries.
            titlePosition.Y -= transitionOffset * ScreenManager.HalfScreenHeight * 0.31f;

            Color titleBackgroundColor = ScreenManager.ColorSettings.MenuTitle * TransitionAlpha;

            // The title band is 750 by 84 pixels, starting hPad to the left of the title's centre
            // and 21 pixels above its top.
            Rectangle titleBackground = new Rectangle((int)titlePosition.X - hPad, (int)titlePosition.Y - 21, 750, 84);

            // Entries, title band and title all go through this single batch with point sampling,
            // so pixel art is not blurred.
            spriteBatch.Begin(SpriteSortMode.Deferred, null, SamplerState.PointClamp, null, null);
            // Draw each menu entry in turn.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];

                // An entry is highlighted only while the screen is active and the entry is the
                // current selection.
                bool isSelected = IsActive && (i == selectedEntry);

                // Every entry gets its position, whether drawn or not, so later entries keep their
                // correct place.
                menuEntry.Position = position;

                // Draws only entries between 15 pixels below the title's top and the 760 cutoff;
                // entries scrolled past either edge are hidden but still advance the layout
                // position.
                if ((menuEntry.Position.Y < drawYDistance) && (menuEntry.Position.Y > (titlePosition.Y + 15)))
                {
                    menuEntry.Draw(this, isSelected, gameTime);
                }


                // Each step is the entry's text height plus 60, e.g. text 30 pixels high puts the
                // next entry 90 pixels lower.
                position.Y += font.MeasureString(menuEntry.Text).Y + unblockableSpacing;
            }
            // The title band and title are drawn after the entries, so any entry still overlapping
            // the band is covered by it.
            spriteBatch.Draw(ScreenManager.blankTexture, titleBackground, titleBackgroundColor);
            spriteBatch.DrawString(font, menuTitle, titlePosition, titleColor, 0, titleOrigin, titleScale, SpriteEffects.None, 0);




            spriteBatch.End();
            // Sprite batch drawing changes the device's blend state, so opaque blending is
            // restored before GameScreenDraw runs.
            device.BlendState = BlendState.Opaque;

            // Called after End, so it runs outside this screen's sprite batch.
            GameScreenDraw(gameTime);
        }


        #endregion

        #region Handle Input

        /// <summary>
        /// Responds to user input, changing the selected entry and accepting
        /// or cancelling the menu.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // Move to the previous menu entry?
            if (input.IsMenuUp(ControllingPlayer))
            {
                // The sound plays even at the top of the list, where the selection cannot move.
                ScreenManager.SoundManager.PlayMenuUp();

                // The target moves down by 40 together with the selection, keeping yOffset in step
                // with selectedEntry.
                if (selectedEntry > 0)
                {
                    yOffset += yMovement;
                    selectedEntry--;
                }
            }

            // Move to the next menu entry?
            if (input.IsMenuDown(ControllingPlayer))
            {
                // The sound plays even on the last entry, where the selection cannot move.
                ScreenManager.SoundManager.PlayMenuDown();

                // Stops at the last index, so with eight entries selectedEntry stays between 0 and
                // 7 and yOffset between 0 and -280.
                if (selectedEntry < menuEntries.Count - 1)
                {
                    yOffset -= yMovement;
                    selectedEntry++;
                }
            }

            // Filled by the out parameters below with the player who actually gave the input.
            PlayerIndex playerIndex;

            // Accept or cancel the menu? We pass in our ControllingPlayer, which may
            // either be null (to accept input from any player) or a specific index.
            // If we pass a null controlling player, the InputState helper returns to
            // us which player actually provided the input. We pass that through to
            // OnSelectEntry and OnCancel, so they can tell which player triggered them.
            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                // Passes the current index to the base class; the entries were wired to their
                // handlers in LoadContent.
                OnSelectEntry(selectedEntry, playerIndex);
            }
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                // This is an else branch, so when select and cancel both register in one update,
                // only select is handled.
                OnCancel(playerIndex);
            }
        }

        /// <summary>
        /// Event handler for when the Night Time entry is selected.
        /// </summary>
        protected void NightTimeMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Three cases: Empty becomes Checked with the up sound, Checked becomes Empty with the
            // down sound, and any other CheckBox value changes nothing and plays the error sound.
            if (ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.NightTime] == CheckBox.Empty)
            {
                ScreenManager.SoundManager.PlayMenuUp();
                ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.NightTime] = CheckBox.Checked;

                // Turning Night Time on turns Sunrise Sunset off, so at most one of the pair is
                // Checked.
                if (ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.SunriseSunset] == CheckBox.Checked)
                {
                    ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.SunriseSunset] = CheckBox.Empty;
                }
            }
            else if (ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.NightTime] == CheckBox.Checked)
            {
                ScreenManager.SoundManager.PlayMenuDown();
                ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.NightTime] = CheckBox.Empty;
            }
            else
            {
                ScreenManager.SoundManager.PlayErrorBlock();
            }

            // The sky texture is refreshed in every branch, including the error case, so it always
            // matches the saved flags.
            ScreenManager.TextureManager.RefreshSkyTexture();
        }

        /// <summary>
        /// Event handler for when the Sunrise Sunset entry is selected.
        /// </summary>
        protected void SunriseSunsetMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Same three-way toggle as Night Time, with Night Time as the slot it clears.
            if (ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.SunriseSunset] == CheckBox.Empty)
            {
                ScreenManager.SoundManager.PlayMenuUp();
                ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.SunriseSunset] = CheckBox.Checked;

                // Keeps the pair exclusive from this side too.
                if (ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.NightTime] == CheckBox.Checked)
                {
                    ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.NightTime] = CheckBox.Empty;
                }
            }
            else if (ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.SunriseSunset] == CheckBox.Checked)
            {
                ScreenManager.SoundManager.PlayMenuDown();
                ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.SunriseSunset] = CheckBox.Empty;
            }
            else
            {
                ScreenManager.SoundManager.PlayErrorBlock();
            }
            // Refreshes the sky after any change to either member of the pair.
            ScreenManager.TextureManager.RefreshSkyTexture();
        }

        /// <summary>
        /// Event handler for when the Wise Owl entry is selected.
        /// </summary>
        protected void WiseOwlMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Same three-way toggle; turning Wise Owl on clears Mad Ninja, Podington Bear and
            // Delightful Dragon, so at most one of these four is Checked.
            if (ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.WiseOwl] == CheckBox.Empty)
            {
                ScreenManager.SoundManager.PlayMenuUp();
                ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.WiseOwl] = CheckBox.Checked;

                if (ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.MadNinja] == CheckBox.Checked)
                {
                    ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.MadNinja] = CheckBox.Empty;
                }

                if (ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.PodingtonBear] == CheckBox.Checked)
                {
                    ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.PodingtonBear] = CheckBox.Empty;
                }

                if (ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.DelightfulDragon] == CheckBox.Checked)
                {
                    ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.DelightfulDragon] = CheckBox.Empty;
                }
            }
            else if (ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.WiseOwl] == CheckBox.Checked)
            {
                ScreenManager.SoundManager.PlayMenuDown();
                ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.WiseOwl] = CheckBox.Empty;
            }
            else
            {
                ScreenManager.SoundManager.PlayErrorBlock();
            }
            // These four entries refresh the player texture instead of the sky.
            ScreenManager.TextureManager.RefreshPlayerTexture();
        }

        /// <summary>
        /// Event handler for when the Mad Ninja entry is selected.
        /// </summary>
        protected void MadNinjaMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Same toggle; turning Mad Ninja on clears the other three members of the group.
            if (ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.MadNinja] == CheckBox.Empty)
            {
                ScreenManager.SoundManager.PlayMenuUp();
                ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.MadNinja] = CheckBox.Checked;

                if (ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.WiseOwl] == CheckBox.Checked)
                {
                    ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.WiseOwl] = CheckBox.Empty;
                }

                if (ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.PodingtonBear] == CheckBox.Checked)
                {
                    ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.PodingtonBear] = CheckBox.Empty;
                }

                if (ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.DelightfulDragon] == CheckBox.Checked)
                {
                    ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.DelightfulDragon] = CheckBox.Empty;
                }
            }
            else if (ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.MadNinja] == CheckBox.Checked)
            {
                ScreenManager.SoundManager.PlayMenuDown();
                ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.MadNinja] = CheckBox.Empty;
            }
            else
            {
                ScreenManager.SoundManager.PlayErrorBlock();
            }
            // Refreshed in every branch, like the other entries of this group.
            ScreenManager.TextureManager.RefreshPlayerTexture();
        }

        /// <summary>
        /// Event handler for when the Podington Bear entry is selected.
        /// </summary>
        protected void PodingtonBearMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Same toggle; turning Podington Bear on clears Wise Owl, Mad Ninja and Delightful
            // Dragon.
            if (ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.PodingtonBear] == CheckBox.Empty)
            {
                ScreenManager.SoundManager.PlayMenuUp();
                ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.PodingtonBear] = CheckBox.Checked;

                if (ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.WiseOwl] == CheckBox.Checked)
                {
                    ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.WiseOwl] = CheckBox.Empty;
                }

                if (ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.MadNinja] == CheckBox.Checked)
                {
                    ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.MadNinja] = CheckBox.Empty;
                }

                if (ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.DelightfulDragon] == CheckBox.Checked)
                {
                    ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.DelightfulDragon] = CheckBox.Empty;
                }
            }
            else if (ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.PodingtonBear] == CheckBox.Checked)
            {
                ScreenManager.SoundManager.PlayMenuDown();
                ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.PodingtonBear] = CheckBox.Empty;
            }
            else
            {
                ScreenManager.SoundManager.PlayErrorBlock();
            }
            // Refreshed in every branch, like the other entries of this group.
            ScreenManager.TextureManager.RefreshPlayerTexture();
        }

        /// <summary>
        /// Event handler for when the Delightful Dragon entry is selected.
        /// </summary>
        protected void DelightfulDragonMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Same toggle; turning Delightful Dragon on clears Wise Owl, Mad Ninja and Podington
            // Bear.
            if (ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.DelightfulDragon] == CheckBox.Empty)
            {
                ScreenManager.SoundManager.PlayMenuUp();
                ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.DelightfulDragon] = CheckBox.Checked;

                if (ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.WiseOwl] == CheckBox.Checked)
                {
                    ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.WiseOwl] = CheckBox.Empty;
                }

                if (ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.MadNinja] == CheckBox.Checked)
                {
                    ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.MadNinja] = CheckBox.Empty;
                }

                if (ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.PodingtonBear] == CheckBox.Checked)
                {
                    ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.PodingtonBear] = CheckBox.Empty;
                }
            }
            else if (ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.DelightfulDragon] == CheckBox.Checked)
            {
                ScreenManager.SoundManager.PlayMenuDown();
                ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.DelightfulDragon] = CheckBox.Empty;
            }
            else
            {
                ScreenManager.SoundManager.PlayErrorBlock();
            }
            // Refreshed in every branch, like the other entries of this group.
            ScreenManager.TextureManager.RefreshPlayerTexture();
        }

        /// <summary>
        /// Event handler for when the Excessive Screen Shakes entry is selected.
        /// </summary>
        protected void ExcessiveScreenShakeMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Same three-way toggle, but this entry belongs to no exclusive group and refreshes no
            // texture.
            if (ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.ExcessiveScreenShake] == CheckBox.Empty)
            {
                ScreenManager.SoundManager.PlayMenuUp();
                ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.ExcessiveScreenShake] = CheckBox.Checked;
            }
            else if (ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.ExcessiveScreenShake] == CheckBox.Checked)
            {
                ScreenManager.SoundManager.PlayMenuDown();
                ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.ExcessiveScreenShake] = CheckBox.Empty;
            }
            else
            {
                ScreenManager.SoundManager.PlayErrorBlock();
            }
        }

        /// <summary>
        /// Event handler for when the Unusual Flying Objects entry is selected.
        /// </summary>
        protected void UnusualFlyingObjectsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Same three-way toggle; like Excessive Screen Shakes, it clears no other slot and
            // refreshes no texture.
            if (ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.UnusualFlyingObjects] == CheckBox.Empty)
            {
                ScreenManager.SoundManager.PlayMenuUp();
                ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.UnusualFlyingObjects] = CheckBox.Checked;
            }
            else if (ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.UnusualFlyingObjects] == CheckBox.Checked)
            {
                ScreenManager.SoundManager.PlayMenuDown();
                ScreenManager.SaveLoadManager.SaveGameData.Unlockables[(int)Unblockable.UnusualFlyingObjects] = CheckBox.Empty;
            }
            else
            {
                ScreenManager.SoundManager.PlayErrorBlock();
            }
        }


        /// <summary>
        /// When leaving the screen, save the game in the background if a gamer is signed in.
        /// </summary>
        public override void ExitScreen()
        {
            // Needs ControllingPlayer to hold a value, since reading Value from an empty nullable
            // throws InvalidOperationException.
            SignedInGamer gamer = Gamer.SignedInGamers[ControllingPlayer.Value];

            if (gamer != null)
            {
                // Saving runs on its own thread so leaving the screen does not wait for it; the
                // thread reads the shared save data while the game goes on.
                Thread thread = new Thread(() =>
                {
                    ScreenManager.SaveLoadManager.DoSaveGame();
                });
                thread.Start();
            }

            // The base exit runs right after the thread starts, without waiting for the save to
            // finish, and also runs when no gamer is signed in.
            base.ExitScreen();
        }
        #endregion
    }
}
