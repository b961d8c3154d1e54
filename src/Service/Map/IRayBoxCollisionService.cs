/*
 * Casts rays into the block grid, returning nullable block positions, nullable intersection points
 * and CardinalDirections block sides.
 */
namespace Planet.Service.Map
{
    using Enums;
    using Tools.Map;

    using UnityEngine;

    public interface IRayBoxCollisionService
    {
        Vector3? Intersection(Ray ray, float distance, bool lockY = false);

        /// <summary>
        /// Two overloads, one adding an explicit interaction distance; the inside flag comes first
        /// in both.
        /// </summary>
        Vector3i? Raycast(bool inside, Ray worldRay);
        Vector3i? Raycast(bool inside, Ray worldRay, float interactionDistance);
        /// <summary>
        /// Returns the hit block, a second block position and the intersection point through
        /// nullable out parameters instead of a return value.
        /// </summary>
        void Raycast(Ray worldRay, out Vector3i? blockPos, out Vector3i? outBlockPos, out Vector3? intersectionPos);

        CardinalDirections GetBlockSide(Vector3 intersectionPos, Vector3i targetPos);
        CardinalDirections GetBlockSide(Ray worldRay);
    }
}
