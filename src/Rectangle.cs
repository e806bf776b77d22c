/*
 * Defines a mutable rectangle class used for level goals and rect entities; because it is a class,
 * making a copy needs the copy constructor, as Game1 does before offsetting one into screen space.
 */
namespace HeliChain
{
    /// <summary>
    /// Uses integer pixels; Bottom and Right are simply Y+Height and X+Width.
    /// </summary>
    public class Rectangle
    {
        public int Y = 0;
        public int X = 0;
        public int Width = 0;
        public int Height = 0;

        public Rectangle() { }

        public Rectangle(Rectangle rect)
        {
            Y = rect.Y;
            X = rect.X;
            Height = rect.Height;
            Width = rect.Width;
        }        

        public Rectangle(int left, int top, int width, int height)
        {
            Y = top;
            X = left;
            Height = height;
            Width = width;
        }

        public int Bottom { get { return Y + Height; } }
        public int Right { get { return X + Width; } }
        /// <summary>
        /// Returns a new rectangle each time, so callers never share one.
        /// </summary>
        public static Rectangle Empty { get { return new Rectangle(); } }

        internal void Offset(int x, int y)
        {
            Y += y;
            X += x;
        }
    }

}
