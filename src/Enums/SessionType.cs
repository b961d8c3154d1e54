/*
 * Session kinds, with None 0 as the default value.
 */
namespace Planet.Enums {
	public enum SessionType {
		None,
		Guest,
		Facebook
	}
}
