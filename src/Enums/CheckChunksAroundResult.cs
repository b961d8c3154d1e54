/*
 * Three possible outcomes of checking the surrounding chunks.
 */
namespace Planet.Enums {
    public enum CheckChunksAroundResult {
        Surrounded,
        SurroundedWithStubs,
        NotSurrounded
    }
}
