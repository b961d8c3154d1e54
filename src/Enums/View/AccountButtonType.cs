/*
 * Two account buttons, numbered 0 and 1.
 */
namespace Planet.Enums.View {
    public enum AccountButtonType {
        Guest,
        Facebook
    }
}
