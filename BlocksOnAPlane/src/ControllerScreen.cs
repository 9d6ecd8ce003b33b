/*
 * Shows a controller-layout panel: a translucent tinted rectangle with the controller texture
 * stretched over it, centred horizontally and slid downward during transitions. The constructor
 * sets half-second transitions and runs Initialize, which adds a back prompt. LoadContent fetches
 * the texture from the screen manager, so Draw relies on LoadContent having run. The menu-cancel
 * input, or a tap landing on any button prompt, closes the screen.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input.Touch;

namespace Blocks_On_A_Plane
{
    class ControllerScreen : MenuScreen
    {
        protected const int positionY = 390;

        /// <summary>
        /// Half-width of the panel, giving a 900-pixel-wide panel; vControllerPad is the
        /// half-height, matching the literal 450 height used in Draw.
        /// </summary>
        protected const int hControllerPad = 450;
        protected const int vControllerPad = 225;

        /// <summary>
        /// Distance in pixels the panel sits below its resting Y at the start of transitioning on
        /// (512) or the end of transitioning off (720).
        /// </summary>
        protected const int transitionOnOffset = 512;
        protected const int transitionOffOffset = 720;

        protected Rectangle controllerRectangle;
        protected Texture2D controllerA;

        protected float backgroundAlpha = 0.85f;

        public ControllerScreen() : base("Controller")
        {
            TransitionOnTime = System.TimeSpan.FromSeconds(0.5);
            TransitionOffTime = System.TimeSpan.FromSeconds(0.5);

            Initialize();
        }

        public virtual void Initialize()
        { 
            AddButtonPrompt(new BackButtonPrompt(this));                                  
        }

        public override void LoadContent()
        {
            controllerA = ScreenManager.TextureManager.Controller;           

            base.LoadContent();
        }

        public override void HandleInput(InputState input)
        {           
            PlayerIndex playerIndex;

            if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                OnCancel(playerIndex);
            }

            Microsoft.Xna.Framework.Rectangle touchRectangle;
            foreach (GestureSample gesture in input.Gestures)
            {
                if (gesture.GestureType == GestureType.Tap)
                {
                    // A 10 by 10 box centred on the tap, so a tap a few pixels outside a prompt's
                    // background still counts.
                    touchRectangle = new Microsoft.Xna.Framework.Rectangle((int)gesture.Position.X - 5,
                        (int)gesture.Position.Y - 5, 10, 10);

                    for (int i = 0; i < buttonPrompts.Count; i++)
                    {
                        ButtonPrompt prompt = buttonPrompts[i];

                        if (prompt.BackgroundRectangle.Intersects(touchRectangle))
                        {
                            OnCancel(playerIndex);
                        }
                    }
                }
            }
        }

        public override void Draw(GameTime gameTime, ref Effect effect)
        {
            Draw(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;                       

            Vector2 position = new Vector2(ScreenManager.HalfScreenWidth, positionY);

            
            Color backgroundColor = ScreenManager.ColorSettings.ControllerBackground * backgroundAlpha;                        

            // Squaring the 0-to-1 transition position eases the slide: halfway through
            // transitioning on gives 0.25 × 512 = 128 pixels down.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            if (ScreenState == ScreenState.TransitionOn)
            {  
                position.Y += transitionOffset * transitionOnOffset;
            }
            else
            {
                position.Y += transitionOffset * transitionOffOffset;
            }

            // Top-left is the centre minus the half extents; at rest with a half width of 640 the
            // panel spans x 190 to 1090 and y 165 to 615.
            controllerRectangle = new Microsoft.Xna.Framework.Rectangle((int)position.X - hControllerPad, (int)position.Y - vControllerPad, hControllerPad * 2, 450);

            spriteBatch.Begin(SpriteSortMode.Deferred, null, SamplerState.PointClamp, null, null);

            // The blank texture tinted at 85% of the settings colour is drawn first, so the
            // controller art sits on a see-through backing.
            spriteBatch.Draw(ScreenManager.blankTexture, controllerRectangle, backgroundColor);
            spriteBatch.Draw(controllerA, controllerRectangle, Color.White);

            spriteBatch.End();            

            base.Draw(gameTime);            
        }
    }
}
