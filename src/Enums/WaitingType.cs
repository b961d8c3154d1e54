/*
 * Waiting kinds; None, which is 0, is also the default for ISpinnerController.Show.
 */
namespace Planet.Enums {
    public enum WaitingType {
        None,
        Connecting,
        Teleporting,
        Respawning
    }
}
