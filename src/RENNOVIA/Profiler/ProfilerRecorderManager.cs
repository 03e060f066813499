/*
 * Shows a live on-screen panel of frame time, memory and rendering counters using Unity's
 * ProfilerRecorder API. OnEnable starts one recorder per statistic and OnDisable disposes them, so
 * the recorders exist only while the component is enabled. Every Update rebuilds the whole text
 * from the recorders and writes it to textStats, skipping any recorder that is not Valid. Frame
 * time is an average over the buffered samples; every other figure is the recorder's last value.
 */
using System.Collections.Generic;
using System.Text;
using TMPro;
using Unity.Profiling;
using UnityEngine;

namespace RENNOVIA.Profiler
{
    public class ProfilerRecorderManager : MonoBehaviour
    {
        /// <summary>
        /// Must be assigned in the inspector, because setStatsText writes to it every frame.
        /// </summary>
        [SerializeField] private TMP_Text textStats = null;
        private string statsText;

        private ProfilerRecorder totalUsedMemoryRecorder;
        private ProfilerRecorder totalReservedMemoryRecorder;
        private ProfilerRecorder systemMemoryRecorder;
        private ProfilerRecorder gcMemoryRecorder;
        private ProfilerRecorder gfxMemoryRecorder;
        private ProfilerRecorder audioMemoryRecorder;
        private ProfilerRecorder videoMemoryRecorder;
        private ProfilerRecorder profilerMemoryRecorder;
        private ProfilerRecorder mainThreadTimeRecorder;
        private ProfilerRecorder setPassCallsRecorder;
        private ProfilerRecorder drawCallsRecorder;
        private ProfilerRecorder verticesRecorder;
        private ProfilerRecorder totalBatchesCountRecorder;
        private ProfilerRecorder trianglesCountRecorder;
        private ProfilerRecorder renderTexturesCountRecorder;
        private ProfilerRecorder usedBuffersCountRecorder;
        private ProfilerRecorder vertexBufferUploadInFrameCountRecorder;
        private ProfilerRecorder shadowCastersCountRecorder;

        public float deltaTime = 0.0f;

        /// <summary>
        /// WrapAroundWhenCapacityReached lets a full recorder keep overwriting its oldest sample.
        /// SumAllSamplesInFrame adds all samples of a marker within one frame into a single value.
        /// </summary>
        private const ProfilerRecorderOptions RECORDER_OPTIONS = ProfilerRecorderOptions.WrapAroundWhenCapacityReached | ProfilerRecorderOptions.SumAllSamplesInFrame;

        /// <summary>
        /// Sums the values of the copied samples and divides by Capacity, not by the number
        /// actually copied. With capacity 15 and only 5 samples of 10 ms recorded, the result is 50
        /// / 15 ≈ 3.33 ms until the buffer fills. A zero-capacity recorder returns 0, which also
        /// avoids dividing by zero.
        /// </summary>
        static double GetRecorderFrameAverage(ProfilerRecorder recorder)
        {
            var samplesCount = recorder.Capacity;
            if (samplesCount == 0)
                return 0;

            double r = 0;
            // Preallocated to Capacity so that CopyTo does not have to grow the list.
            var samples = new List<ProfilerRecorderSample>(samplesCount);
            recorder.CopyTo(samples);
            for (var i = 0; i < samples.Count; ++i)
                r += samples[i].Value;
            r /= samplesCount;

            return r;
        }

