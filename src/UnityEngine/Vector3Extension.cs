/*
 * Extension methods for UnityEngine.Vector3: stepping toward a target with a separate limit per
 * axis, equality within a tolerance, the point where a segment reaches a given coordinate, and
 * squared distance. The class is declared in the UnityEngine namespace, so these methods are
 * available wherever that namespace is already imported.
 */
namespace UnityEngine
{
    using System;

    public static class Vector3Extension
    {
        /// <summary>
        /// The tolerance for EqualTo, applied to each axis separately.
        /// </summary>
        private const float Epsilon = 0.001f;

        /// <summary>
        /// Each component moves independently, by at most that axis's step, and lands exactly on
        /// the target when it is within the step. From (0,0,0) toward (5,-1,0) with a step of
        /// (2,2,2), the result is (2,-1,0). maxStep is a struct copy, so rewriting it here does not
        /// affect the caller. A negative step component throws.
        /// </summary>
        public static Vector3 MoveTowards(this Vector3 obj, Vector3 target, Vector3 maxStep)
        {
            if(maxStep.x < 0f || maxStep.y < 0f || maxStep.z < 0f)
                throw new ArgumentException("max step value should be >= 0", "maxStep");

            var dif = target - obj;

            if (dif.x < 0)
                maxStep.x = -dif.x < maxStep.x ? dif.x : -maxStep.x;
            else if (dif.x < maxStep.x)
                maxStep.x = dif.x;

            if (dif.y < 0)
                maxStep.y = -dif.y < maxStep.y ? dif.y : -maxStep.y;
            else if (dif.y < maxStep.y)
                maxStep.y = dif.y;

            if (dif.z < 0)
                maxStep.z = -dif.z < maxStep.z ? dif.z : -maxStep.z;
            else if (dif.z < maxStep.z)
                maxStep.z = dif.z;

            return obj + maxStep;
        }

        public static bool EqualTo(this Vector3 obj, Vector3 vector3)
        {
            // Every axis must differ by strictly less than Epsilon. The check is a box test, not a
            // distance test.
            return MathU.Abs(obj.x - vector3.x) < Epsilon &&
                   MathU.Abs(obj.y - vector3.y) < Epsilon &&
                   MathU.Abs(obj.z - vector3.z) < Epsilon;
        }

        /// <summary>
        /// Same box test with a tolerance chosen by the caller. A precision of 0 or less never
        /// matches.
        /// </summary>
        public static bool EqualToWithPrecision(this Vector3 obj, Vector3 vector3, float precision)
        {
            return MathU.Abs(obj.x - vector3.x) < precision &&
                   MathU.Abs(obj.y - vector3.y) < precision &&
                   MathU.Abs(obj.z - vector3.z) < precision;
        }

        /// <summary>
        /// Solves for t = (x - obj.x) / xDif along the segment from obj to vec. For example, from
        /// (0,0,0) to (10,4,2) at x = 5, t is 0.5 and the result is (5,2,1), while x = 15 gives t =
        /// 1.5 and returns null. Null is also returned when the segment barely changes in x.
        /// </summary>
        public static Vector3? GetIntermediateWithXValue(this Vector3 obj, Vector3 vec, float x)
        {
            var xDif = vec.x - obj.x;
            var yDif = vec.y - obj.y;
            var zDif = vec.z - obj.z;

            if(MathU.Abs(xDif) < 0.00000001f) 
                return null;

            var xCof = (x - obj.x) / xDif;

            if (xCof >= 0 && xCof <= 1)
                return new Vector3(obj.x + (xDif * xCof), obj.y + (yDif * xCof), obj.z + (zDif * xCof));

            return null;
        }

        /// <summary>
        /// The same segment test as the X version, solved along y.
        /// </summary>
        public static Vector3? GetIntermediateWithYValue(this Vector3 obj, Vector3 vec, float y)
        {
            var xDif = vec.x - obj.x;
            var yDif = vec.y - obj.y;
            var zDif = vec.z - obj.z;

            if (MathU.Abs(yDif) < 0.00000001f)
                return null;

            var yCof = (y - obj.y) / yDif;

            if (yCof >= 0 && yCof <= 1)
                return new Vector3(obj.x + (xDif * yCof), obj.y + (yDif * yCof), obj.z + (zDif * yCof));

            return null;
        }

        /// <summary>
        /// The same segment test as the X version, solved along z.
        /// </summary>
        public static Vector3? GetIntermediateWithZValue(this Vector3 obj, Vector3 vec, float z)
        {
            var xDif = vec.x - obj.x;
            var yDif = vec.y - obj.y;
            var zDif = vec.z - obj.z;

            if (MathU.Abs(zDif) < 0.00000001f)
                return null;

            var zCof = (z - obj.z) / zDif;

            if (zCof >= 0 && zCof <= 1)
                return new Vector3(obj.x + (xDif * zCof), obj.y + (yDif * zCof), obj.z + (zDif * zCof));

            return null;
        }

        /// <summary>
        /// Skips the square root, so results must be compared against squared distances. For
        /// example, (0,0,0) to (2,3,6) gives 49.
        /// </summary>
        public static float SquareDistanceTo(this Vector3 obj, Vector3 vec)
        {
            var i = vec.x - obj.x;
            var j = vec.y - obj.y;
            var k = vec.z - obj.z;

            return i * i + j * j + k * k;
        }
    }
}
