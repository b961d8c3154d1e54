/*
 * Game modes: Survival 0, which is the default, and Creative 1.
 */
namespace Planet.Enums {
	public enum GameType {
		Survival,
		Creative
	}
}
