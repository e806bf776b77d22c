// Part of the stand-in for the FarseerGames.FarseerPhysics 2D physics library, which no registry here
// serves: the collision outline of a body, a polygon that need not be convex.
using System;
using System.Collections.Generic;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Mathematics;

namespace FarseerGames.FarseerPhysics.Enums
{
    public enum CollisionCategories
    {
        Cat1 = 1
    }
}

namespace FarseerGames.FarseerPhysics.Collisions
{
    public class Vertices : List<Vector2>
    {
        public Vertices(Vector2[] vertices) : base(vertices) { }
    }

    public class Geom
    {
        public float FrictionCoefficient = 0;
        /// <summary>Geoms that share a group other than 0 never collide with each other.</summary>
        public int CollisionGroup = 0;
        public Enums.CollisionCategories CollisionCategories = Enums.CollisionCategories.Cat1;
        internal readonly Body Body;
        readonly Vertices localVertices;
        /// <summary>The vertices and points along the edges, at most cellSize apart, that are tested
        /// against other geoms.</summary>
        internal readonly List<Vector2> LocalSamplePoints = new List<Vector2>();
        /// <summary>1 when the outline runs clockwise on screen (Y down), -1 when it runs the other way.</summary>
        readonly float winding;
        Vertices worldVertices;
        Vector2 worldPosition;
        float worldRotation;
        Vector2 min, max;

        internal Geom(Body body, Vertices vertices, float cellSize)
        {
            Body = body;
            localVertices = vertices;
            float area = 0;
            for (int i = 0; i < vertices.Count; i++)
            {
                Vector2 a = vertices[i];
                Vector2 b = vertices[(i + 1) % vertices.Count];
                area += Vector2.Cross(a, b);
                int steps = Math.Max(1, (int)Math.Ceiling((b - a).Length() / cellSize));
                for (int k = 0; k < steps; k++)
                    LocalSamplePoints.Add(a + (b - a) * ((float)k / steps));
            }
            winding = area < 0 ? -1 : 1;
        }

        /// <summary>The outline in world space.</summary>
        public Vertices WorldVertices
        {
            get
            {
                FollowBody();
                return worldVertices;
            }
        }

        /// <summary>The smallest box around the outline, in world space.</summary>
        internal void GetBounds(out Vector2 min, out Vector2 max)
        {
            FollowBody();
            min = this.min;
            max = this.max;
        }

        /// <summary>Makes the world outline and its bounds anew whenever the body has moved.</summary>
        void FollowBody()
        {
            if (worldVertices != null && worldPosition.X == Body.Position.X && worldPosition.Y == Body.Position.Y
                && worldRotation == Body.Rotation)
                return;
            worldVertices = new Vertices(new Vector2[0]);
            min = new Vector2(float.MaxValue, float.MaxValue);
            max = new Vector2(float.MinValue, float.MinValue);
            foreach (Vector2 local in localVertices)
            {
                Vector2 v = Body.GetWorldPosition(local);
                worldVertices.Add(v);
                min = new Vector2(Math.Min(min.X, v.X), Math.Min(min.Y, v.Y));
                max = new Vector2(Math.Max(max.X, v.X), Math.Max(max.Y, v.Y));
            }
            worldPosition = Body.Position;
            worldRotation = Body.Rotation;
        }

        /// <summary>
        /// Whether a world point lies inside the outline; if so, the depth to the nearest edge and
        /// that edge's outward normal, the way out of the geom.
        /// </summary>
        internal bool Contains(Vector2 point, out float depth, out Vector2 normal)
        {
            Vertices w = WorldVertices;
            bool inside = false;
            depth = float.MaxValue;
            normal = Vector2.Zero;
            for (int i = 0, j = w.Count - 1; i < w.Count; j = i++)
            {
                Vector2 a = w[j];
                Vector2 b = w[i];
                if ((a.Y > point.Y) != (b.Y > point.Y)
                    && point.X < a.X + (point.Y - a.Y) / (b.Y - a.Y) * (b.X - a.X))
                    inside = !inside;
                Vector2 edge = b - a;
                float length = edge.Length();
                if (length == 0) continue;
                float t = Math.Max(0, Math.Min(1, Vector2.Dot(point - a, edge) / (length * length)));
                float distance = (a + edge * t - point).Length();
                if (distance < depth)
                {
                    depth = distance;
                    normal = new Vector2(edge.Y, -edge.X) * (winding / length);
                }
            }
            return inside;
        }
    }
}
