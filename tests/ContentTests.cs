/*
 * Checks the game's content readers. A level that LevelLoader saves to a temporary file loads back
 * with its name, water level, goal and entity. Each shipped level holds exactly one helicopter, at
 * least one weight and a goal of non-zero size. AiFileLoader reads a hull outline the same way
 * under the en-US and de-DE cultures and with CRLF line ends. The assembly attribute makes every
 * test in the assembly run one after another.
 */
using System.Globalization;
using System.IO;
using System.Threading;
using FarseerGames.FarseerPhysics.Mathematics;
using HeliChain;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HeliChain.Tests
{
    public class ContentTests
    {
        [Fact]
        public void SavedLevelLoadsBackTheSame()
        {
            LevelLoader saved = new LevelLoader();
            saved.Name = "Saved";
            saved.WaterLevel = 640.5f;
            saved.goal = new Rectangle(10, 20, 30, 40);
            saved.Entitys = new LevelLoader.Entity[] {
                new LevelLoader.Entity(LevelLoader.EntityType.Weight, new Vector2(1.5f, 2), 7, null, new Rectangle(5, 6, 20, 20), false) };
            // GetTempFileName creates an empty file, which Save then fills.
            string path = Path.GetTempFileName();
            saved.Save(path);

            LevelLoader loaded = LevelLoader.Load(path);

            Assert.Equal("Saved", loaded.Name);
            Assert.Equal(640.5f, loaded.WaterLevel);
            Assert.Equal(new[] { 10, 20, 30, 40 }, new[] { loaded.goal.X, loaded.goal.Y, loaded.goal.Width, loaded.goal.Height });
            LevelLoader.Entity weight = Assert.Single(loaded.Entitys);
            Assert.Equal(LevelLoader.EntityType.Weight, weight.type);
            Assert.Equal(1.5f, weight.position.X);
            Assert.Equal(7, weight.mass);
            Assert.Equal(20, weight.rect.Width);
        }

        [Fact]
        public void ShippedLevelsHoldAHelicopterAWeightAndAGoal()
        {
            foreach (string file in new[] { @"Content\level_1.lvl", @"Content\level_2.lvl" })
            {
                LevelLoader level = LevelLoader.Load(file);
                // Assert.Single with a predicate fails on zero helicopters or on two or more,
                // while Contains needs only one weight.
                Assert.Single(level.Entitys, e => e.type == LevelLoader.EntityType.Heli);
                Assert.Contains(level.Entitys, e => e.type == LevelLoader.EntityType.Weight);
                Assert.True(level.goal.Width > 0 && level.goal.Height > 0);
            }
        }

        /// <summary>
        /// The outline is read back to front, centred on the mean of its points, Y flipped; the same
        /// with CRLF line ends and a blank line among the points.
        /// </summary>
        [Fact]
        public void HullOutlineReadsDecimalsUnderAnyCultureAndLineEnd()
        {
            string path = Path.GetTempFileName();
            string lf = "%!PS-Adobe-3.0\n%%BoundingBox: 0 0 300 150\n%%Note:\n%%\n0 0\n280 100.5\n280 0\n%\n%%Trailer\n";
            // The second text has a blank line after the 100.5 point, and every line ending is
            // turned into CRLF.
            string crlf = lf.Replace("100.5\n", "100.5\n\n").Replace("\n", "\r\n");
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                foreach (var (name, text) in new[] { ("en-US", lf), ("de-DE", lf), ("de-DE", crlf) })
                {
                    File.WriteAllText(path, text);
                    // de-DE writes decimals with a comma, so a reader that parsed by the thread's
                    // culture would misread 100.5.
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(name);
                    PolygonShape hull = AiFileLoader.Load(path);

                    Assert.Equal(3, hull.vertices.Length);
                    // Worked example: the mean of (0,0), (280,100.5) and (280,0) is (560/3, 33.5).
                    // The last point, (280,0), comes first, giving X 280 - 560/3 ≈ 93.33 and
                    // flipped Y 33.5. Then (280,100.5) gives Y -67, and (0,0) gives X -560/3.
                    Assert.Equal(280 - 560 / 3f, hull.vertices[0].X, 3);
                    Assert.Equal(100.5f / 3, hull.vertices[0].Y, 3);
                    Assert.Equal(-(100.5f - 100.5f / 3), hull.vertices[1].Y, 3);
                    Assert.Equal(-560 / 3f, hull.vertices[2].X, 3);
                }
            }
            finally
            {
                // Restores the culture even when an assert throws, so later tests on this thread
                // keep it.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
