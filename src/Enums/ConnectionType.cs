/*
 * Two transports: Tcp 0 and Udt 1.
 */
namespace Planet.Enums {
    public enum ConnectionType {
        Tcp,
        Udt,
    }
}
