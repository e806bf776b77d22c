/*
 * Tests drive the whole game in a real window through TestGame, a Game1 subclass. Constructing one
 * runs Initialize, Frame draws and then updates by a given number of milliseconds, Get reads
 * private Game1 fields by reflection, and disposing it unloads content and terminates GLFW. Each
 * fact makes its own TestGame in a using block, so one window is opened and torn down per test.
 * The Escape test instead runs Game1.Run on a thread and sends a real key press through xdotool
 * while polling for the loop to end.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using FarseerGames.FarseerPhysics.Mathematics;
using HeliChain;
using Tao.Glfw;
using Tao.OpenAl;
using Tao.OpenGl;
using Xunit;

namespace HeliChain.Tests
{
    /// <summary>The game in its window, as Game1.Run starts it; these need a display (xvfb-run).</summary>
    public class GameTests
    {
        /// <summary>Disposing it ends the game as Run does after its loop.</summary>
        class TestGame : Game1, IDisposable
        {
            public TestGame()
            {
                // textureCursor is static and shared across instances, so it is reset before
                // Initialize; the first test expects it to read 3 afterwards, which holds only if
                // each game counts from zero.
                textureCursor = 0;
                Initialize();
            }

            public void Frame(double ms)
            {
                // Each frame draws first and then updates, and both receive the same elapsed time
                // in milliseconds.
                Draw(ms);
                Update(ms);
            }

            void IDisposable.Dispose()
            {
                UnloadContent();
                // Terminating GLFW after the content is unloaded closes the window, so the next
                // test's Initialize can open a fresh one.
                Glfw.glfwTerminate();
            }

            public T Get<T>(string field)
            {
                // The field is looked up on Game1, where the private fields are declared, with
                // Static included so static fields are found too; an unknown name makes GetField
                // return null and this line throw, and a wrong T throws on the cast.
                return (T)typeof(Game1).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).GetValue(this);
            }

            /// <summary>Keeps the level's weight at the centre of the goal for the frames given.</summary>
            public void HoldWeightInGoal(int frames)
            {
                for (int i = 0; i < frames; i++)
                {
                    // The weight is fetched again on every frame because a completed goal loads a
                    // new level with its own sprites, and later frames must hold that level's
                    // weight.
                    Sprite weight = Get<List<Sprite>>("Sprites").Find(s => s.goal != null);
                    Rectangle goal = weight.goal.Rect;
                    // For a goal at X 100 with Width 50, the weight is placed at X 125.
                    weight.body.Position = new Vector2(goal.X + goal.Width / 2, goal.Y + goal.Height / 2);
                    // At 100 ms a frame, 30 frames make the 3000 ms a goal must be held.
                    Frame(100);
                }
            }
        }

        [Fact]
        public void StartOpensTheWindowAndDrawsLevelOne()
        {
            using (TestGame game = new TestGame())
            {
                Assert.Equal(1, Glfw.glfwGetWindowParam(Glfw.GLFW_OPENED));
                Assert.Equal(3, Game1.textureCursor);
                Assert.Equal(600, Game1.WaterLevel);
                // errorString can be null when nothing has failed, hence the empty fallback.
                Assert.DoesNotContain("failed", game.Get<string>("errorString") ?? "");
                game.Frame(16);
                game.Frame(16);
                // The helicopter sits at the camera centre, (400, 200) from the top left; 100 to its
                // left lies its hull texture.
                byte[] pixel = new byte[3];
                // GL reads from the bottom left, so a point 200 from the top of the 600-high
                // window is row 400.
                Gl.glReadPixels(300, 600 - 200, 1, 1, Gl.GL_RGB, Gl.GL_UNSIGNED_BYTE, pixel);
                Assert.Equal(new byte[] { 160, 128, 96 }, pixel);
            }
        }

        [Fact]
        public void HelicopterBelowTheWaterIsPutBackAtItsStart()
        {
            using (TestGame game = new TestGame())
            {
                // Ten below WaterLevel, which the first test reads as 600 on level one; one frame
                // later it should be back near (220, 390).
                game.heli.body.Position = new Vector2(300, Game1.WaterLevel + 10);
                game.Frame(16);
                Assert.InRange(game.heli.body.Position.X, 215, 225);
                Assert.InRange(game.heli.body.Position.Y, 385, 395);
            }
        }

        [Fact]
        public void WeightKeptInTheGoalForThreeSecondsLoadsTheNextLevelUntilTheLast()
        {
            using (TestGame game = new TestGame())
            {
                Helicopter first = game.heli;
                // 29 frames give 2900 ms, short of the goal, so the helicopter stays the same; the
                // 30th frame reaches 3000 ms and loads the next level.
                game.HoldWeightInGoal(29);
                Assert.Same(first, game.heli);
                game.HoldWeightInGoal(1);
                Assert.NotSame(first, game.heli);
                Assert.Equal(650, Game1.WaterLevel);
                Assert.True(Sound.IsPlaying(Game1.LevelCompleteSoundIndex));

                Helicopter last = game.heli;
                // On the last level a completed goal loads nothing new and instead reports the end
                // in errorString.
                game.HoldWeightInGoal(30);
                Assert.Same(last, game.heli);
                Assert.Equal(650, Game1.WaterLevel);
                Assert.Contains("Game is done", game.Get<string>("errorString"));
            }
        }

        [Fact]
        public void EntitiesOfUnknownTypeAreReportedAndTheRestLoads()
        {
            // A level_0 file is written into Content and removed in the finally block, so other
            // tests never load it.
            string file = Path.Combine("Content", "level_0.lvl");
            File.WriteAllText(file, "<LevelLoader><Entitys>"
                + "<Entity><type>Heli</type><position><X>0</X><Y>0</Y></position></Entity>"
                + "<Entity><type>Circle</type></Entity><Entity><type>Polygon</type></Entity>"
                + "<Entity><type>Rect</type><mass>1</mass><rect><Width>10</Width><Height>10</Height></rect></Entity>"
                + "</Entitys></LevelLoader>");
            try
            {
                using (TestGame game = new TestGame())
                {
                    // InitLevel is private, so it is invoked by reflection with level index 0.
                    typeof(Game1).GetMethod("InitLevel", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(game, new object[] { 0 });
                    Assert.Contains("Could not create entity: Circle", game.Get<string>("errorString"));
                    Assert.Contains("Could not create entity: Polygon", game.Get<string>("errorString"));
                    // Of the four entities only the Heli and the Rect become sprites.
                    Assert.Equal(2, game.Get<List<Sprite>>("Sprites").Count);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>Presses Esc in the window through the X server, as a player would.</summary>
        [Fact]
        public void EscapeEndsTheGameLoopAndClosesTheSoundDevice()
        {
            // The static counter is reset here too because this test calls Run rather than going
            // through TestGame.
            Game1.textureCursor = 0;
            Game1 game = new Game1();
            bool returned = false;
            // returned is set only if Run comes back without throwing.
            Thread run = new Thread(() => { game.Run(); returned = true; });
            run.Start();
            bool ended = false;
            // Polls up to 40 times at 500 ms, about 20 seconds, pressing Escape only once the
            // helicopter exists.
            for (int i = 0; i < 40 && !ended; i++)
            {
                Thread.Sleep(500);
                if (game.heli != null)
                    Process.Start("xdotool", "key Escape").WaitForExit();
                // Join(0) checks whether the thread has finished without waiting.
                ended = run.Join(0);
            }
            Assert.True(ended && returned);
            // Once Run has returned, no OpenAL context may remain current.
            Assert.Equal(IntPtr.Zero, Alc.alcGetCurrentContext());
        }
    }
}
