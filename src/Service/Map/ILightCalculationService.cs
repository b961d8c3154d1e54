/*
 * UpdateLight takes a LightType and three separate ints, and CanBlockSeeTheSky takes a Vector3i;
 * both work on the IMap passed to Initialize. Two converters map an offset or a level to a float
 * intensity.
 */
namespace Planet.Service.Map
{
    using Model.Map;
    using Enums;
    using Tools.Map;

    public interface ILightCalculationService
    {
        void UpdateLight(LightType lightType, int x, int y, int z);

        bool CanBlockSeeTheSky(Vector3i pos);

        void Initialize(IMap map);

        float GetLightIntensityByOffset(int lightLevelOffset);

        float GetLightIntensityByLightLevel(int lightLevel);

        /// <summary>
        /// IOptionsService.SetDarkAreaBrightness takes a float of the same kind.
        /// </summary>
        void SetLightCoef(float darkAreaBrightness);
    }
}
