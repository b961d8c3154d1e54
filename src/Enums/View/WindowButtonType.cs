/*
 * Window buttons: Positive 0, Negative 1, Neutral 2.
 */
namespace Planet.Enums.View {
    public enum WindowButtonType {
        Positive,
        Negative,
        Neutral
    }
}
