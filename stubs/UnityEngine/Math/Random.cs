// Stand-in for the Unity engine: Random, one seedable xorshift generator shared by the whole game.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static int currentSeed;
        static uint s0;
        static uint s1;
        static uint s2;
        static uint s3;

        static Random()
        {
            seed = Environment.TickCount;
        }

        // Setting the seed restarts the sequence, so one seed always gives the same numbers.
        public static int seed
        {
            get
            {
                return currentSeed;
            }
            // Unity reseeds through Random.InitState and can save and restore the sequence through
            // Random.state. Here only this setter restarts it.
            set
            {
                currentSeed = value;
                uint z = (uint)value;
                s0 = Mix(ref z);
                s1 = Mix(ref z);
                s2 = Mix(ref z);
                s3 = Mix(ref z);
                if ((s0 | s1 | s2 | s3) == 0u)
                {
                    s0 = 1u;
                }
            }
        }

        static uint Mix(ref uint z)
        {
            z += 0x9E3779B9u;
            uint v = z;
            v = (v ^ (v >> 16)) * 0x85EBCA6Bu;
            v = (v ^ (v >> 13)) * 0xC2B2AE35u;
            return v ^ (v >> 16);
        }

        static uint NextUInt()
        {
            uint t = s0 ^ (s0 << 11);
            s0 = s1;
            s1 = s2;
            s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        // In [0, 1], both ends included.
        public static float value
        {
            get { return (NextUInt() & 0x7FFFFFu) / (float)0x7FFFFF; }
        }

        // Both ends included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // min included, max excluded; min when the range is empty.
        public static int Range(int min, int max)
        {
            if (min < max)
            {
                return (int)(min + (long)(NextUInt() % (uint)((long)max - min)));
            }
            if (min > max)
            {
                return (int)(min - (long)(NextUInt() % (uint)((long)min - max)));
            }
            return min;
        }

        public static float RandomRange(float min, float max)
        {
            return Range(min, max);
        }

        public static int RandomRange(int min, int max)
        {
            return Range(min, max);
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f);
                float angle = Range(0f, 2f * Mathf.PI);
                float r = Mathf.Sqrt(Math.Max(0f, 1f - z * z));
                return new Vector3(r * Mathf.Cos(angle), r * Mathf.Sin(angle), z);
            }
        }

        public static Vector3 insideUnitSphere
        {
            get { return onUnitSphere * (float)Math.Cbrt(value); }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = Range(0f, 2f * Mathf.PI);
                float r = Mathf.Sqrt(value);
                return new Vector2(r * Mathf.Cos(angle), r * Mathf.Sin(angle));
            }
        }

        // Uniformly spread over all rotations.
        public static Quaternion rotation
        {
            get
            {
                float u1 = value;
                float u2 = Range(0f, 2f * Mathf.PI);
                float u3 = Range(0f, 2f * Mathf.PI);
                float a = Mathf.Sqrt(1f - u1);
                float b = Mathf.Sqrt(u1);
                return new Quaternion(a * Mathf.Sin(u2), a * Mathf.Cos(u2), b * Mathf.Sin(u3), b * Mathf.Cos(u3));
            }
        }
    }
}
