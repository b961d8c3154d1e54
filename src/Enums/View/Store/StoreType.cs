/*
 * Store kinds, with None last at 2 rather than first at 0.
 */
namespace Planet.Enums.View.Store {
    public enum StoreType {
        Exchange,
        Purchase,
        None
    }
}
