/*
 * Base class for drawable objects backed by physics. It holds a Farseer body and geom, plus an
 * optional goal that Update checks. Its static OpenGL helpers draw a geom as a filled polygon or
 * an outline, draw single lines, or mark a body's centre with a cross, each offset by the camera
 * vector. Subclasses such as Helicopter override Update and Draw and call the base Update so the
 * goal check still runs.
 */
using System;
using FarseerGames.FarseerPhysics;// Physic Simulator
using FarseerGames.FarseerPhysics.Mathematics; // Vectors
using FarseerGames.FarseerPhysics.Factories; // Body & Geom Factory
using FarseerGames.FarseerPhysics.Collisions; // Geoms
using FarseerGames.FarseerPhysics.Dynamics;
using Tao.OpenGl;

namespace HeliChain
{
    public class Sprite : IDisposable
    {
        public Body body = null;
        public Vector2 origin = Vector2.Zero;
        public Geom geometry;
        public Goal goal = null;

        /// <summary>
        /// Creates a 10 by 20 rectangle of mass 1 at (200, 100) and adds it to
        /// PhysicEngine.Physics, so PhysicEngine.Reset must have run first.
        /// </summary>
        public Sprite()
        {
            body = BodyFactory.Instance.CreateRectangleBody(10, 20, 1);
            geometry = GeomFactory.Instance.CreateRectangleGeom(body, 10, 20);
            body.Position = new Vector2(200, 100);
            PhysicEngine.Physics.Add(body);
        }

        public virtual void Update(double gameTime, Game1 game)
        {
            if (goal != null)
            {
                // LevelComplete is called on every Update in which Check returns true, not just
                // the first.
                bool goalReached = goal.Check(this, gameTime);
                if (goalReached)
                    game.LevelComplete();
            }
        }

        public virtual void Draw(Vector2 camera)
        {
            // Static bodies draw white and dynamic ones green; magenta overrides both when a goal
            // is attached.
            if (body.IsStatic)
            {
                Gl.glColor3f(1, 1, 1);
            }
            else {
                Gl.glColor3f(0f, 1f, 0f);
            }
            if (goal != null)
                Gl.glColor3f(1f, 0f, 1f);
            DrawPolygon(geometry, camera);
        }

        public static void DrawPolygon(Geom geometry, Vector2 camera)
        {
            Gl.glBegin(Gl.GL_POLYGON);
            Vector2 temp;
            // Vertices are sent in stored order as one filled polygon, each shifted by the camera.
            for (int i = 0; i < geometry.WorldVertices.Count; i++)
            {
                temp = camera + geometry.WorldVertices[i];
                Gl.glVertex2f(temp.X, temp.Y);
            }
            Gl.glEnd();
        }

        public static void DrawGeometry(Geom geometry, Vector2 camera)
        {
            // Draws the edges between consecutive vertices, then the closing edge from the first
            // vertex to the last.
            for (int i = 0; i < geometry.WorldVertices.Count - 1; i++)
            {
                Vector2 temp = camera + geometry.WorldVertices[i];
                Vector2 temp2 = camera + geometry.WorldVertices[i + 1];
                DrawOneLine(temp.X, temp.Y, temp2.X, temp2.Y);
            }
            Vector2 temp3 = camera + geometry.WorldVertices[0];
            Vector2 temp4 = camera + geometry.WorldVertices[geometry.WorldVertices.Count - 1];
            DrawOneLine(temp3.X, temp3.Y, temp4.X, temp4.Y);
        }

        public static void DrawOneLine(Vector2 a, Vector2 b)
        {
            Gl.glBegin(Gl.GL_LINES);
            Gl.glVertex2f(a.X, a.Y);
            Gl.glVertex2f(b.X, b.Y);
            Gl.glEnd();
        }

        public static void DrawOneLine(float x1, float y1, float x2, float y2)
        {
            Gl.glBegin(Gl.GL_LINES);
            Gl.glVertex2f(x1, y1);
            Gl.glVertex2f(x2, y2);
            Gl.glEnd();
        }

        #region IDisposable Members

        /// <summary>
        /// Disposes the body and drops the goal reference. The geom field is left as it is.
        /// </summary>
        void IDisposable.Dispose()
        {
            if (body != null)
                body.Dispose();
            body = null;
            goal = null;
        }

        #endregion

        /// <summary>
        /// The two diagonals reach 5 units along each axis from the body centre, forming an X.
        /// </summary>
        protected static void DrawCenter(Body thebody, Vector2 camera)
        {
            Vector2 temp = camera + thebody.Position;
            float theRadius = 5;
            //line from top left to bottom right
            Gl.glBegin(Gl.GL_LINES);
            Gl.glVertex2f(temp.X - theRadius, temp.Y - theRadius);
            Gl.glVertex2f(temp.X + theRadius, temp.Y + theRadius);
            Gl.glEnd();
            //line from bottom left to top right
            Gl.glBegin(Gl.GL_LINES);
            Gl.glVertex2f(temp.X - theRadius, temp.Y + theRadius);
            Gl.glVertex2f(temp.X + theRadius, temp.Y - theRadius);
            Gl.glEnd();
        }
    }
}
