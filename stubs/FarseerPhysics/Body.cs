// Part of the stand-in for the FarseerGames.FarseerPhysics 2D physics library, which no registry here
// serves: a rigid body. Y grows downward; Rotation is in radians with the usual 2D rotation matrix.
using System;
using FarseerGames.FarseerPhysics.Mathematics;

namespace FarseerGames.FarseerPhysics.Dynamics
{
    public enum FrictionType
    {
        Average,
        Minimum
    }

    public class Body : IDisposable
    {
        public Vector2 Position = Vector2.Zero;
        public float Rotation = 0;
        public Vector2 LinearVelocity = Vector2.Zero;
        public float AngularVelocity = 0;
        public bool IsStatic = false;
        internal float Mass;
        internal float MomentOfInertia;
        internal Vector2 Force = Vector2.Zero;
        internal float Torque = 0;
        internal bool IsDisposed = false;

        internal Body(float mass, float momentOfInertia)
        {
            Mass = mass;
            MomentOfInertia = momentOfInertia;
        }

        /// <summary>Static bodies have no inverse mass, so no force or impulse moves them.</summary>
        internal float InverseMass { get { return IsStatic ? 0 : 1 / Mass; } }
        internal float InverseMomentOfInertia { get { return IsStatic ? 0 : 1 / MomentOfInertia; } }

        public void ApplyForce(Vector2 force)
        {
            Force += force;
        }

        /// <summary>Adds the force and the torque that it has at the body-local point.</summary>
        public void ApplyForceAtLocalPoint(Vector2 force, Vector2 localPoint)
        {
            Force += force;
            Torque += Vector2.Cross(Rotate(localPoint), force);
        }

        public void ApplyTorque(float torque)
        {
            Torque += torque;
        }

        public void ClearForce()
        {
            Force = Vector2.Zero;
        }

        public void ClearTorque()
        {
            Torque = 0;
        }

        public Vector2 GetWorldPosition(Vector2 localPosition)
        {
            return Position + Rotate(localPosition);
        }

        /// <summary>The velocity of the point at arm r.</summary>
        internal Vector2 VelocityAt(Vector2 r)
        {
            return LinearVelocity + Vector2.Cross(AngularVelocity, r);
        }

        internal void ApplyImpulse(Vector2 impulse, Vector2 r)
        {
            LinearVelocity += impulse * InverseMass;
            AngularVelocity += InverseMomentOfInertia * Vector2.Cross(r, impulse);
        }

        internal Vector2 Rotate(Vector2 v)
        {
            float c = (float)Math.Cos(Rotation);
            float s = (float)Math.Sin(Rotation);
            return new Vector2(c * v.X - s * v.Y, s * v.X + c * v.Y);
        }

        internal Vector2 GetLocalPosition(Vector2 worldPosition)
        {
            Vector2 d = worldPosition - Position;
            float c = (float)Math.Cos(Rotation);
            float s = (float)Math.Sin(Rotation);
            return new Vector2(c * d.X + s * d.Y, -s * d.X + c * d.Y);
        }

        /// <summary>The simulator drops a disposed body, its geoms and its joints on its next Update.</summary>
        public void Dispose()
        {
            IsDisposed = true;
        }
    }
}
