namespace Planet.View.Particle
{
    /// <summary>
    /// Marks the furnace particle so it gets its own binding and pool.
    /// </summary>
    public interface IFurnaceParticle : IParticle
    {
    }
}
