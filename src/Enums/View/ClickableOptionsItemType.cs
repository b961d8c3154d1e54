/*
 * Clickable option items: 13 members numbered 0 to 12, from UserName to Pack1Texture.
 */
namespace Planet.Enums.View {
    public enum ClickableOptionsItemType {
        UserName,
        Skin,
        EnableSound,
        DisableNight,
        EnableClouds,
        LockScreenOrientation,
        InvertYAxis,
        EnableAutoJump,
        SplitControls,
        LeftHanded,
        HideModePad,
        DefaultTexture,
        Pack1Texture,
    }
}
