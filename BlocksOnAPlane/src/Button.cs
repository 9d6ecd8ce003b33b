using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace Blocks_On_A_Plane
{
    /// <summary>
    /// A handle drawn from a texture that the single touch point the game keeps can drag, inside
    /// its drag restrictions: the sliders of the sound options.
    /// </summary>
    public class Button : DrawableGameComponent
    {
        #region Fields
        private Texture2D texture;
        private SpriteBatch spriteBatch;
        private Vector2 positionOfOrigin;
        private bool isDragging;
        #endregion

        #region Events
        /// <summary>
        /// Raised when a drag moves the handle; the sender is the Button.
        /// </summary>
        public event EventHandler PositionChanged;
        #endregion

        #region Properties
        /// <summary>
        /// The point of the texture that sits at PositionOfOrigin.
        /// </summary>
        public Vector2 PositionOrigin { private get; set; }

        public Vector2 TextureCenter
        {
            get { return new Vector2(texture.Width / 2, texture.Height / 2); }
        }

        public Vector2 PositionOfOrigin
        {
            get { return positionOfOrigin; }
            set { positionOfOrigin = value; }
        }

        /// <summary>
        /// The area the origin may be dragged in; a zero height keeps the handle on one row.
        /// </summary>
        public Rectangle DragRestrictions { get; set; }

        public bool AllowDrag { private get; set; }

        private Rectangle Bounds
        {
            get
            {
                return new Rectangle((int)(positionOfOrigin.X - PositionOrigin.X), (int)(positionOfOrigin.Y - PositionOrigin.Y),
                    texture.Width, texture.Height);
            }
        }
        #endregion

        public Button(Texture2D texture, Game game)
            : base(game)
        {
            this.texture = texture;
        }

        public void SetSpriteBatch(SpriteBatch spriteBatch)
        {
            this.spriteBatch = spriteBatch;
        }

        #region Update and Draw
        public override void Update(GameTime gameTime)
        {
            TouchLocation? touch = ((BlocksOnAPlane)Game).touchLocation;

            if (!AllowDrag || touch == null || touch.Value.State == TouchLocationState.Released)
            {
                isDragging = false;
                return;
            }

            Vector2 touchPosition = touch.Value.Position;

            // A drag starts on the handle and follows the touch until it is released.
            if (!isDragging)
                isDragging = touch.Value.State == TouchLocationState.Pressed && Bounds.Contains(touchPosition);

            if (isDragging)
            {
                Rectangle area = DragRestrictions;
                Vector2 newPosition = new Vector2(MathHelper.Clamp(touchPosition.X, area.Left, area.Right),
                                                  MathHelper.Clamp(touchPosition.Y, area.Top, area.Bottom));

                if (newPosition != positionOfOrigin)
                {
                    positionOfOrigin = newPosition;

                    if (PositionChanged != null)
                        PositionChanged(this, EventArgs.Empty);
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            spriteBatch.Begin();
            spriteBatch.Draw(texture, positionOfOrigin, null, Color.White, 0, PositionOrigin, 1, SpriteEffects.None, 0);
            spriteBatch.End();
        }
        #endregion
    }
}
