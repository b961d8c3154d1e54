/*
 * Top bar buttons, from Menu 0 through Store 3.
 */
namespace Planet.Enums.View {
    public enum TopButtonsButtonType {
        Menu,
        Chat,
        ToggleChat,
        Store,
    }
}
