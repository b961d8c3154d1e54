namespace Planet.View.Particle
{
    /// <summary>
    /// Marks the lava particle so it gets its own binding and pool.
    /// </summary>
    public interface ILavaParticle : IParticle
    {
    }
}
