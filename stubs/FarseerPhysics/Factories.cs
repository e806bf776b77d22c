// Part of the stand-in for the FarseerGames.FarseerPhysics 2D physics library, which no registry here
// serves: the factories of bodies and geoms; the overloads that take a simulator add what they make to it.
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Mathematics;

namespace FarseerGames.FarseerPhysics.Factories
{
    public class BodyFactory
    {
        public static readonly BodyFactory Instance = new BodyFactory();

        BodyFactory() { }

        /// <summary>A body with the moment of inertia of a solid box of that size.</summary>
        public Body CreateRectangleBody(float width, float height, float mass)
        {
            return new Body(mass, mass * (width * width + height * height) / 12f);
        }

        public Body CreateRectangleBody(PhysicsSimulator physicsSimulator, float width, float height, float mass)
        {
            Body body = CreateRectangleBody(width, height, mass);
            physicsSimulator.Add(body);
            return body;
        }

        public Body CreateBody(PhysicsSimulator physicsSimulator, float mass, float momentOfInertia)
        {
            Body body = new Body(mass, momentOfInertia);
            physicsSimulator.Add(body);
            return body;
        }
    }

    public class GeomFactory
    {
        public static readonly GeomFactory Instance = new GeomFactory();

        GeomFactory() { }

        /// <summary>A box centred on the body; its edges are tested at points at most its smaller side apart.</summary>
        public Geom CreateRectangleGeom(Body body, float width, float height)
        {
            Vertices box = new Vertices(new Vector2[] {
                new Vector2(-width / 2, -height / 2), new Vector2(width / 2, -height / 2),
                new Vector2(width / 2, height / 2), new Vector2(-width / 2, height / 2) });
            return new Geom(body, box, System.Math.Min(width, height));
        }

        public Geom CreateRectangleGeom(PhysicsSimulator physicsSimulator, Body body, float width, float height)
        {
            Geom geom = CreateRectangleGeom(body, width, height);
            physicsSimulator.Add(geom);
            return geom;
        }

        /// <summary>An outline of body-local vertices, tested at points at most cellSize apart.</summary>
        public Geom CreatePolygonGeom(PhysicsSimulator physicsSimulator, Body body, Vertices vertices, float cellSize)
        {
            Geom geom = new Geom(body, vertices, cellSize);
            physicsSimulator.Add(geom);
            return geom;
        }
    }
}
