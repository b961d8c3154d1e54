// Stand-in for the Unity engine (UnityEngine): Profiler's memory figures, taken from the .NET heap. See README.md.
using System;

namespace UnityEngine
{
    /// <summary>Memory figures in bytes: the managed heap's size and use.</summary>
    public static class Profiler
    {
        public static uint GetTotalAllocatedMemory()
        {
            return Clamp(GC.GetTotalMemory(false));
        }

        public static uint GetTotalReservedMemory()
        {
            return Clamp(Math.Max(GC.GetGCMemoryInfo().HeapSizeBytes, GC.GetTotalMemory(false)));
        }

        public static uint GetTotalUnusedReservedMemory()
        {
            long allocated = GC.GetTotalMemory(false);
            return Clamp(Math.Max(GC.GetGCMemoryInfo().HeapSizeBytes - allocated, 0));
        }

        private static uint Clamp(long bytes)
        {
            return (uint)Math.Min(bytes, uint.MaxValue);
        }
    }
}
