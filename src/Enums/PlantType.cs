/*
 * Plant kinds, from Plains 0 through Crop 6.
 */
namespace Planet.Enums {
	public enum PlantType {
		Plains,
		Desert,
		Beach,
		Cave,
		Water,
		Nether,
		Crop
	}
}
