/*
 * Atlas kinds, Opaque through Hand, numbered 0 to 6.
 */
namespace Planet.Enums {
    public enum AtlasType {
        Opaque,
        Transparent,
        Translucent,
        Clouds,
        NGUI,
        Skins,
        Hand
    }
}
