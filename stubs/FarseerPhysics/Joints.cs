// Part of the stand-in for the FarseerGames.FarseerPhysics 2D physics library, which no registry here
// serves: joints, solved by impulses that also pull a drifted joint back, as a stiff spring would.
using System;
using FarseerGames.FarseerPhysics.Mathematics;

namespace FarseerGames.FarseerPhysics.Dynamics
{
    public abstract class Joint
    {
        internal readonly Body Body1;
        internal readonly Body Body2;

        protected Joint(Body body1, Body body2)
        {
            Body1 = body1;
            Body2 = body2;
        }

        internal abstract void PreStep(float dt);
        internal abstract void Solve();
    }

    /// <summary>Pins two bodies together at an anchor, given in world space, about which they may turn.</summary>
    public class RevoluteJoint : Joint
    {
        readonly Vector2 localAnchor1;
        readonly Vector2 localAnchor2;
        Vector2 r1, r2, bias;
        float k11, k12, k22, det;

        public RevoluteJoint(Body body1, Body body2, Vector2 anchor) : base(body1, body2)
        {
            localAnchor1 = body1.GetLocalPosition(anchor);
            localAnchor2 = body2.GetLocalPosition(anchor);
        }

        internal override void PreStep(float dt)
        {
            r1 = Body1.Rotate(localAnchor1);
            r2 = Body2.Rotate(localAnchor2);
            float m = Body1.InverseMass + Body2.InverseMass;
            float i1 = Body1.InverseMomentOfInertia;
            float i2 = Body2.InverseMomentOfInertia;
            k11 = m + i1 * r1.Y * r1.Y + i2 * r2.Y * r2.Y;
            k12 = -i1 * r1.X * r1.Y - i2 * r2.X * r2.Y;
            k22 = m + i1 * r1.X * r1.X + i2 * r2.X * r2.X;
            det = k11 * k22 - k12 * k12;
            bias = (Body2.Position + r2 - Body1.Position - r1) * PhysicsSimulator.BiasRate(dt);
        }

        internal override void Solve()
        {
            Vector2 dv = Body2.VelocityAt(r2) - Body1.VelocityAt(r1) + bias;
            if (det == 0) return;
            Vector2 impulse = new Vector2(-(k22 * dv.X - k12 * dv.Y) / det, -(k11 * dv.Y - k12 * dv.X) / det);
            Body1.ApplyImpulse(impulse * -1, r1);
            Body2.ApplyImpulse(impulse, r2);
        }
    }

    /// <summary>Turns body2 relative to body1 toward TargetAngle.</summary>
    public class AngleJoint : Joint
    {
        public float TargetAngle = 0;
        float bias;

        public AngleJoint(Body body1, Body body2) : base(body1, body2) { }

        internal override void PreStep(float dt)
        {
            bias = (Body2.Rotation - Body1.Rotation - TargetAngle) * PhysicsSimulator.BiasRate(dt);
        }

        internal override void Solve()
        {
            float k = Body1.InverseMomentOfInertia + Body2.InverseMomentOfInertia;
            if (k == 0) return;
            float impulse = -(Body2.AngularVelocity - Body1.AngularVelocity + bias) / k;
            Body1.AngularVelocity -= Body1.InverseMomentOfInertia * impulse;
            Body2.AngularVelocity += Body2.InverseMomentOfInertia * impulse;
        }
    }
}
