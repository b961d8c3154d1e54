/*
 * Sun phases, from Sleep 0 to Set 3.
 */
namespace Planet.Enums.Environment {
    public enum SunState {
        Sleep,
        Rise,
        Walk,
        Set,
    }
}
