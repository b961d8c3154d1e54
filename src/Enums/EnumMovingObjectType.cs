/*
 * Moving object kinds: Tile 0, Entity 1.
 */
namespace Planet.Enums {
	public enum EnumMovingObjectType {
		Tile,
		Entity
	}
}
