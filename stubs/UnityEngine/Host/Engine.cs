// Stand-in for the Unity engine (UnityEngine): the frame loop a host drives in place of the engine. See README.md.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Host
{
    /// <summary>
    /// The engine's player loop, driven by the host. Each <see cref="Step"/> is one frame: time advances,
    /// new behaviours get Start, then Update, coroutines (<c>yield return null</c>, WaitForSeconds, a nested
    /// IEnumerator or Coroutine), Invoke, LateUpdate, the renderers' visibility messages, OnGUI, WaitForEndOfFrame coroutines, the objects passed to
    /// Object.Destroy are destroyed, and the frame's key presses end (<see cref="Input.NextFrame"/>).
    /// An exception in a script is logged and the frame goes on, as in the engine.
    /// </summary>
    public static class Engine
    {
        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> _live = new List<MonoBehaviour>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<Invocation> _invokes = new List<Invocation>();
        private static readonly List<Object> _pending = new List<Object>();
        private static readonly HashSet<Renderer> _seen = new HashSet<Renderer>();

        /// <summary>Folder the text assets of <see cref="Resources"/> are read from (default: "Resources" under the working folder).</summary>
        public static string ResourcesFolder { get; set; } = "Resources";

        /// <summary>Raised every frame after the behaviours' Update (for per-frame work outside MonoBehaviours).</summary>
        public static event Action Updated;

        /// <summary>Raised by <see cref="SendApplicationFocus"/> after the behaviours got OnApplicationFocus.</summary>
        public static event Action<bool> FocusChanged;

        /// <summary>Raised by <see cref="SendApplicationQuit"/> after the behaviours got OnApplicationQuit.</summary>
        public static event Action Quitting;

        /// <summary>Runs one frame of <paramref name="deltaTime"/> real seconds.</summary>
        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            foreach (MonoBehaviour mb in _live.ToArray())
                if (mb._live && !mb._started)
                {
                    mb._started = true;
                    Messages.Send(mb, "Start");
                }
            Broadcast("Update");
            Raise(Updated);
            RunCoroutines(false);
            foreach (Invocation inv in _invokes.ToArray())
                if (inv.Owner._destroyed)
                    _invokes.Remove(inv);
                else if (Time.time >= inv.Due)
                {
                    if (inv.Repeat > 0f)
                        inv.Due += inv.Repeat;
                    else
                        _invokes.Remove(inv);
                    Messages.Send(inv.Owner, inv.Method);
                }
            Broadcast("LateUpdate");
            SendVisibility();
            Broadcast("OnGUI");
            RunCoroutines(true);
            while (_pending.Count > 0)
            {
                Object obj = _pending[0];
                _pending.RemoveAt(0);
                Object.DestroyImmediate(obj);
            }
            Input.NextFrame();
        }

        /// <summary>Sends OnApplicationFocus(focused) to the live behaviours.</summary>
        public static void SendApplicationFocus(bool focused)
        {
            Broadcast("OnApplicationFocus", focused);
            FocusChanged?.Invoke(focused);
        }

        /// <summary>Sends OnApplicationPause(paused) to the live behaviours.</summary>
        public static void SendApplicationPause(bool paused)
        {
            Broadcast("OnApplicationPause", paused);
        }

        /// <summary>Sends OnApplicationQuit to the live behaviours, then writes the saved preferences.</summary>
        public static void SendApplicationQuit()
        {
            Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
            Raise(Quitting);
        }

        /// <summary>Drops the whole scene (no messages), the loaded resources, pending work, events and the clock.</summary>
        public static void Reset()
        {
            foreach (GameObject go in _objects)
            {
                go._destroyed = true;
                foreach (Component c in go._components)
                    c._destroyed = true;
            }
            _objects.Clear();
            _live.Clear();
            _coroutines.Clear();
            _invokes.Clear();
            _pending.Clear();
            _seen.Clear();
            Updated = null;
            FocusChanged = null;
            Quitting = null;
            Time.Reset();
            Resources.Clear();
            AudioListener.pause = false;
            AudioListener.volume = 1f;
        }

        internal static IReadOnlyList<GameObject> SceneObjects()
        {
            return _objects;
        }

        internal static void Register(GameObject go)
        {
            _objects.Add(go);
        }

        internal static void Unregister(GameObject go)
        {
            _objects.Remove(go);
        }

        internal static void SetLive(MonoBehaviour mb, bool live)
        {
            if (live)
                _live.Add(mb);
            else
                _live.Remove(mb);
        }

        internal static void DestroyLater(Object obj)
        {
            if (!_pending.Contains(obj))
                _pending.Add(obj);
        }

        internal static void Report(Exception e)
        {
            Debug.LogException(e);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null || !owner._gameObject.activeInHierarchy)
            {
                Report(new InvalidOperationException("Coroutine couldn't be started on '" + owner.name + "': no routine or the object is inactive"));
                return null;
            }
            var c = new Coroutine(owner, routine);
            _coroutines.Add(c);
            c.Advance();
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine c in _coroutines)
                if (c._owner == owner && (which == null || which(c)))
                    c._done = true;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            _invokes.Add(new Invocation { Owner = owner, Method = method, Due = Time.time + delay, Repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            _invokes.RemoveAll(i => i.Owner == owner && (method == null || i.Method == method));
        }

        /// <summary>
        /// A renderer's object gets OnBecameVisible as its position comes into the main camera's view,
        /// and OnBecameInvisible as it leaves it or the renderer is disabled or deactivated.
        /// </summary>
        private static void SendVisibility()
        {
            Camera camera = Camera.main;
            var seen = new HashSet<Renderer>();
            if (camera != null)
                foreach (Renderer r in Object.FindObjectsOfType<Renderer>())
                    if (r.enabled && camera.Sees(r.transform.position))
                        seen.Add(r);
            foreach (Renderer r in new List<Renderer>(_seen))
                if (!seen.Contains(r) && _seen.Remove(r))
                    r.gameObject.SendMessage("OnBecameInvisible");
            foreach (Renderer r in seen)
                if (_seen.Add(r))
                    r.gameObject.SendMessage("OnBecameVisible");
        }

        private static void Broadcast(string message, object arg = null)
        {
            foreach (MonoBehaviour mb in _live.ToArray())
                if (mb._live && mb._started)
                    Messages.Send(mb, message, arg);
        }

        private static void Raise(Action handlers)
        {
            if (handlers == null)
                return;
            foreach (Action a in handlers.GetInvocationList())
            {
                try
                {
                    a();
                }
                catch (Exception e)
                {
                    Report(e);
                }
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in _coroutines.ToArray())
                if (c.Ready(endOfFrame))
                    c.Advance();
            _coroutines.RemoveAll(c => c._done);
        }

        private sealed class Invocation
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Due;
            public float Repeat;
        }
    }
}
