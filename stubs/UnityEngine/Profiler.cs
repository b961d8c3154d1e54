// Stand-in for the Unity engine (UnityEngine): Profiler (memory figures). See README.md.
using System;

namespace UnityEngine
{
    /// <summary>Memory figures in bytes, taken from the .NET garbage collector.</summary>
    public static class Profiler
    {
        public static long GetTotalAllocatedMemory() { return GC.GetTotalMemory(false); }
        public static long GetTotalReservedMemory() { return GC.GetGCMemoryInfo().HeapSizeBytes; }
        public static long GetTotalUnusedReservedMemory() { return Math.Max(0L, GetTotalReservedMemory() - GetTotalAllocatedMemory()); }
    }
}
