/*
 * Holds the one PhysicsSimulator that every game object uses, behind a static property. The
 * property is null until Reset runs. Each Reset builds a fresh simulator, and bodies made before
 * that stay in the old one.
 */
using FarseerGames.FarseerPhysics;// Physic Simulator
using FarseerGames.FarseerPhysics.Mathematics; // Vectors
using FarseerGames.FarseerPhysics.Factories; // Body & Geom Factory
using FarseerGames.FarseerPhysics.Collisions; // Geoms
using FarseerGames.FarseerPhysics.Dynamics;
using Tao.OpenGl; // OpenGL
using Tao.Glfw;

namespace HeliChain
{
    sealed class PhysicEngine
    {
        private static PhysicsSimulator physics;
        static PhysicEngine()
        {

        }

        PhysicEngine()
        {
        }

        public static PhysicsSimulator Physics
        {
            get
            {
                return physics;
            }
        }

        public static void Reset()
        {
            // Gravity points toward positive Y, the direction Helicopter's thrust works against.
            physics = new PhysicsSimulator(new Vector2(0, 300));
            physics.FrictionType = FrictionType.Minimum;
            physics.Iterations = 10;
            physics.AllowedPenetration = 2;
        }
    }
}
