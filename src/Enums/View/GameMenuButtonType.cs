/*
 * Game menu buttons, from Back 0 through Quit 5.
 */
namespace Planet.Enums.View {
    public enum GameMenuButtonType {
        Back,
        Map,
        PlayerList,
        Options,
        ClearChat,
        Quit,
    }
}
