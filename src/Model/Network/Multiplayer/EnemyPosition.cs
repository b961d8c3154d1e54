/*
 * Plain pair of position and rotation vectors for an enemy.
 */
using UnityEngine;

namespace Planet.Model.Network.Multiplayer
{
    public struct EnemyPosition
    {
        public Vector3 Rotation;
        public Vector3 Position;
    }
}
