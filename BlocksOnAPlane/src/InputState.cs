using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Blocks_On_A_Plane
{
    /// <summary>
    /// Helper for reading input from the keyboard, gamepads 1 to 4 and the touch panel. It tracks
    /// the current and previous state of each device, and maps the keyboard onto the buttons the
    /// game speaks of: a keyboard press is reported as PlayerIndex.One.
    /// </summary>
    public class InputState
    {
        #region Fields
        public const int MaxInputs = 4;

        public KeyboardState CurrentKeyboardState;
        public KeyboardState LastKeyboardState;

        public readonly GamePadState[] CurrentGamePadStates = new GamePadState[MaxInputs];
        public readonly GamePadState[] LastGamePadStates = new GamePadState[MaxInputs];

        public readonly List<GestureSample> Gestures = new List<GestureSample>();
        #endregion

        #region Update
        /// <summary>
        /// Reads the latest state of the keyboard, the gamepads and the touch gestures.
        /// </summary>
        public void Update()
        {
            LastKeyboardState = CurrentKeyboardState;
            CurrentKeyboardState = Keyboard.GetState();

            for (int i = 0; i < MaxInputs; i++)
            {
                LastGamePadStates[i] = CurrentGamePadStates[i];
                CurrentGamePadStates[i] = GamePad.GetState((PlayerIndex)i);
            }

            Gestures.Clear();
            while (TouchPanel.IsGestureAvailable)
            {
                Gestures.Add(TouchPanel.ReadGesture());
            }
        }
        #endregion

        #region Presses
        /// <summary>
        /// Checks for a key newly pressed during this update. The keyboard belongs to player one,
        /// so a press counts for a controlling player of null or One.
        /// </summary>
        public bool IsNewKeyPress(Keys key, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            playerIndex = PlayerIndex.One;

            if (controllingPlayer.HasValue && controllingPlayer.Value != PlayerIndex.One)
                return false;

            return CurrentKeyboardState.IsKeyDown(key) && LastKeyboardState.IsKeyUp(key);
        }

        /// <summary>
        /// Checks for a button newly pressed during this update, on the controlling player's pad,
        /// or on any pad when the controlling player is null.
        /// </summary>
        public bool IsNewButtonPress(Buttons button, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            if (controllingPlayer.HasValue)
            {
                playerIndex = controllingPlayer.Value;

                int i = (int)playerIndex;

                return CurrentGamePadStates[i].IsButtonDown(button) && LastGamePadStates[i].IsButtonUp(button);
            }

            for (int i = 0; i < MaxInputs; i++)
            {
                if (IsNewButtonPress(button, (PlayerIndex)i, out playerIndex))
                    return true;
            }

            playerIndex = PlayerIndex.One;
            return false;
        }

        bool IsNewPress(Keys[] keys, Buttons[] buttons, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            foreach (Keys key in keys)
            {
                if (IsNewKeyPress(key, controllingPlayer, out playerIndex))
                    return true;
            }

            foreach (Buttons button in buttons)
            {
                if (IsNewButtonPress(button, controllingPlayer, out playerIndex))
                    return true;
            }

            playerIndex = controllingPlayer ?? PlayerIndex.One;
            return false;
        }

        bool IsNewPress(Keys key, Buttons[] buttons, PlayerIndex? controllingPlayer)
        {
            PlayerIndex playerIndex;

            return IsNewPress(new[] { key }, buttons, controllingPlayer, out playerIndex);
        }
        #endregion

        #region Menu and Game Actions
        /// <summary>
        /// Checks for a "menu select" action: A or Start, Enter or Space.
        /// </summary>
        public bool IsMenuSelect(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            return IsNewPress(new[] { Keys.Enter, Keys.Space }, new[] { Buttons.A, Buttons.Start }, controllingPlayer, out playerIndex);
        }

        /// <summary>
        /// Checks for a "menu cancel" action: B or Back, Escape or Backspace.
        /// </summary>
        public bool IsMenuCancel(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            return IsNewPress(new[] { Keys.Escape, Keys.Back }, new[] { Buttons.B, Buttons.Back }, controllingPlayer, out playerIndex);
        }

        /// <summary>
        /// Checks for the title screen's "press start": Start or A, Enter or Space.
        /// </summary>
        public bool IsPressStart(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            return IsNewPress(new[] { Keys.Enter, Keys.Space }, new[] { Buttons.Start, Buttons.A }, controllingPlayer, out playerIndex);
        }

        public bool IsMenuUp(PlayerIndex? controllingPlayer)
        {
            return IsNewPress(Keys.Up, new[] { Buttons.DPadUp, Buttons.LeftThumbstickUp }, controllingPlayer);
        }

        public bool IsMenuDown(PlayerIndex? controllingPlayer)
        {
            return IsNewPress(Keys.Down, new[] { Buttons.DPadDown, Buttons.LeftThumbstickDown }, controllingPlayer);
        }

        public bool IsMenuLeft(PlayerIndex? controllingPlayer)
        {
            return IsNewPress(Keys.Left, new[] { Buttons.DPadLeft, Buttons.LeftThumbstickLeft }, controllingPlayer);
        }

        public bool IsMenuRight(PlayerIndex? controllingPlayer)
        {
            return IsNewPress(Keys.Right, new[] { Buttons.DPadRight, Buttons.LeftThumbstickRight }, controllingPlayer);
        }

        /// <summary>
        /// Checks for a "pause the game" action during play: Start or Escape.
        /// </summary>
        public bool IsPauseGame(PlayerIndex? controllingPlayer)
        {
            return IsNewPress(Keys.Escape, new[] { Buttons.Start }, controllingPlayer);
        }
        #endregion
    }
}
