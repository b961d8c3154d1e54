/*
 * Moon and star phases, from WaitDay 0 to Disappear 3.
 */
namespace Planet.Enums.Environment {
    public enum MoonStarsState {
        WaitDay,
        Appear,
        Show,
        Disappear,
    }
}
