// Stand-in for Unity.Profiling's ProfilerRecorder (the Unity engine is not available here): recorders start and stop, but no profiler runs, so every value is 0.
using System;
using System.Collections.Generic;

namespace Unity.Profiling
{
    public readonly struct ProfilerCategory
    {
        public static ProfilerCategory Render => default;

        public static ProfilerCategory Memory => default;

        public static ProfilerCategory Internal => default;
    }

    [Flags]
    public enum ProfilerRecorderOptions
    {
        WrapAroundWhenCapacityReached = 8,
        SumAllSamplesInFrame = 16
    }

    public struct ProfilerRecorderSample
    {
        public long Value => 0;
    }

    public struct ProfilerRecorder : IDisposable
    {
        private int capacity;
        private bool valid;

        public static ProfilerRecorder StartNew(ProfilerCategory category, string statName, int capacity, ProfilerRecorderOptions options)
        {
            return new ProfilerRecorder { capacity = capacity, valid = true };
        }

        public bool Valid => valid;

        public int Capacity => capacity;

        public long LastValue => 0;

        // No samples are recorded: the list is only cleared.
        public void CopyTo(List<ProfilerRecorderSample> outSamples)
        {
            outSamples.Clear();
        }

        public void Dispose()
        {
            valid = false;
        }
    }
}
