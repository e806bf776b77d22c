/*
 * Builds a sprite backed by a rectangular body and matching collision geometry in the shared
 * PhysicEngine world, placed at the given position with friction 0.3; the shorter constructors
 * default to a dynamic body and white.
 */
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Mathematics;
using Tao.OpenGl;

namespace HeliChain
{
    class RectangleSprite : Sprite
    {
        public RectangleSprite(float width,float height, float mass,Vector2 position)
            : this(width, height, mass, position, false)
        {
        }

        public RectangleSprite(float width, float height, float mass, Vector2 position, bool isStatic)
            : this(width, height, mass, position, isStatic, new float[] { 1, 1, 1 })
        {
            
        }

        public RectangleSprite(float width, float height, float mass, Vector2 position, bool isStatic, float[] color)
        {
            body = BodyFactory.Instance.CreateRectangleBody(PhysicEngine.Physics, width, height, mass);
            geometry = GeomFactory.Instance.CreateRectangleGeom(PhysicEngine.Physics, body, width, height);
            body.Position = position;
            body.IsStatic = isStatic;
            geometry.FrictionCoefficient = .3f;

            // The origin is the rectangle's center, for example (20, 10) for a 40 by 20 box.
            origin = new Vector2(width / 2f, height / 2f);
 
        }

        public override void Draw(Vector2 camera)
        {
            base.Draw(camera);            
        }
    }
}
