/*
 * Wraps Unity's global RenderSettings fog values behind an instance interface. Each getter and
 * setter reads or writes the one scene-wide setting, so a change made through any instance affects
 * all rendering.
 */
using UnityEngine;

namespace Planet.Model.Environment
{
    public class Render : IRender
    {
        public bool Fog
        {
            get { return RenderSettings.fog; }
            set { RenderSettings.fog = value; }
        }

        public float FogEndDistance
        {
            get { return RenderSettings.fogEndDistance; }
            set { RenderSettings.fogEndDistance = value; }
        }

        public float FogStartDistance
        {
            get { return RenderSettings.fogStartDistance; }
            set { RenderSettings.fogStartDistance = value; }
        }

        public Color32 FogColor
        {
            get { return RenderSettings.fogColor; }
            set { RenderSettings.fogColor = value; }
        }
    }
}
