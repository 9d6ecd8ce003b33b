using System;
using System.Threading;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.GamerServices;


namespace Blocks_On_A_Plane {
	/// <summary>
	/// Lets the player choose between the available controller types.
	/// </summary>
	class ControllerOptionsScreen : ControllerScreen {
		#region Fields
		/// <summary>
		/// Only Active accepts a switch; either transition state slides xOffset and blocks further
		/// switches until the slide ends.
		/// </summary>
		private enum ControllerOptionsState {
			TransitionNext,
			Active,
			TransitionPrevious,
		}

		private const int hArrowPad = 45; //Half width of arrow buttons.
		private const int vArrowPad = 45; //Half height of arrow buttons
		private const int shadowPad = 7; //Shadow behind arrow buttons.

		private const int leftArrowPositionX = 165;
		private const int leftArrowPositionY = 92;
		private const int rightArrowPositionX = 1115;
		private const int rightArrowPositionY = 92;

		private ControllerOptionsState controllerOptionsState; //State of the options screen 
		private float transitionTime; //Tracks elapsed time between controller transitions
		private float xOffset;
		private float xOffsetTemp;
		/// <summary>
		/// xOffset 0 centres TypeA and 1280 centres TypeB, because the second controller is drawn
		/// HalfScreenWidth * 2 to the right of the first.
		/// </summary>
		private const int xOffsetTransition = 1280;
		/// <summary>
		/// Distance of the current slide, recomputed when it starts so a stretched controller still
		/// lands exactly on 0 or 1280.
		/// </summary>
		private float tempXOffsetTransition = xOffsetTransition;
		private const float stretchOffset = 60; //Amount to stretch controller based on input
		private const float stretchReduction = 6; //How much the controller stretch is reduced per cycle

		//Are arrow buttons pressed.
		private Rectangle leftArrowRectangle;
		private Rectangle rightArrowRectangle;
		private bool isLeftPressed;
		private float elapsedLeftPressedTime;
		private bool isRightPressed;
		private float elapsedRightPressedTime;

		protected ControllerType controllerType; //Stores the current controller type.
		private bool freeDrag;
		#endregion

		#region Initialization
		public ControllerOptionsScreen () {
			EnabledGestures = GestureType.Tap | GestureType.FreeDrag | GestureType.Flick | GestureType.DragComplete;

			//Default state is active.
			controllerOptionsState = ControllerOptionsState.Active;
		} //end constuctor

		/// <summary>
		/// Loads graphics content for this screen.
		/// </summary>
		public override void LoadContent () {
			//Retrieve current controller type.
			controllerType = ScreenManager.SaveLoadManager.SaveGameData.ControllerType;

			//Set controller based on stored data.
			if (controllerType == ControllerType.TypeA) {
				xOffset = 0;
			} else {
				xOffset = xOffsetTransition;
			}

			UpdateTitle();
			base.LoadContent();
		} //end LoadContent
		#endregion
		
		#region Update and Draw

		/// <summary>
		/// Responds to user input, switching between controller types.
		/// </summary>
		public override void HandleInput (InputState input) {
			//Menu Controls.
			if (input.IsMenuLeft(ControllingPlayer)) {
				TransitionPrevious();
			} else if (input.IsMenuRight(ControllingPlayer)) {
				TransitionNext();
			}

			//Handles left transition related controls.
			PlayerIndex playerIndex;
			// Both these keys and menu left/right can fire in one frame; the second call does
			// nothing because the first leaves the Active state.
			if (input.IsNewButtonPress(Buttons.LeftTrigger, ControllingPlayer, out playerIndex) ||
				input.IsNewKeyPress(Keys.PageDown, ControllingPlayer, out playerIndex)) {
				TransitionPrevious();
			}

			//Handles right transition related controls.
			if (input.IsNewButtonPress(Buttons.RightTrigger, ControllingPlayer, out playerIndex) ||
				input.IsNewKeyPress(Keys.PageUp, ControllingPlayer, out playerIndex)) {
				TransitionNext();
			}

			base.HandleInput(input);
		} //end HandleInput

