/*
 * Updates and draws the level HUD: a time counter, a moves counter and three lists of short-lived
 * popups. Timer and magnetic block popups all run at once and are dropped once they go inactive.
 * Text popups form a queue in which only the first is updated and drawn, so each one waits for the
 * one before it to finish. Both counters are built in LoadContent, so it must run before Update,
 * Draw, AddTimerPopup, the getters or RestartHudManager.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Blocks_On_A_Plane
{
    public class HudManager : GameScreenComponent
    {
        private TimerCounter timerCounter;
        private MovesCounter movesCounter;
        /// <summary>
        /// Also holds the popups added by AddTimerCounterPopup and AddMovesCounterPopup, so those
        /// types are stored here as TimerPopup.
        /// </summary>
        private List<TimerPopup> timerPopups = new List<TimerPopup>();
        private List<MagneticBlockPopup> stickyBlockPopups = new List<MagneticBlockPopup>();
        /// <summary>
        /// Kept in the order added; only index 0 is live.
        /// </summary>
        private List<TextPopup> textPopups = new List<TextPopup>();

        #region Properties

        public float TimerRectanglePressedTimer
        {
            set { timerCounter.TimerRectanglePressedTimer = value; }
        }

        public float MovesRectanglePressedTimer
        {
            set { movesCounter.MovesRectanglePressedTimer = value; }
        }

        #endregion

        public HudManager(GameScreen gameScreen)
            : base(gameScreen)
        {
            Initialize();
        }

        public override void LoadContent()
        {
            timerCounter = new TimerCounter(GameScreen, this);
            movesCounter= new MovesCounter(GameScreen, this);
        }

        public override void Update(GameTime gameTime)
        {
            timerCounter.Update(gameTime);
            movesCounter.Update(gameTime);
            
            for (int i = 0; i < timerPopups.Count; i++)
            {
                timerPopups[i].Update(gameTime);
                if (!timerPopups[i].isActive)
                {
                    timerPopups.RemoveAt(i);
                    // Stepping back after RemoveAt keeps the element that slid into slot i from
                    // being skipped this frame.
                    i--;
                }
            }

            for (int i = 0; i < stickyBlockPopups.Count; i++)
            {
                stickyBlockPopups[i].Update(gameTime);
                if (!stickyBlockPopups[i].isActive)
                {
                    stickyBlockPopups.RemoveAt(i);
                    i--;
                }
            }

            // Only the head of the queue advances; once it goes inactive it is removed, and the
            // next one starts on the following frame.
            if (textPopups.Count > 0)
            {
                textPopups[0].Update(gameTime);
                if (!textPopups[0].isActive)
                {
                    textPopups.RemoveAt(0);
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = GameScreen.ScreenManager.SpriteBatch;
            // Every HUD element is drawn in this one point-sampled batch, and Deferred mode draws
            // in call order, so popups land over the counters and the text popup over everything.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.PointClamp, null, null);

            timerCounter.Draw(gameTime);
            movesCounter.Draw(gameTime);

            for (int i = 0; i < timerPopups.Count; i++)
            {
                timerPopups[i].Draw(GameScreen.ScreenManager, gameTime);
            }

            for (int i = 0; i < stickyBlockPopups.Count; i++)
            {
                stickyBlockPopups[i].Draw(gameTime);
            }

            if (textPopups.Count > 0)
            {
                textPopups[0].Draw(gameTime);
            }

            spriteBatch.End();
        }

        public void AddTimerPopup(Vector3 position, int time)
        {
            // The seconds count toward the counter at once, before the popup shows; the popup is
            // given the active camera along with its world position.
            timerCounter.AddTime(time);
            timerPopups.Add(new TimerPopup(position, time, this.GameScreen.ScreenManager.CameraManager.GetActiveCamera()));
        }

        public void AddTimerCounterPopup(Vector2 position, TimeSpan timeSpan, Color textColor)
        {
            timerPopups.Add(new TimerCounterPopup(position, timeSpan, textColor));
        }

        public void AddMovesCounterPopup(Vector2 position)
        {
            timerPopups.Add(new MovesCounterPopup(position));
        }

        public void AddStickyBlockPopup(Vector3 position, float rotation)
        {
            // The sound plays when the popup is added, not when it is drawn.
            GameScreen.ScreenManager.SoundManager.PlayMagneticBlock();
            stickyBlockPopups.Add(new MagneticBlockPopup(GameScreen, position, rotation, this.GameScreen.ScreenManager.CameraManager.GetActiveCamera()));
        }

        public void AddTextPopup(string text)
        {
            textPopups.Add(new TextPopup(this.GameScreen, text));
        }

        public void AddTextPopup(string text, float activeTime)
        {
            textPopups.Add(new TextPopup(this.GameScreen, text, activeTime));
        }

        public void AddAwardmentPopup(GameScreen gameScreen, string awardment, Texture2D texture)
        {
            textPopups.Add(new AwardmentPopup(gameScreen, awardment, texture));
        }

        public void AddPixelBlockedPopup()
        {
            textPopups.Add(new PixelBlockedPopup(this.GameScreen));
        }

        public TimeSpan GetTotalTime()
        {
            return timerCounter.TotalTime;
        }

        public int GetMovesCount()
        {
            return movesCounter.MovesCount;
        }

        /// <summary>
        /// Increments the number of moves
        /// </summary>
        public void IncrementMovesCounter()
        {
            movesCounter.IncrementMovesCount();
        }

        /// <summary>
        /// Drops only the magnetic block popups; timer and text popups keep running.
        /// </summary>
        public void ClearMagnets()
        {
            stickyBlockPopups.Clear();
        }

        public void ClearPopups()
        {
            timerPopups.Clear();
            stickyBlockPopups.Clear();
            textPopups.Clear();
        }

        public void RestartHudManager()
        {
            timerCounter.Reset();
            timerPopups.Clear();
            stickyBlockPopups.Clear();
            textPopups.Clear();

            movesCounter.Reset();

            // The lists were just cleared, so after a restart these two popups are the only ones.
            // They sit at the counters' own positions and start from zero time in white.
            AddTimerCounterPopup(timerCounter.Position, TimeSpan.Zero, Color.White);
            AddMovesCounterPopup(movesCounter.Position);
        }
    }
}
