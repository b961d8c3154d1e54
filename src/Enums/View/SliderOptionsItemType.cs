/*
 * Slider options: ViewDistance 0, DarkAreaBrightness 1.
 */
namespace Planet.Enums.View {
    public enum SliderOptionsItemType {
        ViewDistance,
        DarkAreaBrightness
    }
}
