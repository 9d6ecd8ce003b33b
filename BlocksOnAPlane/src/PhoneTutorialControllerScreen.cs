using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;


namespace Blocks_On_A_Plane {
	/// <summary>
	/// View controller screen specifically suited for the Phone tutorial system.
	/// </summary>
	class PhoneTutorialControllerScreen : ControllerOptionsScreen {
		#region Constants
		private const int startButtonX = 300;
		private const int startButtonY = 300;
		#endregion

		#region Fields
		private int level; //Current level.
		private char subLevel; //Current sub level.
		#endregion

		#region Initialization
		public PhoneTutorialControllerScreen(int level, char subLevel) {
			this.level = level;
			this.subLevel = subLevel;

			//Create menu buttons.
			MenuEntry startMenuEntry = new LevelClearMenuEntry("Start");

			//Sign events to buttons.
			startMenuEntry.Selected += StartMenuEntrySelected;

			//Add buttons to the array.
			MenuEntries.Add(startMenuEntry);
		} //end Constructor

		/// <summary>
		/// Empty override; base Initialize is not called.
		/// </summary>
		public override void Initialize() {
		} //end Initialize
		#endregion

		/// <summary>
		/// base.Draw ends its own batch, so the start button needs a second Begin/End pair.
		/// </summary>
		public override void Draw(GameTime gameTime) {
			//Draw basic components.
			base.Draw(gameTime);

			//Draw the start button.
			SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

			float cubed = (float)Math.Pow(TransitionPosition, 2);
			Vector2 buttonPosition = new Vector2(startButtonX, startButtonY);

			if (ScreenState == ScreenState.TransitionOn) {
				// Uses the same drop as the controller graphics, so the button moves with them.
				buttonPosition.Y += cubed * 512;
			} else {
				buttonPosition.Y += cubed * 720;
			}

			//Draw menu entries to the screen.
			spriteBatch.Begin(SpriteSortMode.Deferred, null, SamplerState.PointClamp, null, null);

			for (int i = 0; i < menuEntries.Count; i++) {
				MenuEntry menuEntry = menuEntries[i];

				bool isSelected = IsActive && (i == selectedEntry);

				// Every entry gets the same position; only the single Start entry is ever added.
				menuEntry.Position = buttonPosition;
				menuEntry.Draw(this, isSelected, gameTime);
			}

			spriteBatch.End();
		} //end Draw

		#region Event handlers
		/// <summary>
		/// Start button pressed.
		/// </summary>
		void StartMenuEntrySelected(object sender, PlayerIndexEventArgs e) {
			ScreenManager.SoundManager.PlayAdvanceLevel();
			// Stores the type in memory only. The gameplay screen is pushed on top and this screen
			// stays below it.
			ScreenManager.SaveLoadManager.SaveGameData.ControllerType = controllerType;
			ScreenManager.AddScreen(new GameplayScreen(level, subLevel), ControllingPlayer);
		} //end StartMenuEntrySelected
		#endregion
	} //end class
} //end namespace
