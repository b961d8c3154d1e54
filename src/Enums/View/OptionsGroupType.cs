/*
 * Internal, byte-backed option groups, from Profile 0 to TexturePack 3.
 */
namespace Planet.Enums.View {
    enum OptionsGroupType : byte {
        Profile,
        GraphicsAndSound,
        Controls,
        TexturePack,
    }
}
