/*
 * The LightLevelChanged event has no arguments, so listeners read CurrentLightLevelOffset for the
 * new value.
 */
namespace Planet.Service.Environment
{
    using System;

    public interface ISunLightService
    {
        event Action LightLevelChanged;

        void Enable();

        void Disable();

        int CurrentLightLevelOffset { get; }
    }
}
