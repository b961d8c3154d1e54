/*
 * A MonoBehaviour whose two public methods each take a string, ignore it, and raise MemoryWarning
 * or CrachedLastTime for any subscribers.
 */
namespace Planet.View.CrashWatcher
{
    using System;

    using UnityEngine;

    public class CrashWatcher : MonoBehaviour
    {
        public event Action MemoryWarning;

        public event Action CrachedLastTime;

        public void ReceivedMemoryWarning(string param)
        {
            // Copying the delegate to a local means a handler removed concurrently cannot leave a
            // null between the check and the call.
            Action handler = MemoryWarning;
            if (handler != null) handler();
        }

        public void ApplicationCrashedLastTime(string param)
        {
            Debug.Log("Unity - CrashWatcher - ApplicationCrashedLastTime");
            Action handler = CrachedLastTime;

            if (handler != null) handler();
        }
    }
}
