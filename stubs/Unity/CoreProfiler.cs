// Stand-in for UnityEngine.Profiling (Unity engine): Profiler, reporting the managed heap size.
namespace UnityEngine.Profiling
{
    public sealed class Profiler
    {
        public static uint GetTotalAllocatedMemory() { return (uint)System.Math.Min(System.GC.GetTotalMemory(false), uint.MaxValue); }
    }
}
