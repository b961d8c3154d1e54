/*
 * Armor slots backed by byte, running from Helmet 0 to Boots 3.
 */
namespace Planet.Enums {

	public enum ArmorType : byte {
		Helmet = 0,

		ChestPlate = 1,

		Leggins = 2,

		Boots = 3
	}
}
