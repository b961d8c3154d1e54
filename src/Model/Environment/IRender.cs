/*
 * Fog settings: on or off, start and end distance, and a Color32.
 */
using UnityEngine;

namespace Planet.Model.Environment {
    public interface IRender {
        bool Fog { get; set; }
        float FogEndDistance { get; set; }
        float FogStartDistance { get; set; }
        Color32 FogColor { get; set; }
    }
}
