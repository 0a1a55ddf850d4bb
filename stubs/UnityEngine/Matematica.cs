// Stand-in for the Unity engine: vectors, rotations, colours and the maths helpers, handing on to System.Numerics.
using System;
using System.Globalization;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }

        /// <summary>
        /// Unity prints a Vector2 with two components. This stub prints it as a Vector3, so (1, 2)
        /// shows as (1.00, 2.00, 0.00).
        /// </summary>
        public override string ToString() { return ((Vector3)this).ToString(); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
        internal N.Vector3 Numerico { get { return new N.Vector3(x, y, z); } }
        internal float this[int eixo] { get { return eixo == 0 ? x : eixo == 1 ? y : z; } }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.Numerico + b.Numerico); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.Numerico - b.Numerico); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.Numerico); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.Numerico * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.Numerico / d); }

        public static float Distance(Vector3 a, Vector3 b) { return N.Vector3.Distance(a.Numerico, b.Numerico); }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distancia = Distance(current, target);
            if (distancia <= maxDistanceDelta || distancia == 0)
            {
                return target;
            }
            return current + (target - current) / distancia * maxDistanceDelta;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        internal Quaternion(N.Quaternion q) { x = q.X; y = q.Y; z = q.Z; w = q.W; }
        internal N.Quaternion Numerico { get { return new N.Quaternion(x, y, z, w); } }

        public static Quaternion identity { get { return new Quaternion(N.Quaternion.Identity); } }

        /// <summary>Applies b, then a.</summary>
        public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion(a.Numerico * b.Numerico); }

        public static Vector3 operator *(Quaternion q, Vector3 v) { return new Vector3(N.Vector3.Transform(v.Numerico, q.Numerico)); }

        internal static Quaternion Inversa(Quaternion q) { return new Quaternion(N.Quaternion.Inverse(q.Numerico)); }

        /// <summary>The rotation whose forward is the given direction and whose up stays as close to world up as it can.</summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            N.Vector3 frente = forward.Numerico;
            if (frente.LengthSquared() < 1e-12f)
            {
                return identity;
            }
            frente = N.Vector3.Normalize(frente);
            N.Vector3 direita = N.Vector3.Cross(N.Vector3.UnitY, frente);
            direita = direita.LengthSquared() < 1e-12f ? N.Vector3.UnitX : N.Vector3.Normalize(direita);
            N.Vector3 cima = N.Vector3.Cross(frente, direita);
            var matriz = new N.Matrix4x4(
                direita.X, direita.Y, direita.Z, 0,
                cima.X, cima.Y, cima.Z, 0,
                frente.X, frente.Y, frente.Z, 0,
                0, 0, 0, 1);
            return new Quaternion(N.Quaternion.Normalize(N.Quaternion.CreateFromRotationMatrix(matriz)));
        }

        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float produto = Math.Min(Math.Abs(N.Quaternion.Dot(from.Numerico, to.Numerico)), 1f);
            float angulo = 2f * MathF.Acos(produto) * 180f / MathF.PI;
            if (angulo <= maxDegreesDelta || angulo == 0)
            {
                return to;
            }
            return new Quaternion(N.Quaternion.Slerp(from.Numerico, to.Numerico, maxDegreesDelta / angulo));
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color black { get { return new Color(0, 0, 0, 1); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
        public static Color blue { get { return new Color(0, 0, 1, 1); } }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }

    public static class Mathf
    {
        public static float Clamp01(float value) { return value < 0 ? 0 : value > 1 ? 1 : value; }

        public static float InverseLerp(float a, float b, float value) { return a != b ? Clamp01((value - a) / (b - a)) : 0; }

        public static int RoundToInt(float f) { return (int)Math.Round(f); }
    }

    public static class Random
    {
        static System.Random gerador = new System.Random();

        public static void InitState(int seed) { gerador = new System.Random(seed); }

        public static float Range(float minInclusive, float maxInclusive)
        {
            // Unity's float Range can return maxInclusive. NextDouble stays below 1, so here the
            // result stays below maxInclusive whenever maxInclusive is above minInclusive.
            return minInclusive + (float)gerador.NextDouble() * (maxInclusive - minInclusive);
        }
    }
}
