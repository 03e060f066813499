// Stand-in for UnityEngine.Random (the Unity engine is not available here): one System.Random behind Unity's static API.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            // The sequence for a given seed comes from System.Random, so the values differ from
            // what Unity's own generator produces for the same seed. Reseeding here still makes
            // later values repeat from run to run.
            generator = new System.Random(seed);
        }

        public static float value => (float)generator.NextDouble();

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        // Max is exclusive; if min > max the result lies in (max, min], as in Unity.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive)
            {
                return (int)(minInclusive + generator.NextInt64((long)maxExclusive - minInclusive));
            }
            if (minInclusive > maxExclusive)
            {
                return (int)(minInclusive - generator.NextInt64((long)minInclusive - maxExclusive));
            }
            return minInclusive;
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                while (true)
                {
                    Vector2 p = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
                    if (p.sqrMagnitude <= 1f)
                    {
                        return p;
                    }
                }
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f);
                float angle = Range(0f, 2f * Mathf.PI);
                float r = Mathf.Sqrt(Mathf.Max(0f, 1f - z * z));
                return new Vector3(r * Mathf.Cos(angle), r * Mathf.Sin(angle), z);
            }
        }

        // Uniformly distributed rotation (Shoemake's method).
        public static Quaternion rotation
        {
            get
            {
                float u1 = value;
                float u2 = value * 2f * Mathf.PI;
                float u3 = value * 2f * Mathf.PI;
                float a = Mathf.Sqrt(1f - u1);
                float b = Mathf.Sqrt(u1);
                return new Quaternion(a * Mathf.Sin(u2), a * Mathf.Cos(u2), b * Mathf.Sin(u3), b * Mathf.Cos(u3));
            }
        }

        public static Color ColorHSV() => ColorHSV(0f, 1f, 0f, 1f, 0f, 1f, 1f, 1f);

        public static Color ColorHSV(float hueMin, float hueMax) => ColorHSV(hueMin, hueMax, 0f, 1f, 0f, 1f, 1f, 1f);

        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax)
        {
            return ColorHSV(hueMin, hueMax, saturationMin, saturationMax, 0f, 1f, 1f, 1f);
        }

        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax)
        {
            return ColorHSV(hueMin, hueMax, saturationMin, saturationMax, valueMin, valueMax, 1f, 1f);
        }

        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax, float alphaMin, float alphaMax)
        {
            float h = Mathf.Lerp(hueMin, hueMax, value);
            float s = Mathf.Lerp(saturationMin, saturationMax, value);
            float v = Mathf.Lerp(valueMin, valueMax, value);
            Color result = Color.HSVToRGB(h, s, v, true);
            result.a = Mathf.Lerp(alphaMin, alphaMax, value);
            return result;
        }
    }
}
