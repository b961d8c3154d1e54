// Stand-in for HOTween (Holoville.HOTween): tween settings, update kinds and callbacks. See README.md.
using System.Collections.Generic;

namespace Holoville.HOTween
{
    /// <summary>Which clock a tween follows.</summary>
    public enum UpdateType
    {
        /// <summary>Scaled game time (Time.deltaTime).</summary>
        Update,
        /// <summary>Real frame time, so the tween keeps running while Time.timeScale is 0.</summary>
        TimeScaleIndependentUpdate
    }

    /// <summary>What a tween callback receives: the parameters given with the callback.</summary>
    public class TweenEvent
    {
        public TweenEvent(object[] parms)
        {
            this.parms = parms;
        }

        public object[] parms { get; private set; }
    }

    /// <summary>Callback shapes.</summary>
    public static class TweenDelegate
    {
        public delegate void TweenCallbackWParms(TweenEvent data);
    }

    /// <summary>Fluent settings for <see cref="HOTween.To"/>: the properties to move, the clock and the completion callback.</summary>
    public class TweenParms
    {
        internal readonly List<KeyValuePair<string, object>> Props = new List<KeyValuePair<string, object>>();
        internal UpdateType Clock = Holoville.HOTween.UpdateType.Update;
        internal TweenDelegate.TweenCallbackWParms Completed;
        internal object[] CompletedParms;

        /// <summary>Moves the named property or field of the target to <paramref name="endValue"/>
        /// (a Quaternion property also takes Euler angles as a Vector3).</summary>
        public TweenParms Prop(string propertyName, object endValue)
        {
            Props.Add(new KeyValuePair<string, object>(propertyName, endValue));
            return this;
        }

        public TweenParms UpdateType(UpdateType updateType)
        {
            Clock = updateType;
            return this;
        }

        /// <summary>Called once the tween reaches its end, with <paramref name="parms"/> in the event.</summary>
        public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms callback, params object[] parms)
        {
            Completed = callback;
            CompletedParms = parms;
            return this;
        }
    }
}
