using Microsoft.Xna.Framework;

namespace Blocks_On_A_Plane
{
    /// <summary>
    /// Coordinates the move from one set of screens to another: every screen but the background
    /// transitions off, and the new screens are added on top.
    /// </summary>
    static class LoadingScreen
    {
        /// <summary>
        /// Activates the given screens. The loading is quick either way, so loadingIsSlow only
        /// tells the callers' intent.
        /// </summary>
        public static void Load(ScreenManager screenManager, bool loadingIsSlow,
                                PlayerIndex? controllingPlayer, params GameScreen[] screensToLoad)
        {
            // The background stays, since none of the callers adds it again.
            foreach (GameScreen screen in screenManager.GetScreens())
            {
                if (!(screen is BackgroundScreen))
                    screen.ExitScreen();
            }

            foreach (GameScreen screen in screensToLoad)
            {
                screenManager.AddScreen(screen, controllingPlayer);
            }
        }
    }
}
