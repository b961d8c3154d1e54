/*
 * Main menu buttons, from Help 0 through Videos 9.
 */
namespace Planet.Enums.View {
    public enum MainMenuButtonType {
        Help,
        More,
        Options,
        Play,
        RateUs,
        Skin,
        LogOut,
        Invite,
        Store,
        Videos,
    }
}