		public override void Update (GameTime gameTime, bool otherScreenHasFocus,
												bool coveredByOtherScreen) {

			//Reduce stretch.
			if (controllerType == ControllerType.TypeA &&
					controllerOptionsState == ControllerOptionsState.Active) {
				// Eases a stretched controller back toward its rest offset by 6 per update, but
				// not while freeDrag is set.
				if (xOffset < 0 && !freeDrag) {
					xOffset += stretchReduction;
				} if (xOffset > 0 && !freeDrag) {
					xOffset -= stretchReduction;
				}
			} else if (controllerType == ControllerType.TypeB &&
					controllerOptionsState == ControllerOptionsState.Active) {
				//Apply tap stretches and reductions.
				if (xOffset < xOffsetTransition && !freeDrag) {
					xOffset += stretchReduction;
				} if (xOffset > xOffsetTransition && !freeDrag) {
					xOffset -= stretchReduction;
				}
			}

			//If arrow button pressed remove pressed graphic and perform transition.
			if (isLeftPressed) {
				// The pressed arrow shows for 0.4 s. Only then do the type, the saved data and the
				// title switch, which is slightly before the 0.5 s slide finishes.
				elapsedLeftPressedTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
				if (elapsedLeftPressedTime >= 0.4f) {
					isLeftPressed = false;
					elapsedLeftPressedTime = 0;

					//Set controller type to a
					controllerType = ControllerType.TypeA;
					// This only updates the in-memory save data; it is written to storage in
					// ExitScreen.
					ScreenManager.SaveLoadManager.SaveGameData.ControllerType = controllerType;
					UpdateTitle();
				}
			}

			if (isRightPressed) {
				elapsedRightPressedTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
				if (elapsedRightPressedTime >= 0.4f) {
					isRightPressed = false;
					elapsedRightPressedTime = 0;

					//Set controller type to b
					controllerType = ControllerType.TypeB;
					ScreenManager.SaveLoadManager.SaveGameData.ControllerType = controllerType;
					UpdateTitle();
				}
			}

			//Perform transition if objects are not active.
			float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
			if (controllerOptionsState != ControllerOptionsState.Active) {
				// Doubling makes the slide last 0.5 s; at 60 updates per second that is about 30
				// updates.
				transitionTime += elapsed * 2;

				// Clamped so SmoothStep never overshoots the target offset on a long frame.
				if (transitionTime > 1) {
					transitionTime = 1;
				}

				//Move to next controller.
				if (controllerOptionsState == ControllerOptionsState.TransitionNext) {
					// Example: sliding from 0 with a distance of 1280, transitionTime 0.5 gives
					// SmoothStep 640, so xOffset is 640.
					xOffset = xOffsetTemp + MathHelper.SmoothStep(0, tempXOffsetTransition, transitionTime);
				} else { //Move to previous controller.
					xOffset = xOffsetTemp - MathHelper.SmoothStep(0, tempXOffsetTransition, transitionTime);
				}

				if (transitionTime >= 1) {
					controllerOptionsState = ControllerOptionsState.Active;
				}
			}

			base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
		} //end Update

