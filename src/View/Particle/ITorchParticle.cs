namespace Planet.View.Particle
{
    /// <summary>
    /// Marks the torch particle so it gets its own binding and pool.
    /// </summary>
    public interface ITorchParticle : IParticle
    {
    }
}
