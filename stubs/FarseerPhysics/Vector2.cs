// Part of the stand-in for the FarseerGames.FarseerPhysics 2D physics library, which no registry here
// serves: the vector type. X and Y are public fields so that level files serialise them.
using System;

namespace FarseerGames.FarseerPhysics.Mathematics
{
    public struct Vector2
    {
        public float X;
        public float Y;

        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        public static Vector2 Zero { get { return new Vector2(0, 0); } }
        public static Vector2 One { get { return new Vector2(1, 1); } }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.X + b.X, a.Y + b.Y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.X - b.X, a.Y - b.Y); }
        public static Vector2 operator *(Vector2 a, float s) { return new Vector2(a.X * s, a.Y * s); }

        internal static float Dot(Vector2 a, Vector2 b) { return a.X * b.X + a.Y * b.Y; }
        /// <summary>The z of the 3D cross product: the torque of force b at arm a.</summary>
        internal static float Cross(Vector2 a, Vector2 b) { return a.X * b.Y - a.Y * b.X; }
        /// <summary>The velocity that an angular velocity w gives a point at arm r.</summary>
        internal static Vector2 Cross(float w, Vector2 r) { return new Vector2(-w * r.Y, w * r.X); }
        internal float Length() { return (float)Math.Sqrt(X * X + Y * Y); }
    }
}