		public override void Draw (GameTime gameTime) {
			SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
			SpriteFont font = ScreenManager.MenuFont;

			// TransitionPosition squared: 0.5 gives 0.25, so elements move a quarter of their full
			// drop.
			float cubed = (float)Math.Pow(TransitionPosition, 2);

			Color titleColor = ScreenManager.ColorSettings.MenuTitle * TransitionAlpha;
			Vector2 titlePosition = new Vector2(ScreenManager.HalfScreenWidth, ScreenManager.HalfScreenHeight * 0.19f);
			Vector2 titleOrigin = new Vector2(font.MeasureString(menuTitle).X / 2, 0);
			Color titleTextColor = new Color(255, 255, 255) * TransitionAlpha;
			float titleScale = 1.25f;

			titlePosition.Y -= cubed * ScreenManager.HalfScreenHeight * 0.31f;

			//Draw title background.
			const int titlePadWidth = 750;
			const int titlePadHeight = 84;
			Rectangle titleRectangle = new Rectangle((int)titlePosition.X - hPad, (int)titlePosition.Y - (titlePadHeight/4), titlePadWidth, titlePadHeight);

			Color backgroundColor = ScreenManager.ColorSettings.ControllerBackground * backgroundAlpha;

			//Calculate left position of controller.
			Vector2 controllerPosition = new Vector2(ScreenManager.HalfScreenWidth, 390);
			//Calculate next controller position.
			Vector2 nextControllerPosition
				= new Vector2(ScreenManager.HalfScreenWidth + (ScreenManager.HalfScreenWidth * 2),
								390);

			// Transitioning on drops the controllers at most 512 px; any other state drops them up
			// to 720 px.
			if (ScreenState == ScreenState.TransitionOn) {
				controllerPosition.Y += cubed * 512;
				nextControllerPosition.Y += cubed * 512;
			} else {
				controllerPosition.Y += cubed * 720;
				nextControllerPosition.Y += cubed * 720;
			}

			//Calculate controller offsets.
			controllerPosition.X -= xOffset;
			nextControllerPosition.X -= xOffset;

			//Calculate background controller rectangles.
			const int controllerH = 450;
			// 900 px wide (controllerH * 2), with the top edge 225 px (controllerH / 2) above the
			// position.
			Rectangle controllerRectangle = new Rectangle((int)controllerPosition.X - hControllerPad,
										(int)controllerPosition.Y - (controllerH / 2),
										controllerH * 2,
										hControllerPad);
			Rectangle nextControllerRectangle = new Rectangle((int)nextControllerPosition.X - hControllerPad,
										(int)nextControllerPosition.Y - (controllerH / 2),
										controllerH * 2,
										hControllerPad);

			
			//Calculate rectangles that represent arrow buttons.
			Color shadowColor = ScreenManager.ColorSettings.ButtonShadow * TransitionAlpha;
			Color arrowColor = ScreenManager.ColorSettings.MenuEntry * TransitionAlpha;
			Vector2 leftPosition = new Vector2(leftArrowPositionX, leftArrowPositionY);
			Vector2 rightPosition = new Vector2(rightArrowPositionX, rightArrowPositionY);

			leftPosition.Y -= cubed * ScreenManager.HalfScreenHeight * 0.28f;
			rightPosition.Y -= cubed * ScreenManager.HalfScreenHeight * 0.28f;

			leftArrowRectangle = new Rectangle((int)leftPosition.X - hArrowPad,
							  (int)leftPosition.Y - vArrowPad,
							  hArrowPad * 2,
							  vArrowPad * 2);

			rightArrowRectangle = new Rectangle((int)rightPosition.X - hArrowPad,
							  (int)rightPosition.Y - vArrowPad,
							  hArrowPad * 2,
							  vArrowPad * 2);

			rightArrowRectangle.Offset(ScreenManager.TextureManager.Arrow.Width / 2,
									   ScreenManager.TextureManager.Arrow.Height / 2);

			
			spriteBatch.Begin(SpriteSortMode.Deferred, null, SamplerState.PointClamp, null, null);

			//Draw title background.
			spriteBatch.Draw(ScreenManager.blankTexture, titleRectangle, titleColor);

			//Draw title.
			spriteBatch.DrawString(font, menuTitle, titlePosition, titleTextColor,
								   0, titleOrigin, titleScale, SpriteEffects.None, 0);

			//Draw controller image.
			spriteBatch.Draw(ScreenManager.blankTexture, controllerRectangle, backgroundColor);
			spriteBatch.Draw(controllerA, controllerRectangle, Color.White);
			spriteBatch.Draw(ScreenManager.blankTexture, nextControllerRectangle, backgroundColor);
			spriteBatch.Draw(controllerA, nextControllerRectangle, Color.White);

			//Draw arrow buttons.
			if (controllerType == ControllerType.TypeB) {
				// Only the arrow toward the other layout is drawn: left for TypeB, right for
				// TypeA. The shadow goes at the unshifted rectangle.
				spriteBatch.Draw(ScreenManager.TextureManager.Arrow, leftArrowRectangle, null,
						shadowColor, 0.0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0.0f);
				if (!isLeftPressed) {
					// A released arrow is raised 7 px up and left off its shadow, and a pressed
					// one sits on it. The rectangle field is rebuilt each Draw, so this shift does
					// not accumulate.
					leftArrowRectangle.X -= shadowPad;
					leftArrowRectangle.Y -= shadowPad;
				}
				spriteBatch.Draw(ScreenManager.TextureManager.Arrow, leftArrowRectangle, null,
						arrowColor, 0.0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0.0f);
			}

			if (controllerType == ControllerType.TypeA) {
				spriteBatch.Draw(ScreenManager.TextureManager.Arrow, rightArrowRectangle, null,
						shadowColor, 0.0f, Vector2.Zero, SpriteEffects.None, 0.0f);
				if (!isRightPressed) {
					rightArrowRectangle.X -= shadowPad;
					rightArrowRectangle.Y -= shadowPad;
				}
				spriteBatch.Draw(ScreenManager.TextureManager.Arrow, rightArrowRectangle, null,
						arrowColor, 0.0f, Vector2.Zero, SpriteEffects.None, 0.0f);
			}
			
			//Draw control text.
			for (int i = 0; i < buttonPrompts.Count; i++) {
				buttonPrompts[i].Draw(gameTime, TransitionPosition);
			}

			spriteBatch.End();
		} //end Draw
		#endregion

