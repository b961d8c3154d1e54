// Stand-in for HOTween (Holoville.HOTween): the tween engine, run by a hidden behaviour on the frame loop. See README.md.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
    /// <summary>
    /// Starts and kills tweens. Running tweens move their target's values once per frame, from a
    /// hidden object created on first use; a tween whose target was destroyed is dropped.
    /// </summary>
    public static class HOTween
    {
        private static readonly List<Tween> _tweens = new List<Tween>();
        private static HOTweenRunner _runner;

        /// <summary>Moves the properties named in <paramref name="parms"/> from their current values to the given ones over <paramref name="duration"/> seconds.</summary>
        public static void To(object target, float duration, TweenParms parms)
        {
            if (_runner == null)
            {
                GameObject runner = new GameObject("HOTween");
                UnityEngine.Object.DontDestroyOnLoad(runner);
                _runner = runner.AddComponent<HOTweenRunner>();
            }
            _tweens.Add(new Tween(target, duration, parms));
        }

        /// <summary>Stops every tween on <paramref name="target"/> where it stands, without calling its completion.</summary>
        public static void Kill(object target)
        {
            _tweens.RemoveAll(t => ReferenceEquals(t.Target, target));
        }

        internal static void Step(float scaledDelta, float realDelta)
        {
            foreach (Tween tween in _tweens.ToArray())
            {
                if (!_tweens.Contains(tween))
                {
                    continue;
                }
                UnityEngine.Object unityTarget = tween.Target as UnityEngine.Object;
                if (!ReferenceEquals(unityTarget, null) && unityTarget == null)
                {
                    _tweens.Remove(tween);
                    continue;
                }
                if (tween.Advance(tween.Parms.Clock == UpdateType.TimeScaleIndependentUpdate ? realDelta : scaledDelta))
                {
                    _tweens.Remove(tween);
                    if (tween.Parms.Completed != null)
                    {
                        tween.Parms.Completed(new TweenEvent(tween.Parms.CompletedParms));
                    }
                }
            }
        }

        /// <summary>One running tween: its target, the start and end value of each member, and the time run so far.</summary>
        private sealed class Tween
        {
            private readonly float _duration;
            private readonly List<Member> _members = new List<Member>();
            private float _elapsed;

            public Tween(object target, float duration, TweenParms parms)
            {
                Target = target;
                Parms = parms;
                _duration = duration;
                foreach (KeyValuePair<string, object> prop in parms.Props)
                {
                    _members.Add(new Member(target, prop.Key, prop.Value));
                }
            }

            public object Target { get; private set; }
            public TweenParms Parms { get; private set; }

            /// <summary>Moves the values on by <paramref name="delta"/> seconds; true once the end is reached.</summary>
            public bool Advance(float delta)
            {
                _elapsed += delta;
                float t = _duration <= 0f ? 1f : Math.Min(1f, _elapsed / _duration);
                foreach (Member member in _members)
                {
                    member.Apply(Target, t);
                }
                return t >= 1f;
            }
        }

        /// <summary>A property or field of the target, read once at the start, interpolated linearly.</summary>
        private sealed class Member
        {
            private readonly PropertyInfo _property;
            private readonly FieldInfo _field;
            private readonly object _from;
            private readonly object _to;

            public Member(object target, string name, object to)
            {
                const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
                _property = target.GetType().GetProperty(name, flags);
                _field = _property == null ? target.GetType().GetField(name, flags) : null;
                if (_property == null && _field == null)
                {
                    throw new ArgumentException("HOTween: " + target.GetType().Name + " has no member " + name);
                }
                _from = _property != null ? _property.GetValue(target, null) : _field.GetValue(target);
                _to = to;
            }

            public void Apply(object target, float t)
            {
                object value;
                if (_from is Quaternion)
                {
                    Quaternion end = _to is Vector3 ? Quaternion.Euler((Vector3)_to) : (Quaternion)_to;
                    value = Quaternion.Slerp((Quaternion)_from, end, t);
                }
                else if (_from is Vector3)
                {
                    value = Vector3.Lerp((Vector3)_from, (Vector3)_to, t);
                }
                else if (_from is float)
                {
                    float from = (float)_from;
                    value = from + (Convert.ToSingle(_to) - from) * t;
                }
                else
                {
                    throw new NotSupportedException("HOTween: cannot tween a " + _from.GetType().Name);
                }
                if (_property != null)
                {
                    _property.SetValue(target, value, null);
                }
                else
                {
                    _field.SetValue(target, value);
                }
            }
        }
    }

    /// <summary>The hidden behaviour whose Update drives all tweens.</summary>
    internal sealed class HOTweenRunner : MonoBehaviour
    {
        private float _lastRealtime;

        private void Awake()
        {
            _lastRealtime = Time.realtimeSinceStartup;
        }

        private void Update()
        {
            float realDelta = Math.Max(0f, Time.realtimeSinceStartup - _lastRealtime);
            _lastRealtime = Time.realtimeSinceStartup;
            HOTween.Step(Time.deltaTime, realDelta);
        }
    }
}
