/*
 * Draws one textured, alpha-blended cloud quad whose screen offset is the camera vector scaled by
 * Z. Clouds with different Z values therefore move at different speeds as the camera moves, which
 * gives parallax.
 */
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Mathematics;
using Tao.OpenGl;

namespace HeliChain
{
    class Cloud
    {
        public int X = 0;
        public int Y = 0;
        public float Size = 10.0f;
        public float Z = 10.0f;

        public Cloud()
        {
        }

        public void Draw(Vector2 Camera)
        {
            // Parallaxe
            float cameraX = Camera.X * Z;
            // With Z = 0.5 and a camera X of 200, the cloud shifts by 100, half as far as the
            // camera moved.
            float cameraY = Camera.Y * Z;
            Gl.glColor3f(1, 1, 1);
            Gl.glEnable(Gl.GL_TEXTURE_2D);
            Gl.glEnable(Gl.GL_BLEND);
            Gl.glBlendFunc(Gl.GL_SRC_ALPHA, Gl.GL_ONE_MINUS_SRC_ALPHA);
            Gl.glBindTexture(Gl.GL_TEXTURE_2D, Game1.texture[2]);
            Gl.glBegin(Gl.GL_QUADS);
            // The quad spans 2 * Size horizontally, centred on X, and runs vertically from Y -
            // Size up to Y.
            Gl.glTexCoord2f(0, 0); Gl.glVertex2f(cameraX + X - Size, cameraY + Y - Size);
            Gl.glTexCoord2f(1, 0); Gl.glVertex2f(cameraX + X + Size, cameraY + Y - Size);
            Gl.glTexCoord2f(1, 1); Gl.glVertex2f(cameraX + X + Size, cameraY + Y);
            Gl.glTexCoord2f(0, 1); Gl.glVertex2f(cameraX + X - Size, cameraY + Y);
            Gl.glEnd();
            // Texturing and blending are switched off again so later untextured polygon drawing is
            // not affected.
            Gl.glDisable(Gl.GL_TEXTURE_2D);
            Gl.glDisable(Gl.GL_BLEND);
        }
    }
}
