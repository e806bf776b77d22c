/*
 * Reads a text file that lists points between a "%%Note:" marker and a "%%Trailer" marker and
 * turns them into a polygon: each line gives an x and a y, and the points are stored in reverse
 * order, shifted so their average lies at the origin, and mirrored vertically.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;

using FarseerGames.FarseerPhysics.Mathematics;

namespace HeliChain
{
    public struct PolygonShape
    {
        public Vector2[] vertices;
        public Vector2 center;
    }

    class AiFileLoader
    {
        public static PolygonShape Load(string filename)
        {
            TextReader reader = File.OpenText(filename);
            // CRLF line ends are read as LF, so the offsets below hold for either.
            string inputString = reader.ReadToEnd().Replace("\r\n", "\n");
            reader.Close();
            // Skips the 19-character "%%BoundingBox: 0 0 " tag and keeps the rest of its line up
            // to the next "%", so h is the second number after the tag.
            string bounds = inputString.Substring(inputString.IndexOf("%%BoundingBox: 0 0 ")+19);
            bounds = bounds.Substring(0, bounds.IndexOf("%") - 1);
            float h = float.Parse(bounds.Split(" ".ToCharArray())[1]);
            // Nine characters past the start of "%%Note:" skips the marker and two more
            // characters; the next line then drops one more leading character and the last four
            // characters before "%%Trailer".
            inputString = inputString.Substring(inputString.IndexOf("%%Note:") + 9);
            inputString = inputString.Substring(1, inputString.IndexOf("%%Trailer") - 4);
            // The line break left at the start and blank lines give empty entries, which are dropped.
            string[] inputStringArray = inputString.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            PolygonShape polygon;
            polygon.vertices = new Vector2[inputStringArray.Length];
            polygon.center = Vector2.Zero;
            float x = 0;
            float y = 0;
            float xTotal = 0;
            float yTotal = 0;
            for (int i = 0; i < inputStringArray.Length; i++)
            {
                string[] xy = inputStringArray[i].Split(" ".ToCharArray());
                // Decimals use '.' whatever the machine's culture.
                float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x);
                float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
                xTotal += x;
                yTotal += y;
                // Example: with three lines, the first point goes to index 2 and the last point to
                // index 0.
                polygon.vertices[inputStringArray.Length - i - 1] = new Vector2(x, y);
            }
            // Dividing the sums gives the mean of the points, which becomes the new origin; center
            // itself stays zero.
            xTotal /= polygon.vertices.Length;
            yTotal /= polygon.vertices.Length;
            for (int i = 0; i < polygon.vertices.Length; i++)
            {
                polygon.vertices[i].X -= xTotal;
                polygon.vertices[i].Y -= yTotal;
                polygon.vertices[i].Y *= -1;
            }
            return polygon;
        }
    }
}
