/*
 * Font kinds: Unity 0, NGUI 1.
 */
namespace Planet.Enums.View {
    public enum FontType {
        Unity,
        NGUI
    }
}
