/*
 * Joystick parts: Center 0, then four directions. The enum is internal to the assembly.
 */
namespace Planet.Enums.View {
    enum JoystickButton {
        Center,
        Forward,
        Backward,
        Left,
        Right,
    }
}
