using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Turns the engine's touches into finger and gesture events, once a frame; with no finger on the
/// screen the left mouse button acts as finger 0. Per finger: FingerDown, FingerMove, then
/// FingerStationaryBegin, FingerStationary (with the seconds since it stopped) and
/// FingerStationaryEnd while it rests, and FingerUp. A finger that moves further than
/// <see cref="DragTolerance"/> from where it went down drags: DragBegin (where it went down and
/// the movement so far), DragMove (each movement) and DragEnd (the whole movement). A finger
/// lifted within <see cref="TapMaxDuration"/> without dragging or pinching taps, after its
/// FingerUp. Two fingers whose distance changes by more than DragTolerance pinch: PinchBegin,
/// PinchMove (the change of their distance, positive when they spread) and PinchEnd.
/// </summary>
public static class FingerGesturesWrapper
{
    /// <summary>In pixels.</summary>
    public const float DragTolerance = 5f;

    /// <summary>In seconds.</summary>
    public const float TapMaxDuration = 0.3f;

    private static readonly Dictionary<int, Finger> Fingers = new Dictionary<int, Finger>();
    private static readonly Dictionary<int, Vector2> Current = new Dictionary<int, Vector2>();
    private static bool _pinching;
    private static float _pinchDistance = -1f;
    private static Vector2 _pinchFirst;
    private static Vector2 _pinchSecond;

    static FingerGesturesWrapper()
    {
        var driver = new GameObject("FingerGestures");
        Object.DontDestroyOnLoad(driver);
        driver.AddComponent<Driver>();
    }

    public static event Action<int, Vector2> FingerDown;
    public static event Action<int, Vector2> FingerUp;
    public static event Action<int, Vector2> FingerMove;
    public static event Action<int, Vector2> FingerStationaryBegin;
    public static event Action<int, Vector2, float> FingerStationary;
    public static event Action<int, Vector2> FingerStationaryEnd;
    public static event Action<int, Vector2, Vector2> DragBegin;
    public static event Action<int, Vector2, Vector2> DragMove;
    public static event Action<int, Vector2, Vector2> DragEnd;
    public static event Action<Vector2> Tap;
    public static event Action<Vector2, Vector2> PinchBegin;
    public static event Action<Vector2, Vector2, float> PinchMove;
    public static event Action<Vector2, Vector2> PinchEnd;

    private static void Update()
    {
        Current.Clear();
        for (int i = 0; i < Input.touchCount; i++)
            Current[Input.GetTouch(i).fingerId] = Input.GetTouch(i).position;
        if (Current.Count == 0 && Input.GetMouseButton(0))
            Current[0] = Input.mousePosition;

        foreach (KeyValuePair<int, Vector2> touch in Current)
        {
            Finger finger;
            if (Fingers.TryGetValue(touch.Key, out finger))
                Track(touch.Key, finger, touch.Value);
            else
            {
                Fingers[touch.Key] = new Finger { Start = touch.Value, Position = touch.Value, DownTime = Time.time };
                Raise(FingerDown, touch.Key, touch.Value);
            }
        }
        foreach (int id in new List<int>(Fingers.Keys))
            if (!Current.ContainsKey(id))
                Lift(id, Fingers[id]);

        UpdatePinch();
    }

    private static void Track(int id, Finger finger, Vector2 position)
    {
        Vector2 delta = position - finger.Position;
        finger.Position = position;
        if (delta.sqrMagnitude > 0f)
        {
            if (finger.Stationary)
            {
                finger.Stationary = false;
                Raise(FingerStationaryEnd, id, position);
            }
            Raise(FingerMove, id, position);
            if (!finger.Dragging && Vector2.Distance(position, finger.Start) > DragTolerance)
            {
                finger.Dragging = true;
                delta = position - finger.Start;
                if (DragBegin != null)
                    DragBegin(id, finger.Start, delta);
            }
            if (finger.Dragging && DragMove != null)
                DragMove(id, position, delta);
            return;
        }
        if (!finger.Stationary)
        {
            finger.Stationary = true;
            finger.StationaryTime = Time.time;
            Raise(FingerStationaryBegin, id, position);
        }
        if (FingerStationary != null)
            FingerStationary(id, position, Time.time - finger.StationaryTime);
    }

    private static void Lift(int id, Finger finger)
    {
        Fingers.Remove(id);
        if (finger.Stationary)
            Raise(FingerStationaryEnd, id, finger.Position);
        Raise(FingerUp, id, finger.Position);
        if (finger.Dragging)
        {
            if (DragEnd != null)
                DragEnd(id, finger.Position, finger.Position - finger.Start);
        }
        else if (!finger.Pinched && Time.time - finger.DownTime <= TapMaxDuration && Tap != null)
            Tap(finger.Position);
    }

    private static void UpdatePinch()
    {
        if (Fingers.Count != 2)
        {
            if (_pinching && PinchEnd != null)
                PinchEnd(_pinchFirst, _pinchSecond);
            _pinching = false;
            _pinchDistance = -1f;
            return;
        }
        var positions = new List<Finger>(Fingers.Values);
        _pinchFirst = positions[0].Position;
        _pinchSecond = positions[1].Position;
        float distance = Vector2.Distance(_pinchFirst, _pinchSecond);
        if (_pinchDistance < 0f)
        {
            _pinchDistance = distance;
            return;
        }
        if (!_pinching)
        {
            if (Math.Abs(distance - _pinchDistance) <= DragTolerance)
                return;
            _pinching = true;
            positions[0].Pinched = positions[1].Pinched = true;
            if (PinchBegin != null)
                PinchBegin(_pinchFirst, _pinchSecond);
        }
        if (distance != _pinchDistance && PinchMove != null)
            PinchMove(_pinchFirst, _pinchSecond, distance - _pinchDistance);
        _pinchDistance = distance;
    }

    private static void Raise(Action<int, Vector2> handler, int id, Vector2 position)
    {
        if (handler != null)
            handler(id, position);
    }

    /// <summary>
    /// A finger on the screen, as last seen.
    /// </summary>
    private class Finger
    {
        public Vector2 Start;
        public Vector2 Position;
        public float DownTime;
        public float StationaryTime;
        public bool Dragging;
        public bool Stationary;
        public bool Pinched;
    }

    /// <summary>
    /// Runs the wrapper once a frame.
    /// </summary>
    private class Driver : MonoBehaviour
    {
        private void Update()
        {
            FingerGesturesWrapper.Update();
        }
    }
}
