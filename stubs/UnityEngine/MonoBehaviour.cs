// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, coroutines and yield instructions. See README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Host;

namespace UnityEngine
{
    /// <summary>
    /// Base of scripts. The frame loop (<see cref="Engine"/>) sends Awake, OnEnable, Start, Update, LateUpdate,
    /// OnGUI, OnDisable, OnDestroy and the application messages to the methods a script declares.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _started;
        internal bool _live;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.StopCoroutines(this, c => c == routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.StopCoroutines(this, c => c._routine == routine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this, null);
        }

        /// <summary>Calls the named method after <paramref name="time"/> seconds of game time.</summary>
        public void Invoke(string methodName, float time)
        {
            Engine.Invoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.Invoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            Engine.CancelInvoke(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.CancelInvoke(this, methodName);
        }

        /// <summary>Sends Awake the first time the object is active, then OnEnable/OnDisable as the state changes.</summary>
        internal void Sync(bool objectActive)
        {
            if (_destroyed)
                return;
            if (!objectActive)
                Engine.StopCoroutines(this, null);
            else if (!_awoken)
            {
                _awoken = true;
                Messages.Send(this, "Awake");
            }
            bool live = _awoken && _enabled && !_destroyed && _gameObject.activeInHierarchy;
            if (live == _live)
                return;
            _live = live;
            Engine.SetLive(this, live);
            Messages.Send(this, live ? "OnEnable" : "OnDisable");
        }

        /// <summary>Sends OnDisable and OnDestroy as the behaviour is destroyed, and stops its coroutines and invokes.</summary>
        internal void Dispose()
        {
            if (_live)
            {
                _live = false;
                Engine.SetLive(this, false);
                Messages.Send(this, "OnDisable");
            }
            if (_awoken)
                Messages.Send(this, "OnDestroy");
            Engine.StopCoroutines(this, null);
            Engine.CancelInvoke(this, null);
        }
    }

    /// <summary>Finds the message methods a script declares (any visibility, cached per type) and calls them.</summary>
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string), MethodInfo> _cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (_cache.TryGetValue((type, name), out MethodInfo found))
                return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1)
                    {
                        found = m;
                        break;
                    }
            return _cache[(type, name)] = found;
        }

        /// <summary>Calls the message if declared; an exception is logged, as the engine does. An IEnumerator result runs as a coroutine.</summary>
        internal static void Send(MonoBehaviour target, string name, object arg = null)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null)
                return;
            try
            {
                object result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine)
                    target.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Engine.Report(e.InnerException);
            }
        }
    }

    /// <summary>Base of the values a coroutine yields to wait.</summary>
    public class YieldInstruction
    {
    }

    /// <summary>Resumes the coroutine once the game time has advanced by the given seconds.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    /// <summary>Resumes the coroutine at the end of the frame.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>A running coroutine: a stack of iterators (a yielded IEnumerator runs nested) and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour _owner;
        internal readonly IEnumerator _routine;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal bool _done;
        private int _frame;
        private float _until;
        private bool _endOfFrame;
        private Coroutine _waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _routine = routine;
            _stack.Push(routine);
        }

        /// <summary>Whether the coroutine may resume now, in the frame's yield phase or its end-of-frame phase.</summary>
        internal bool Ready(bool endOfFrame)
        {
            return !_done && endOfFrame == _endOfFrame && (_waitFor == null || _waitFor._done) &&
                   Time.frameCount >= _frame && Time.time >= _until;
        }

        /// <summary>Runs the coroutine to its next yield.</summary>
        internal void Advance()
        {
            while (!_done)
            {
                IEnumerator top = _stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    _done = true;
                    Engine.Report(e);
                    return;
                }
                if (!more)
                {
                    _stack.Pop();
                    _done = _done || _stack.Count == 0;
                    continue;
                }
                object current = top.Current;
                _frame = Time.frameCount + 1;
                _until = 0f;
                _endOfFrame = false;
                _waitFor = null;
                if (current is IEnumerator nested)
                    _stack.Push(nested);
                else if (current is Coroutine other)
                {
                    if (!other._done)
                    {
                        _waitFor = other;
                        return;
                    }
                }
                else if (current is WaitForSeconds wait)
                {
                    _until = Time.time + wait._seconds;
                    return;
                }
                else if (current is WaitForEndOfFrame)
                {
                    _endOfFrame = true;
                    _frame = Time.frameCount;
                    return;
                }
                else
                    return;
            }
        }
    }
}