		#region Handle Input
		/// <summary>
		/// Stores the chosen type and saves on a background thread that is not waited on.
		/// ControllingPlayer must be set, because casting a null PlayerIndex? throws.
		/// </summary>
		public override void ExitScreen () {
			//Set controller type.
			ScreenManager.SaveLoadManager.SaveGameData.ControllerType = controllerType;
			
			//Save game.
			SignedInGamer gamer = Gamer.SignedInGamers[(PlayerIndex)(ControllingPlayer)];
			if (gamer != null)
				new Thread(new ThreadStart(() => ScreenManager.SaveLoadManager.DoSaveGame())).Start();

			//Exit screen.
			base.ExitScreen();
		} //end ExitScreen

		/// <summary>
		/// Transition to next controller.
		/// </summary>
		private void TransitionNext () {
			// Only valid from TypeA. isRightPressed makes Update commit TypeB once 0.4 s have
			// passed.
			if (controllerOptionsState == ControllerOptionsState.Active && controllerType == ControllerType.TypeA) {
				ScreenManager.SoundManager.PlayMenuDown();
					controllerOptionsState = ControllerOptionsState.TransitionNext;
					transitionTime = 0;
					xOffsetTemp = xOffset;
					isRightPressed = true;
					// Example: a stretched xOffset of -30 gives a distance of 1310, so the slide
					// ends at 1280.
					tempXOffsetTransition = xOffsetTransition - xOffsetTemp;
					elapsedRightPressedTime = 0;
			}
		} //end TransitionNext

		/// <summary>
		/// Transition to previous controller.
		/// </summary>
		private void TransitionPrevious () {
			if (controllerOptionsState == ControllerOptionsState.Active && controllerType == ControllerType.TypeB) {
				ScreenManager.SoundManager.PlayMenuUp();
					controllerOptionsState = ControllerOptionsState.TransitionPrevious;
					transitionTime = 0;
					xOffsetTemp = xOffset;
					isLeftPressed = true;
					// This reduces to xOffsetTemp, so the slide always ends at 0. Example: xOffset
					// 1300 gives a distance of 1300.
					tempXOffsetTransition = xOffsetTransition
										- (xOffsetTransition - xOffsetTemp);
					elapsedLeftPressedTime = 0;
			}
		} //end TransitionPrevious

		/// <summary>
		/// Updates the menu title based on the selected controller.
		/// </summary>
		private void UpdateTitle () {
			if (controllerType == ControllerType.TypeA) {
				this.menuTitle = "Type A";
			} else {
				this.menuTitle = "Type B";
			}
		} //end UpdateTitle
		#endregion
	} //end class
} //end namespace
