namespace Blocks_On_A_Plane
{
    /// <summary>
    /// The ranges an explosion's life, round time (both in milliseconds), particles per round and
    /// particle count are drawn from.
    /// </summary>
    public class ParticleExplosionSettings
    {
        public int minLife = 300;
        public int maxLife = 600;
        public int minRoundTime = 10;
        public int maxRoundTime = 40;
        public int minParticlesPerRound = 10;
        public int maxParticlesPerRound = 30;
        public int minParticles = 60;
        public int maxParticles = 150;
    }
}
