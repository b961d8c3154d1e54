/*
 * Block shape kinds: Cube 0, Flat 1, Stairs 2.
 */
namespace Planet.Enums {
    public enum BlockType {
        Cube,
        Flat,
        Stairs
    }
}
