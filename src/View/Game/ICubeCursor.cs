/*
 * Cursor cube positioned and scaled by callers, shown with a break flag and break time, or hidden.
 */
using Uniject;
using UnityEngine;

namespace Planet.View.Game
{
    public interface ICubeCursor : ITestableComponent
    {
        void Hide();
        void Show(bool @break, float breakTime);
        void SetLocalScale(Vector3 localScale);
        void SetPosition(Vector3 position);
    }
}
