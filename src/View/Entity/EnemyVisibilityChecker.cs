using System;
using UnityEngine;

namespace Planet.View.Entity
{
    /// <summary>
    /// Sits on an enemy's model and tells when any camera starts or stops seeing it.
    /// </summary>
    public class EnemyVisibilityChecker : MonoBehaviour
    {
        public event Action Visible;
        public event Action Invisible;

        private void OnBecameVisible()
        {
            if (Visible != null)
                Visible();
        }

        private void OnBecameInvisible()
        {
            if (Invisible != null)
                Invisible();
        }
    }
}
