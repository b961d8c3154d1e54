/*
 * Lets code show or hide a sun object, set its scale and tint, and reach its renderer.
 */
using UnityEngine;

namespace Planet.View.Environment
{
    public interface ISunGameObject
    {
        void SetActive(bool state);

        Vector3 LocalScale { get; set; }

        MeshRenderer MeshRenderer { get; }

        void SetColor(Color32 color);
    }
}
