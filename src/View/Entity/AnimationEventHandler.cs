using System;
using UnityEngine;

namespace Planet.View.Entity
{
    /// <summary>
    /// Sits on the hand's item object; the hand's animation clips call its methods at their key
    /// frames, and it passes them on as events.
    /// </summary>
    public class AnimationEventHandler : MonoBehaviour
    {
        public event Action HitTargetBlock;
        public event Action Eat;
        public event Action Walk;

        /// <summary>
        /// Called by the dig and build clips when the item meets the block.
        /// </summary>
        public void OnHitTargetBlock()
        {
            Raise(HitTargetBlock);
        }

        /// <summary>
        /// Called by the eat clip when a bite is taken.
        /// </summary>
        public void OnEat()
        {
            Raise(Eat);
        }

        /// <summary>
        /// Called by the walk clip at each step.
        /// </summary>
        public void OnWalk()
        {
            Raise(Walk);
        }

        private static void Raise(Action handler)
        {
            if (handler != null)
                handler();
        }
    }
}
