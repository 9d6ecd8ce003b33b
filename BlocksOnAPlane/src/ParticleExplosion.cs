/*
 * Runs one burst of particles on the puzzle's plane. The constructor copies the colours texture
 * into an array and sets up the first round. Update counts down the burst's life, sends rounds of
 * particles while life remains, and moves, ages and removes them. The overload taking the managers
 * then stops particles at the solid blocks of the active puzzle. Draw turns each live particle
 * into a fading square, and IsDead reports true only once life is spent and the last particle has
 * gone, so callers keep updating and drawing until then.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Blocks_On_A_Plane
{
    /// <summary>
    /// A burst of coloured particles from a point. Every round of its life it sends out more
    /// particles in random directions, with colours read from its colours texture, until it has
    /// sent its maximum; each particle fades over the explosion's whole life, and the explosion is
    /// dead once its life is over and its particles are gone.
    /// </summary>
    public class ParticleExplosion
    {
        /// <summary>
        /// A class rather than a struct, so the collision pass can change Velocity through the
        /// list's references inside a foreach.
        /// </summary>
        class Particle
        {
            public Vector3 Position;
            public Vector3 Velocity;
            public Color Color;
            /// <summary>
            /// Milliseconds since the particle was sent, weighed against particleLife to fade and
            /// remove it.
            /// </summary>
            public float Age;
        }

        #region Fields
        /// <summary>
        /// One generator shared by every explosion for directions, speeds and colours.
        /// </summary>
        private static Random random = new Random();

        private GraphicsDevice graphicsDevice;
        private Vector3 position;
        /// <summary>
        /// How long the explosion and each of its particles last, in milliseconds.
        /// </summary>
        private float particleLife;
        /// <summary>
        /// Counts down in milliseconds and goes below zero once spent; rounds stop then, but the
        /// particles still age out.
        /// </summary>
        private int lifeLeft;
        private int roundTime;
        private int timeSinceLastRound;
        private int particlesPerRound;
        private int maxParticles;
        /// <summary>
        /// Counts every particle ever sent, not the live ones, so maxParticles caps the whole
        /// burst.
        /// </summary>
        private int particlesSent;
        private Color[] colors;
        private ParticleSettings particleSettings;
        private BasicEffect effect;
        private List<Particle> particles = new List<Particle>();
        #endregion

        public ParticleExplosion(GraphicsDevice graphicsDevice, Vector3 position, int lifeLeft, int roundTime,
            int particlesPerRound, int maxParticles, Texture2D colorsTexture, ParticleSettings particleSettings,
            BasicEffect effect)
        {
            this.graphicsDevice = graphicsDevice;
            this.position = position;
            this.lifeLeft = lifeLeft;
            // Keeps the starting life while lifeLeft counts down, so a particle from the last
            // round still gets the full span; as a float it also makes Age / particleLife a
            // fraction in Draw.
            particleLife = lifeLeft;
            this.roundTime = roundTime;
            this.particlesPerRound = particlesPerRound;
            this.maxParticles = maxParticles;
            this.particleSettings = particleSettings;
            this.effect = effect;

            colors = new Color[colorsTexture.Width * colorsTexture.Height];
            colorsTexture.GetData(colors);

            // The first round goes out at once.
            timeSinceLastRound = roundTime;
        }

        #region Update and Draw
        public void Update(GameTime gameTime)
        {
            // Truncated to whole milliseconds, so a 16.67 ms frame counts as 16.
            int elapsed = (int)gameTime.ElapsedGameTime.TotalMilliseconds;

            lifeLeft -= elapsed;
            timeSinceLastRound += elapsed;

            // Example with roundTime 20 and 16 ms frames: the primed 20 becomes 36, so a round
            // goes out and the count resets to 0; the next frame reads 16, so nothing is sent; the
            // frame after reads 32, so another round goes out. Whatever passed roundTime is
            // dropped by the reset.
            if (lifeLeft > 0 && timeSinceLastRound >= roundTime)
            {
                timeSinceLastRound = 0;

                // Stops partway through a round at the cap: 30 per round with a maximum of 100
                // sends 30, 30, 30, then 10.
                for (int i = 0; i < particlesPerRound && particlesSent < maxParticles; i++, particlesSent++)
                    particles.Add(NewParticle());
            }

            float seconds = (float)gameTime.ElapsedGameTime.TotalSeconds;

            for (int i = 0; i < particles.Count; i++)
            {
                particles[i].Position += particles[i].Velocity * seconds;
                particles[i].Age += elapsed;

                if (particles[i].Age >= particleLife)
                {
                    particles.RemoveAt(i);
                    // Steps back so the particle that shifted into slot i is not skipped.
                    i--;
                }
            }
        }

        /// <summary>
        /// Updates the explosion, and stops the particles that run into the solid blocks of the
        /// active puzzle.
        /// </summary>
        public void Update(GameTime gameTime, PuzzleManager puzzleManager, BlockManager blockManager)
        {
            Update(gameTime);

            Puzzle puzzle = puzzleManager.GetActivePuzzle();
            Vector3 topLeft = puzzle.GetPosition();
            float halfSize = particleSettings.size / 2;

            foreach (Particle particle in particles)
            {
                // One world unit per cell, columns growing with X and rows growing as Y falls. For
                // a top-left of (-3, 5) and a particle at (-0.6, 2.2), col is round(2.4) = 2 and
                // row is round(2.8) = 3.
                int col = (int)Math.Round(particle.Position.X - topLeft.X);
                int row = (int)Math.Round(topLeft.Y - particle.Position.Y);

                if (row < 0 || row >= puzzle.TotalRows || col < 0 || col >= puzzle.TotalColumns)
                    continue;

                BlockState state = puzzle.puzzleBlocks[row, col].GetCurrentBlockState();
                // Particles pass through empty, line and error cells.
                if (state == BlockState.Empty || state == BlockState.Line || state == BlockState.Error)
                    continue;

                BoundingBox box = new BoundingBox(particle.Position - new Vector3(halfSize), particle.Position + new Vector3(halfSize));

                // Only the velocity axis facing the side that was hit is zeroed, so a particle can
                // slide along a block's face.
                switch (puzzle.ParticleCollidesWith(row, col, box))
                {
                    case CollisionState.Top:
                    case CollisionState.Bottom:
                        particle.Velocity.Y = 0;
                        break;
                    case CollisionState.Left:
                    case CollisionState.Right:
                        particle.Velocity.X = 0;
                        break;
                }
            }
        }

        public bool IsDead()
        {
            return lifeLeft <= 0 && particles.Count == 0;
        }

        public void Draw(zalveVo.Camera camera)
        {
            if (particles.Count == 0)
                return;

            // Six vertices, two triangles, for each particle, sent as one triangle list.
            VertexPositionColor[] vertices = new VertexPositionColor[particles.Count * 6];
            float half = particleSettings.size / 2;

            for (int i = 0; i < particles.Count; i++)
            {
                Vector3 p = particles[i].Position;
                // Fades in a straight line: halfway through a 400 ms life the colour, alpha
                // included, is scaled by 1 - 200/400 = 0.5.
                Color color = particles[i].Color * (1 - particles[i].Age / particleLife);

                vertices[i * 6] = new VertexPositionColor(p + new Vector3(-half, half, 0), color);
                vertices[i * 6 + 1] = new VertexPositionColor(p + new Vector3(half, half, 0), color);
                vertices[i * 6 + 2] = new VertexPositionColor(p + new Vector3(-half, -half, 0), color);
                vertices[i * 6 + 3] = new VertexPositionColor(p + new Vector3(half, half, 0), color);
                vertices[i * 6 + 4] = new VertexPositionColor(p + new Vector3(half, -half, 0), color);
                vertices[i * 6 + 5] = new VertexPositionColor(p + new Vector3(-half, -half, 0), color);
            }

            effect.World = Matrix.Identity;
            effect.View = camera.view;
            effect.Projection = camera.projection;
            effect.TextureEnabled = false;
            effect.VertexColorEnabled = true;

            graphicsDevice.BlendState = BlendState.AlphaBlend;
            // Tests against the scene's depth but writes none, so overlapping see-through
            // particles do not hide one another.
            graphicsDevice.DepthStencilState = DepthStencilState.DepthRead;

            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                graphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleList, vertices, 0, particles.Count * 2);
            }

            // Puts the shared effect and the depth state back for whatever draws next.
            effect.VertexColorEnabled = false;
            graphicsDevice.DepthStencilState = DepthStencilState.Default;
        }
        #endregion

        private Particle NewParticle()
        {
            // Directions lie in the XY plane, so Z velocity stays zero and particles stay on the
            // puzzle's plane.
            double angle = random.NextDouble() * MathHelper.TwoPi;
            float speed = MathHelper.Lerp(particleSettings.minSpeed, particleSettings.maxSpeed, (float)random.NextDouble());

            return new Particle
            {
                Position = position,
                Velocity = new Vector3((float)Math.Cos(angle), (float)Math.Sin(angle), 0) * speed,
                Color = colors[random.Next(colors.Length)],
            };
        }
    }
}
