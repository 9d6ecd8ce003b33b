/*
 * Shows the controller screen before a level. Menu select, or a tap on controllerRectangle, starts
 * GameplayScreen for the stored level and sub-level and removes this screen. Any other input goes
 * on to ControllerScreen's own handling.
 */
using Microsoft.Xna.Framework;
using zalveVo;
using Microsoft.Xna.Framework.Input.Touch;

namespace Blocks_On_A_Plane
{
    class TutorialControllerScreen : ControllerScreen
    {
        private int level;
        private char subLevel;

        public TutorialControllerScreen(int level, char subLevel)
        {
            this.level = level;
            this.subLevel = subLevel;

            AddButtonPrompt(new NextButtonPrompt(this));
            AddButtonPrompt(new BackButtonPrompt(this));
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;
            // Returning right after switching screens keeps the base handler from also acting on
            // the same input.
            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                ScreenManager.AddScreen(new GameplayScreen(level, subLevel), ControllingPlayer);
                ExitScreen();
                return;
            }

            foreach (GestureSample gesture in input.Gestures)
            {
                if (gesture.GestureType == GestureType.Tap)
                {
                    // A 10x10 square centered on the tap, tested against the controller image's
                    // rectangle.
                    Rectangle tapRectangle = new Rectangle((int)gesture.Position.X - 5,
                        (int)gesture.Position.Y - 5, 10, 10);
                    if (controllerRectangle.Intersects(tapRectangle))
                    {
                        ScreenManager.AddScreen(new GameplayScreen(level, subLevel), ControllingPlayer);
                        ExitScreen();
                        return;
                    }
                }
            }

            // Reached only when neither select nor a tap on the controller image started the
            // level.
            base.HandleInput(input);
        }
    }
}
