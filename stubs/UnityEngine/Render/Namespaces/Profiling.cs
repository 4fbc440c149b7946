// Stand-in for the Unity engine (UnityEngine.Profiling): profiler samples are counted and nothing is recorded.
namespace UnityEngine.Profiling
{
    public sealed class Profiler
    {
        static int s_Depth;

        public static bool enabled { get; set; }
        public static void BeginSample(string name) { s_Depth++; }
        public static void BeginSample(string name, Object targetObject) { s_Depth++; }
        public static void EndSample() { if (s_Depth > 0) s_Depth--; }
        public static long GetTotalAllocatedMemoryLong() { return System.GC.GetTotalMemory(false); }
        public static long GetMonoUsedSizeLong() { return System.GC.GetTotalMemory(false); }
    }
}
