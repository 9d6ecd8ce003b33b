namespace Blocks_On_A_Plane
{
    /// <summary>
    /// The size of a particle and the range of its speed, in world units.
    /// </summary>
    public class ParticleSettings
    {
        public float size = 0.15f;
        public float minSpeed = 2;
        public float maxSpeed = 8;
    }
}
