// Stand-in for the Unity engine (UnityEngine): Profiler (memory figures). See README.md.
using System;

namespace UnityEngine
{
    /// <summary>Memory figures in bytes: the managed heap in use, and the process's working set as "reserved".</summary>
    public static class Profiler
    {
        public static long GetTotalAllocatedMemory() { return GC.GetTotalMemory(false); }
        public static long GetTotalReservedMemory() { return Environment.WorkingSet; }
        public static long GetTotalUnusedReservedMemory() { return Math.Max(0L, GetTotalReservedMemory() - GetTotalAllocatedMemory()); }
    }
}
