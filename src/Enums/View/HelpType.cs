/*
 * Help menu entries, from Wiki 0 through ReportProblem 9.
 */
namespace Planet.Enums.View {
    public enum HelpType {
        Wiki,
        Forum,
        Videos,
        WebSite,
        Updates,
        Facebook,
        Twitter,
        Support,
        Everyplay,
        ReportProblem,
    }
}
