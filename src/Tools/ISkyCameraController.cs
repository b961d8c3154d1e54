/*
 * Sky camera toggled by SetActive, with a settable Color32 background, an ITransform to follow,
 * and a read-only Position.
 */
namespace Planet.Tools
{
    using Uniject;

    using UnityEngine;

    public interface ISkyCameraController
    {
        void SetActive(bool state);

        Color32 BackgroundColor { get; set; }

        void SetFollowCamera(ITransform transform);

        Vector3 Position { get; }
    }
}
