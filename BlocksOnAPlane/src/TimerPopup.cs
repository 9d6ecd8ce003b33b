/*
 * Floating text drawn with the menu font. TimerPopup projects a 3D world point to screen pixels
 * and shows a red "+Nsec" label that grows and fades over one second. TimerCounterPopup shows a
 * minutes:seconds value centred on a given screen point and fades it from its starting colour over
 * two seconds. Each Update advances lifeSpan from 0 to 1 and clears isActive at the end. Draw only
 * calls DrawString, so it must run between the caller's SpriteBatch Begin and End.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using zalveVo;

namespace Blocks_On_A_Plane
{
    public class TimerPopup
    {
        protected Vector2 position;
        private int time;
        protected float lifeSpan;

        /// <summary>
        /// Cleared by Update once lifeSpan reaches 1; lifeSpan is then held at 1, which leaves the
        /// text fully transparent.
        /// </summary>
        public bool isActive = true;

        protected Color textColor = new Color(255, 0, 0);
        protected float textScale = 0.5f;

        //TIMER DRAW POSITION..ALWAYS IN 2D


        protected TimerPopup()
        {

        }

        /// <summary>
        /// The screen position is fixed at construction from the camera at that moment, so the
        /// label does not follow later camera moves.
        /// </summary>
        public TimerPopup(Vector3 point, int time, Camera camera)
        {            
            this.time = time;
            position = Convert3DPointTo2D(point, camera);

            Initialize();
        }

        public virtual void Initialize()
        {
            LoadContent();
        }

        protected virtual void LoadContent()
        {
        }

        public virtual void Update(GameTime gameTime)
        {
            float timeStep = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // lifeSpan counts seconds. After 0.5 s the red is at half strength and the scale is
            // 0.75; at 1 s it is transparent at scale 1.
            lifeSpan += timeStep;

            if (lifeSpan >= 1)
            {
                isActive = false;
                lifeSpan = 1;
            }

            float lifeSpanStep = 1 - lifeSpan;

            textColor = new Color(255, 0, 0) * lifeSpanStep;

            textScale = 0.5f + (.5f * lifeSpan);
        }            

        public virtual void Draw(ScreenManager screenManager, GameTime gameTime)
        {
            SpriteBatch spriteBatch = screenManager.SpriteBatch;

            SpriteFont font = screenManager.MenuFont;

            string timeText = "+" + time.ToString() + "sec";

            spriteBatch.DrawString(font, timeText, position, textColor, 0, Vector2.Zero, textScale, SpriteEffects.None, 0f);
        }

        public Vector2 Convert3DPointTo2D(Vector3 point, Camera camera)
        {
            // Transforms the point into clip space with the combined view and projection matrices.
            Vector4 point3D = Vector4.Transform(point, camera.view * camera.projection);

            if (point3D.W == 0.0f)
            {
                // A W of zero is replaced by a tiny value so the perspective divide cannot divide
                // by zero.
                point3D.W = 0.000001f;
            }

            Vector3 ndcvec = new Vector3(point3D.X / point3D.W, point3D.Y / point3D.W, point3D.Z / point3D.W);

            float mid_x = camera.screenSize.X / 2.0f;
            float mid_y = camera.screenSize.Y / 2.0f;

            Vector2 res = new Vector2();

            // Maps normalized coordinates from -1..1 to pixels, with Y flipped because screen Y
            // grows downward. For a 1280 by 720 screen, (0.5, 0.5) becomes (960, 180).
            res.X =  ndcvec.X * mid_x + mid_x;
            res.Y = -ndcvec.Y * mid_y + mid_y;

            return res;
        }
    }

    public class TimerCounterPopup : TimerPopup
    {
        private TimeSpan timeSpan;
        private string timeSpanString;
        private Color startColor;

        /// <summary>
        /// Uses the protected parameterless constructor and sets position directly in screen
        /// pixels, with no projection.
        /// </summary>
        public TimerCounterPopup(Vector2 point, TimeSpan timeSpan, Color textColor)
        {            
            position = point;
            this.timeSpan = timeSpan;
            this.textColor = textColor;
            startColor = textColor;

            timeSpanString = timeSpan.Minutes.ToString("00") + ":" + timeSpan.Seconds.ToString("00");

            Initialize();                  
        }

        public override void Initialize()
        {
            textScale = 0.8f;
            LoadContent();
        }

        protected override void LoadContent()
        {

        }

        public override void Update(GameTime gameTime)
        {
            float timeStep = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Half-speed ageing stretches the life to two seconds, while the scale grows from 0.8
            // to 2.3.
            lifeSpan += timeStep * 0.5f;

            if (lifeSpan >= 1)
            {
                isActive = false;
                lifeSpan = 1;
            }

            float lifeSpanStep = 1 - lifeSpan;

            // The colour given at the start fades linearly, as in TimerPopup.
            textColor = startColor * lifeSpanStep;

            textScale = 0.8f + (1.5f * lifeSpan);
        }

        public override void Draw(ScreenManager screenManager, GameTime gameTime)
        {
            SpriteBatch spriteBatch = screenManager.SpriteBatch;

            SpriteFont font = screenManager.MenuFont;            

            // Centring the origin on the measured string keeps the text centred on its point as it
            // scales up.
            Vector2 timeSpanOrigin = new Vector2(font.MeasureString(timeSpanString).X / 2, font.MeasureString(timeSpanString).Y / 2);

            spriteBatch.DrawString(font, timeSpanString, position, textColor, 0, timeSpanOrigin, textScale, SpriteEffects.None, 0f);
        }

    }
}
