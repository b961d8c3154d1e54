/*
 * Block hit effects driven by world rays: selection, dig start, dig stop with an optional ray, and
 * item hits toward a look point.
 */
using UnityEngine;

namespace Planet.View.SFX
{
    public interface IBlockHitSfxView
    {
        void Select(bool state, Ray worldRay);
        void DigStart(Ray worldRay);
        void DigStop(Ray? ray);
        void ItemOnHitTargetBlock(Vector3 lookAt);
    }
}
