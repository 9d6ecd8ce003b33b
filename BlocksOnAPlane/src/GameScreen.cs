using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace Blocks_On_A_Plane
{
    /// <summary>
    /// A screen is a single layer that has update and draw logic, and which can be combined with
    /// other layers to build up a complex menu system. Screens transition on when added and off
    /// when they exit or are covered by another screen.
    /// </summary>
    public abstract class GameScreen
    {
        #region Properties
        public bool IsPopup { get; protected set; }

        public TimeSpan TransitionOnTime { get; protected set; } = TimeSpan.Zero;
        public TimeSpan TransitionOffTime { get; protected set; } = TimeSpan.Zero;

        /// <summary>
        /// From zero (fully active, no transition) to one (transitioned fully off to nothing).
        /// </summary>
        public float TransitionPosition { get; protected set; } = 1;

        public float TransitionAlpha
        {
            get { return 1f - TransitionPosition; }
        }

        public ScreenState ScreenState { get; protected set; } = ScreenState.TransitionOn;

        /// <summary>
        /// Set when the screen exits for good: it transitions off and then removes itself.
        /// </summary>
        public bool IsExiting { get; protected internal set; }

        public bool IsActive
        {
            get
            {
                return !otherScreenHasFocus &&
                       (ScreenState == ScreenState.TransitionOn || ScreenState == ScreenState.Active);
            }
        }

        bool otherScreenHasFocus;

        public ScreenManager ScreenManager { get; internal set; }

        /// <summary>
        /// The player whose input this screen accepts, or null to accept input from any player.
        /// </summary>
        public PlayerIndex? ControllingPlayer { get; internal set; }

        public GestureType EnabledGestures
        {
            get { return enabledGestures; }
            protected set
            {
                enabledGestures = value;

                // The gestures follow the screen when it is the one handling input.
                if (ScreenManager != null && IsActive)
                    TouchPanel.EnabledGestures = value;
            }
        }

        GestureType enabledGestures = GestureType.None;

        public bool IsSerializable { get; protected set; } = true;

        protected List<ButtonPrompt> buttonPrompts = new List<ButtonPrompt>();
        #endregion

        #region Initialization
        public virtual void LoadContent() { }

        public virtual void UnloadContent() { }

        protected void AddButtonPrompt(ButtonPrompt buttonPrompt)
        {
            buttonPrompt.Initialize();
            buttonPrompts.Add(buttonPrompt);
        }
        #endregion

        #region Update and Draw
        /// <summary>
        /// Runs the transitions on and off. Unlike HandleInput, this is called whatever the state
        /// of the screen.
        /// </summary>
        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            this.otherScreenHasFocus = otherScreenHasFocus;

            if (IsExiting)
            {
                // The screen is going away for good: once it has transitioned off, remove it.
                ScreenState = ScreenState.TransitionOff;

                if (!UpdateTransition(gameTime, TransitionOffTime, 1))
                    ScreenManager.RemoveScreen(this);
            }
            else if (coveredByOtherScreen)
            {
                // Another screen is on top, so this one transitions off and stays hidden.
                if (UpdateTransition(gameTime, TransitionOffTime, 1))
                    ScreenState = ScreenState.TransitionOff;
                else
                    ScreenState = ScreenState.Hidden;
            }
            else
            {
                if (UpdateTransition(gameTime, TransitionOnTime, -1))
                    ScreenState = ScreenState.TransitionOn;
                else
                    ScreenState = ScreenState.Active;
            }
        }

        /// <summary>
        /// Moves the transition position; returns false when the transition has finished.
        /// </summary>
        bool UpdateTransition(GameTime gameTime, TimeSpan time, int direction)
        {
            float transitionDelta;

            if (time == TimeSpan.Zero)
                transitionDelta = 1;
            else
                transitionDelta = (float)(gameTime.ElapsedGameTime.TotalMilliseconds / time.TotalMilliseconds);

            TransitionPosition += transitionDelta * direction;

            if ((direction < 0 && TransitionPosition <= 0) || (direction > 0 && TransitionPosition >= 1))
            {
                TransitionPosition = MathHelper.Clamp(TransitionPosition, 0, 1);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only called when the screen is active, and not when another screen has the focus.
        /// </summary>
        public virtual void HandleInput(InputState input) { }

        /// <summary>
        /// Draws the button prompts of the screen, sliding with the transition.
        /// </summary>
        public virtual void Draw(GameTime gameTime)
        {
            if (buttonPrompts.Count == 0)
                return;

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Begin();

            foreach (ButtonPrompt buttonPrompt in buttonPrompts)
                buttonPrompt.Draw(gameTime, TransitionPosition);

            spriteBatch.End();
        }

        /// <summary>
        /// The screen manager draws every screen through this form; screens that do not use the
        /// effect draw as they do without it.
        /// </summary>
        public virtual void Draw(GameTime gameTime, ref Effect effect)
        {
            Draw(gameTime);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Tells the screen to go away. Unlike ScreenManager.RemoveScreen, which instantly kills
        /// the screen, this lets it transition off first.
        /// </summary>
        public virtual void ExitScreen()
        {
            if (TransitionOffTime == TimeSpan.Zero)
                ScreenManager.RemoveScreen(this);
            else
                IsExiting = true;
        }
        #endregion
    }
}
