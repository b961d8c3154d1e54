/*
 * Another player's view: initialized from EnemyInfo, then skinned, animated, moved, tinted by
 * light and destroyed.
 */
namespace Planet.View.Entity
{
    using System;

    using Model.Entity;
    using Model.Network.Multiplayer;

    using Tools.Map;

    using UnityEngine;

    /// <summary>
    /// Inside Planet.View.Entity, a six-argument Action resolves to this delegate rather than
    /// System.Action; its parameters are always a Vector3, two floats, a long and two bools,
    /// whatever the type arguments.
    /// </summary>
    public delegate void Action<T1, T2, T3, T4, T5, T6>(Vector3 p1, float p2, float p3, long p4, bool p5, bool p6);

    public interface IEnemyView : IEntityView
    {
        event Action<IEnemyView, Vector3i> LocationChanged;

        void Init(EnemyInfo info);

        void SetSkin(int newSkinId);

        void DigAnimation(bool once);

        void Action(Enums.ActionType action, int weaponId);

        void StopAnimation();

        void WalkAnimation();

        void MoveTo(Vector3 mpPosition, Vector3 mpRotation, bool isInstant);

        void Destroy();

        void CheckVisibility();

        IEnemy Enemy { get; }

        void SetColor(byte lightLevel, Color color);

        byte LastLightLevel { get; }
    }
}
