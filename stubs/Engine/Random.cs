// Stand-in for the Unity engine: Random (backed by System.Random).
using System;

namespace UnityEngine
{
    public static class Random
    {
        /// <summary>
        /// Draws come from one unseeded System.Random shared behind a lock, so a run's sequence
        /// cannot be replayed from a seed as Unity's Random.InitState allows.
        /// </summary>
        private static readonly System.Random Source = new System.Random();

        private static double Next()
        {
            lock (Source)
            {
                return Source.NextDouble();
            }
        }

        public static float value => (float)Next();

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = Next() * 2.0 * Math.PI;
                double radius = Math.Sqrt(Next());
                return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                double z = Next() * 2.0 - 1.0;
                double angle = Next() * 2.0 * Math.PI;
                double r = Math.Sqrt(1.0 - z * z);
                return new Vector3((float)(r * Math.Cos(angle)), (float)(r * Math.Sin(angle)), (float)z);
            }
        }

        public static Vector3 insideUnitSphere => onUnitSphere * (float)Math.Cbrt(Next());

        public static Quaternion rotation
        {
            get
            {
                double u1 = Next(), u2 = Next() * 2.0 * Math.PI, u3 = Next() * 2.0 * Math.PI;
                double a = Math.Sqrt(1.0 - u1), b = Math.Sqrt(u1);
                return new Quaternion((float)(a * Math.Sin(u2)), (float)(a * Math.Cos(u2)), (float)(b * Math.Sin(u3)), (float)(b * Math.Cos(u3)));
            }
        }
    }
}
