/*
 * Exposes a moon object's renderer and scale, and toggles whether it is visible.
 */
using UnityEngine;

namespace Planet.View.Environment
{
    public interface IMoonGameObject
    {
        MeshRenderer MeshRenderer { get; }

        Vector3 LocalScale { get; set; }

        void SetActive(bool state);
    }
}
