/*
 * Selectable texture packs, Default (0) and Pack1 (1), as taken by IOptionsService.SetTexturePack.
 */
namespace Planet.Model.Options
{
    public enum TexturePack
    {
        Default,
        Pack1
    }
}
