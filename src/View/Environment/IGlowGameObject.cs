/*
 * Gives a glow object a visibility toggle and a tint colour.
 */
using UnityEngine;

namespace Planet.View.Environment
{
    public interface IGlowGameObject
    {
        void SetActive(bool state);
        void SetColor(Color32 color);
    }
}
