/*
 * Particle kinds Torch, Furnace and Lava, numbered 0 to 2.
 */
namespace Planet.Enums {
	public enum ParticleType {
		Torch,
		Furnace,
		Lava
	}
}
