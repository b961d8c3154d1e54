/*
 * Environment kinds Air, Water, Lava and Unknown, numbered 0 to 3.
 */
namespace Planet.Enums.Environment {
    public enum EnvironmentType {
        Air,
        Water,
        Lava,
        Unknown
    }
}
