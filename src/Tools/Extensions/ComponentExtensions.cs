namespace Planet.Tools.Extensions
{
    using Uniject;

    using UnityEngine;

    /// <summary>
    /// Placement helpers for components and their objects.
    /// </summary>
    public static class ComponentExtensions
    {
        /// <summary>
        /// Places item offset units from previous (local positions) on the given side; NGUI's y
        /// grows upward, so Bottom is -y.
        /// </summary>
        public static void SetAfter(this ITestableComponent item, SetAfterDirection direction, ITestableComponent previous, float offset)
        {
            var step = Vector3.zero;
            switch (direction)
            {
                case SetAfterDirection.Bottom:
                    step.y = -offset;
                    break;
                case SetAfterDirection.Top:
                    step.y = offset;
                    break;
                case SetAfterDirection.Left:
                    step.x = -offset;
                    break;
                case SetAfterDirection.Right:
                    step.x = offset;
                    break;
            }
            item.SetLocalPosition(previous.GetLocalPosition() + step);
        }

        public static void SetPosition(this ITestableComponent component, Vector3 position)
        {
            component.Obj.Transform.Position = position;
        }

        public static void SetLocalPosition(this ITestableComponent component, Vector3 position)
        {
            component.Obj.Transform.LocalPosition = position;
        }

        public static Vector3 GetLocalPosition(this ITestableComponent component)
        {
            return component.Obj.Transform.LocalPosition;
        }

        /// <summary>
        /// Every T on the transform and all its descendants, inactive ones included.
        /// </summary>
        public static T[] GetComponentsInChildrenRecursively<T>(this Transform transform) where T : Component
        {
            return transform.GetComponentsInChildren<T>(true);
        }
    }
}
