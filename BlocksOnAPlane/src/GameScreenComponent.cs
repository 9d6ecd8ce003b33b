/*
 * Abstract base for pieces owned by a GameScreen. It keeps the owning screen for subclasses and
 * supplies empty virtual lifecycle hooks. Initialize only calls LoadContent, so an override of
 * Initialize that skips base also skips loading.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Blocks_On_A_Plane
{
    public abstract class GameScreenComponent
    {
        private GameScreen gameScreen;

        protected GameScreen GameScreen
        {
            get { return gameScreen; }
            set { gameScreen = value; }
        }

        public GameScreenComponent(GameScreen gameScreen)
        {
            this.GameScreen = gameScreen;
        }

        public virtual void Initialize()
        {
            LoadContent();
        }

        public virtual void LoadContent() { }

        public virtual void UnloadContent() { }

        public virtual void Update(GameTime gameTime) { }

        public virtual void Draw(GameTime gameTime) { }
    }
}
