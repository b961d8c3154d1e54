/*
 * Lets code move a cloud object, tint it, reach its mesh and renderer, and destroy it.
 */
using UnityEngine;
using Uniject;
using Planet.Tools.Map;

namespace Planet.View.Environment
{
    public interface ICloudGameObject
    {
        MeshFilter MeshFilter { get; }
        MeshRenderer Renderer { get; }
		Vector3 LocalPosition { get; set; }

        void Destroy();
        void Translate(float x, float y, float z);
        void SetColor(Color32 color);
    }
}
