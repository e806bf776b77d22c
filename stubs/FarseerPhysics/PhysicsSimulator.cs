// Part of the stand-in for the FarseerGames.FarseerPhysics 2D physics library, which no registry here
// serves: the simulator. Each Update applies gravity and the bodies' forces, finds where geoms overlap,
// solves joints and contacts by impulses Iterations times, moves the bodies, then clears their forces.
using System;
using System.Collections.Generic;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Mathematics;

namespace FarseerGames.FarseerPhysics
{
    public class PhysicsSimulator
    {
        /// <summary>The share of their speed and spin that moving bodies lose in a second, as air would take it.</summary>
        const float LinearDrag = 0.5f;
        const float AngularDrag = 2f;
        /// <summary>
        /// Joints and overlaps are pulled back like a critically damped spring of this stiffness and
        /// damping (per unit of mass); a fifth of the error a step at 60 steps a second, and never a
        /// speed beyond 15 times the error, however short the step.
        /// </summary>
        const float Stiffness = 900;
        const float Damping = 60;

        public FrictionType FrictionType = FrictionType.Average;
        public int Iterations = 5;
        public float AllowedPenetration = 1;
        readonly Vector2 gravity;
        readonly List<Body> bodies = new List<Body>();
        readonly List<Geom> geoms = new List<Geom>();
        readonly List<Joint> joints = new List<Joint>();
        readonly List<Contact> contacts = new List<Contact>();

        /// <summary>The speed, per unit of error, at which a joint or overlap is pulled back.</summary>
        internal static float BiasRate(float dt)
        {
            return Stiffness / (Damping + dt * Stiffness);
        }

        public PhysicsSimulator(Vector2 gravity)
        {
            this.gravity = gravity;
        }

        public void Add(Body body)
        {
            bodies.Add(body);
        }

        public void Add(Joint joint)
        {
            joints.Add(joint);
        }

        internal void Add(Geom geom)
        {
            geoms.Add(geom);
        }

        public void Update(float dt)
        {
            if (dt <= 0) return;
            bodies.RemoveAll(b => b.IsDisposed);
            geoms.RemoveAll(g => g.Body.IsDisposed);
            joints.RemoveAll(j => j.Body1.IsDisposed || j.Body2.IsDisposed);
            foreach (Body b in bodies)
            {
                if (b.IsStatic) continue;
                b.LinearVelocity += (gravity + b.Force * (1 / b.Mass)) * dt;
                b.AngularVelocity += b.Torque / b.MomentOfInertia * dt;
                b.LinearVelocity = b.LinearVelocity * Math.Max(0, 1 - LinearDrag * dt);
                b.AngularVelocity *= Math.Max(0, 1 - AngularDrag * dt);
            }
            FindContacts(dt);
            foreach (Joint j in joints)
                j.PreStep(dt);
            for (int i = 0; i < Iterations; i++)
            {
                foreach (Joint j in joints)
                    j.Solve();
                foreach (Contact c in contacts)
                    c.Solve();
            }
            foreach (Body b in bodies)
            {
                if (!b.IsStatic)
                {
                    b.Position += b.LinearVelocity * dt;
                    b.Rotation += b.AngularVelocity * dt;
                }
                b.ClearForce();
                b.ClearTorque();
            }
        }

        void FindContacts(float dt)
        {
            contacts.Clear();
            for (int i = 0; i < geoms.Count; i++)
            {
                for (int j = i + 1; j < geoms.Count; j++)
                {
                    Geom a = geoms[i];
                    Geom b = geoms[j];
                    if (a.Body == b.Body || (a.Body.IsStatic && b.Body.IsStatic)) continue;
                    if (a.CollisionGroup != 0 && a.CollisionGroup == b.CollisionGroup) continue;
                    Vector2 minA, maxA, minB, maxB;
                    a.GetBounds(out minA, out maxA);
                    b.GetBounds(out minB, out maxB);
                    if (maxA.X < minB.X || maxB.X < minA.X || maxA.Y < minB.Y || maxB.Y < minA.Y) continue;
                    float friction = FrictionType == FrictionType.Minimum
                        ? Math.Min(a.FrictionCoefficient, b.FrictionCoefficient)
                        : (a.FrictionCoefficient + b.FrictionCoefficient) / 2;
                    AddContacts(a, b, minB, maxB, friction, dt);
                    AddContacts(b, a, minA, maxA, friction, dt);
                }
            }
        }

        /// <summary>A contact for each sample point of a that lies inside b.</summary>
        void AddContacts(Geom a, Geom b, Vector2 minB, Vector2 maxB, float friction, float dt)
        {
            foreach (Vector2 local in a.LocalSamplePoints)
            {
                Vector2 p = a.Body.GetWorldPosition(local);
                if (p.X < minB.X || p.X > maxB.X || p.Y < minB.Y || p.Y > maxB.Y) continue;
                float depth;
                Vector2 normal;
                if (b.Contains(p, out depth, out normal))
                    contacts.Add(new Contact(a.Body, b.Body, p, normal, friction,
                        BiasRate(dt) * Math.Max(0, depth - AllowedPenetration)));
            }
        }

        /// <summary>
        /// Keeps body a, whose point lies inside body b, from moving further in along the normal
        /// (the way out of b), pushes it out by bias, and lets friction hold the two against sliding.
        /// </summary>
        class Contact
        {
            readonly Body a, b;
            readonly Vector2 normal, tangent, ra, rb;
            readonly float friction, bias, normalMass, tangentMass;
            float normalImpulse = 0, tangentImpulse = 0;

            public Contact(Body a, Body b, Vector2 point, Vector2 normal, float friction, float bias)
            {
                this.a = a;
                this.b = b;
                this.normal = normal;
                this.friction = friction;
                this.bias = bias;
                tangent = new Vector2(-normal.Y, normal.X);
                ra = point - a.Position;
                rb = point - b.Position;
                normalMass = 1 / EffectiveMass(normal);
                tangentMass = 1 / EffectiveMass(tangent);
            }

            float EffectiveMass(Vector2 direction)
            {
                float ca = Vector2.Cross(ra, direction);
                float cb = Vector2.Cross(rb, direction);
                return a.InverseMass + b.InverseMass + a.InverseMomentOfInertia * ca * ca + b.InverseMomentOfInertia * cb * cb;
            }

            public void Solve()
            {
                float old = normalImpulse;
                normalImpulse = Math.Max(0, old + (bias - Vector2.Dot(RelativeVelocity(), normal)) * normalMass);
                Apply(normal * (normalImpulse - old));
                old = tangentImpulse;
                float limit = friction * normalImpulse;
                tangentImpulse = Math.Max(-limit, Math.Min(limit, old - Vector2.Dot(RelativeVelocity(), tangent) * tangentMass));
                Apply(tangent * (tangentImpulse - old));
            }

            Vector2 RelativeVelocity()
            {
                return a.VelocityAt(ra) - b.VelocityAt(rb);
            }

            void Apply(Vector2 impulse)
            {
                a.ApplyImpulse(impulse, ra);
                b.ApplyImpulse(impulse * -1, rb);
            }
        }
    }
}
