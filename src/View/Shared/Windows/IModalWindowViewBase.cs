/*
 * Base for modal windows: a settable three-dimensional position.
 */
using UnityEngine;

namespace Planet.View.Shared.Windows
{
    public interface IModalWindowViewBase
    {
        Vector3 Position { get; set; }
    }
}
