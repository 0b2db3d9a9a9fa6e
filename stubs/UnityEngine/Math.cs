// Plain stand-in for the Unity engine: vectors, quaternions (left-handed, Y up), rectangles, colours and random numbers.
using System;
using Numerics = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float parX, float parY, float parZ)
        {
            x = parX;
            y = parY;
            z = parZ;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 right => new Vector3(1, 0, 0);

        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static float Distance(Vector3 parA, Vector3 parB) => (parA - parB).magnitude;

        public static Vector3 operator +(Vector3 parA, Vector3 parB) => new Vector3(parA.x + parB.x, parA.y + parB.y, parA.z + parB.z);
        public static Vector3 operator -(Vector3 parA, Vector3 parB) => new Vector3(parA.x - parB.x, parA.y - parB.y, parA.z - parB.z);
        public static Vector3 operator *(Vector3 parA, float parValue) => new Vector3(parA.x * parValue, parA.y * parValue, parA.z * parValue);
        public static Vector3 operator /(Vector3 parA, float parValue) => new Vector3(parA.x / parValue, parA.y / parValue, parA.z / parValue);

        internal Numerics.Vector3 ToNumerics() => new Numerics.Vector3(x, y, z);
    }

    public struct Quaternion
    {
        private Numerics.Quaternion Value;

        private Quaternion(Numerics.Quaternion parValue)
        {
            Value = parValue;
        }

        public static Quaternion identity => new Quaternion(Numerics.Quaternion.Identity);

        public static Quaternion Euler(float parX, float parY, float parZ)
        {
            return new Quaternion(Numerics.Quaternion.CreateFromYawPitchRoll(parY * Mathf.Deg2Rad, parX * Mathf.Deg2Rad, parZ * Mathf.Deg2Rad));
        }

        public static Quaternion LookRotation(Vector3 parForward)
        {
            // A near-zero forward silently gives identity here, where Unity also logs that the
            // look rotation viewing vector is zero.
            if (parForward.magnitude < 1e-5f)
                return identity;
            return Euler(MathF.Asin(-parForward.y / parForward.magnitude) * Mathf.Rad2Deg, MathF.Atan2(parForward.x, parForward.z) * Mathf.Rad2Deg, 0);
        }

        public static Quaternion RotateTowards(Quaternion parFrom, Quaternion parTo, float parMaxDegreesDelta)
        {
            float angle = MathF.Acos(MathF.Min(1, MathF.Abs(Numerics.Quaternion.Dot(parFrom.Value, parTo.Value)))) * 2 * Mathf.Rad2Deg;
            if (angle <= parMaxDegreesDelta)
                return parTo;
            return new Quaternion(Numerics.Quaternion.Slerp(parFrom.Value, parTo.Value, parMaxDegreesDelta / angle));
        }

        public static Quaternion Inverse(Quaternion parRotation) => new Quaternion(Numerics.Quaternion.Inverse(parRotation.Value));

        public Vector3 eulerAngles
        {
            get
            {
                Vector3 forward = this * Vector3.forward;
                Vector3 right = this * Vector3.right;
                Vector3 up = this * Vector3.up;
                return new Vector3(Wrap(MathF.Asin(Math.Clamp(-forward.y, -1, 1))), Wrap(MathF.Atan2(forward.x, forward.z)), Wrap(MathF.Atan2(right.y, up.y)));
            }
        }

        private static float Wrap(float parRadians)
        {
            return (parRadians * Mathf.Rad2Deg % 360 + 360) % 360;
        }

        public static Quaternion operator *(Quaternion parA, Quaternion parB) => new Quaternion(parA.Value * parB.Value);

        public static Vector3 operator *(Quaternion parRotation, Vector3 parVector)
        {
            Numerics.Vector3 rotated = Numerics.Vector3.Transform(parVector.ToNumerics(), parRotation.Value);
            return new Vector3(rotated.X, rotated.Y, rotated.Z);
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float parX, float parY, float parWidth, float parHeight)
        {
            x = parX;
            y = parY;
            width = parWidth;
            height = parHeight;
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float parR, float parG, float parB, float parA)
        {
            r = parR;
            g = parG;
            b = parB;
            a = parA;
        }

        public static Color clear => new Color(0, 0, 0, 0);
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180;
        public const float Rad2Deg = 180 / MathF.PI;

        public static int RoundToInt(float parValue) => (int)Math.Round(parValue);
    }

    public static class Random
    {
        private static readonly System.Random Generator = new System.Random();

        public static int Range(int parMin, int parMax) => Generator.Next(parMin, parMax);

        public static float Range(float parMin, float parMax) => parMin + (parMax - parMin) * Generator.Next(0x1000001) / 0x1000000;
    }
}