        private void OnEnable()
        {
            // The memory and render counters use capacity 1, because they are only read through
            // LastValue.
            totalReservedMemoryRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Memory, "Total Reserved Memory", 1, RECORDER_OPTIONS);
            totalUsedMemoryRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Memory, "Total Used Memory", 1, RECORDER_OPTIONS);
            systemMemoryRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Memory, "System Used Memory", 1, RECORDER_OPTIONS);
            gcMemoryRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Memory, "GC Reserved Memory", 1, RECORDER_OPTIONS);
            gfxMemoryRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Memory, "Gfx Reserved Memory", 1, RECORDER_OPTIONS);
            audioMemoryRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Memory, "Audio Reserved Memory", 1, RECORDER_OPTIONS);
            videoMemoryRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Memory, "Video Reserved Memory", 1, RECORDER_OPTIONS);
            profilerMemoryRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Memory, "Profiler Reserved Memory", 1, RECORDER_OPTIONS);
            // The main thread recorder keeps 15 samples, so the displayed frame time is averaged
            // over the last 15 frames.
            mainThreadTimeRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Internal, "Main Thread", 15, RECORDER_OPTIONS);
            setPassCallsRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Render, "SetPass Calls Count", 1, RECORDER_OPTIONS);
            drawCallsRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Render, "Draw Calls Count", 1, RECORDER_OPTIONS);
            verticesRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Render, "Vertices Count", 1, RECORDER_OPTIONS);
            totalBatchesCountRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Render, "Batches Count", 1, RECORDER_OPTIONS);
            trianglesCountRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Render, "Triangles Count", 1, RECORDER_OPTIONS);
            renderTexturesCountRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Render, "Render Textures Count", 1, RECORDER_OPTIONS);
            usedBuffersCountRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Render, "Used Buffers Count", 1, RECORDER_OPTIONS);
            vertexBufferUploadInFrameCountRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Render, "Vertex Buffer Upload In Frame Count", 1, RECORDER_OPTIONS);
            shadowCastersCountRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Render, "Shadow Casters Count", 1, RECORDER_OPTIONS);
        }

        /// <summary>
        /// Each recorder holds native memory until it is disposed; OnEnable starts fresh ones when
        /// the component is enabled again.
        /// </summary>
        private void OnDisable()
        {
            totalReservedMemoryRecorder.Dispose();
            systemMemoryRecorder.Dispose();
            totalUsedMemoryRecorder.Dispose();
            gcMemoryRecorder.Dispose();
            gfxMemoryRecorder.Dispose();
            audioMemoryRecorder.Dispose();
            videoMemoryRecorder.Dispose();
            profilerMemoryRecorder.Dispose();
            mainThreadTimeRecorder.Dispose();
            setPassCallsRecorder.Dispose();
            drawCallsRecorder.Dispose();
            verticesRecorder.Dispose();
            totalBatchesCountRecorder.Dispose();
            trianglesCountRecorder.Dispose();
            renderTexturesCountRecorder.Dispose();
            usedBuffersCountRecorder.Dispose();
            vertexBufferUploadInFrameCountRecorder.Dispose();
            shadowCastersCountRecorder.Dispose();
        }

        /// <summary>
        /// Rebuilds the full text every frame, allocating a new string each time.
        /// </summary>
        private void Update()
        {
            setStatsText();
        }

        void setStatsText()
        {
            var sb = new StringBuilder(500);

            // Main thread samples are in nanoseconds, so multiplying by 1e-6 gives milliseconds:
            // an average of 16,666,667 ns is shown as 16.667 ms.
            if (mainThreadTimeRecorder.Valid)
            {
                sb.AppendLine($"Frame Time: {GetRecorderFrameAverage(mainThreadTimeRecorder) * (1e-6f):F3} ms");
            }
            // The blank line and header split the panel into sections; the header prints even when
            // no memory recorder is Valid.
            sb.AppendLine("");
            sb.AppendLine("--------MEMORY USAGE--------");
            if (totalReservedMemoryRecorder.Valid)
            {
                // LastValue is a byte count stored as a long, so dividing by 1024 * 1024 truncates
                // to whole megabytes: 1,572,864 bytes shows as 1 MB.
                sb.AppendLine($"Total Reserved Memory: {totalReservedMemoryRecorder.LastValue / (1024 * 1024)} MB");
            }
           
            if (totalUsedMemoryRecorder.Valid)
            {
                sb.AppendLine($"Total Used Memory: { totalUsedMemoryRecorder.LastValue / (1024 * 1024) } MB");
            }
                
            if (gcMemoryRecorder.Valid)
            {
                sb.AppendLine($"GC Memory: {gcMemoryRecorder.LastValue / (1024 * 1024)} MB");
            }
                
            if (gfxMemoryRecorder.Valid)
            {
                sb.AppendLine($"GFX Memory: {gfxMemoryRecorder.LastValue / (1024 * 1024)} MB");
            }
                
            if (audioMemoryRecorder.Valid)
            {
                sb.AppendLine($"Audio Memory: {audioMemoryRecorder.LastValue / (1024 * 1024)} MB");
            }
                
            if (videoMemoryRecorder.Valid)
            {
                sb.AppendLine($"Video Memory: {videoMemoryRecorder.LastValue / (1024 * 1024)} MB");
            }
                
            if (profilerMemoryRecorder.Valid)
            {
                sb.AppendLine($"Profiler Memory: {profilerMemoryRecorder.LastValue / (1024 * 1024)} MB");
            }
                
            if (systemMemoryRecorder.Valid)
            {
                sb.AppendLine($"System Memory: {systemMemoryRecorder.LastValue / (1024 * 1024)} MB");
            }

            sb.AppendLine("");
            sb.AppendLine("---------RENDER USAGE--------");
            if (setPassCallsRecorder.Valid)
            {
                // Render counters are plain counts, printed as recorded for the last frame without
                // any scaling.
                sb.AppendLine($"SetPass Calls: {setPassCallsRecorder.LastValue}");
            }
                
            if (drawCallsRecorder.Valid)
            {
                sb.AppendLine($"Draw Calls: {drawCallsRecorder.LastValue}");
            }
                
            if (verticesRecorder.Valid)
            {
                sb.AppendLine($"Vertices: {verticesRecorder.LastValue}");
            }
                
            if (totalBatchesCountRecorder.Valid)
            {
                sb.AppendLine($"Total Batches Count: {totalBatchesCountRecorder.LastValue}");
            }
                
            if (trianglesCountRecorder.Valid)
            {
                sb.AppendLine($"Triangles Count: {trianglesCountRecorder.LastValue}");
            }
                
            if (renderTexturesCountRecorder.Valid)
            {
                sb.AppendLine($"Render Texture Count: {renderTexturesCountRecorder.LastValue}");
            }

            if (usedBuffersCountRecorder.Valid)
            {
                sb.AppendLine($"Used Buffers Count: {usedBuffersCountRecorder.LastValue}");
            }
                
            if (vertexBufferUploadInFrameCountRecorder.Valid)
            {
                sb.AppendLine($"Vertex Buffer Upload In Frame Count: {vertexBufferUploadInFrameCountRecorder.LastValue}");
            }

            if (shadowCastersCountRecorder.Valid)
            {
                sb.AppendLine($"Shadow Casters Count: {shadowCastersCountRecorder.LastValue}");
            }

            statsText = sb.ToString();
            // statsText keeps the last built text alongside the label.
            textStats.text = statsText;
        }

        /// <summary>
        /// Invokes _onComplete only when the recorder is Valid and a callback was given; otherwise
        /// it does nothing.
        /// </summary>
        void validationRecorder(ProfilerRecorder _recorder, System.Action _onComplete)
        {
            if (_recorder.Valid && _onComplete != null)
            {
                _onComplete();
            }
        }
        /// <summary>
        /// Smooths deltaTime with an exponential moving average that moves 10% toward the latest
        /// frame time on each call, then rounds the reciprocal up. Starting from 0 with 0.016 s
        /// frames, the first call gives 0.0016 and reports 625. As calls continue, the value
        /// settles toward 63, since 1 / 0.016 = 62.5 rounds up.
        /// </summary>
        string getFPS()
        {
            deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
            float fps = (Mathf.Ceil(1.0f / deltaTime));
            return fps.ToString();
        }
    }
}
