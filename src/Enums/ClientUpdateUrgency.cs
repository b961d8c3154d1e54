/*
 * Update urgency uses negative values: -1 for available and -2 for critical.
 */
namespace Planet.Enums {
    public enum ClientUpdateUrgency {
        UpdateAvailable = -1,
        CriticalUpdateAvailable = -2
    }
}
