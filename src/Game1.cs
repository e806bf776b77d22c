/*
 * Runs the game in a GLFW window with a 2D OpenGL view. Run calls Initialize, which starts sound,
 * opens the window, loads textures and builds level 1, and then loops: it draws each frame before
 * updating it, and sleeps to hold about 60 frames a second. Each update polls keys to steer the
 * helicopter, updates every sprite and steps the shared physics world. It then moves the camera to
 * follow the helicopter and loads the next numbered level once LevelComplete has flagged the
 * current one. Static fields hold state shared with other classes: screen size, water level,
 * texture names, a sound index, and the frame timing that NewFrame keeps.
 */
using System;
using FarseerGames.FarseerPhysics.Mathematics;
using System.Collections.Generic;
using Tao.OpenGl;        
using Tao.Glfw;
using System.Drawing.Imaging;
using System.Drawing;

namespace HeliChain
{
    public class Game1 : IDisposable
    {
        /// <summary>
        /// Screen size in pixels, used for the window, the projection, and the full-screen
        /// background and water quads.
        /// </summary>
        public static int ScreenWidth = 800;
        public static int ScreenHeight = 600;
        private int HalfScreenX;
        private int HalfScreenY;
        /// <summary>
        /// World Y of the water surface; each level file sets it, and a helicopter whose body falls
        /// below it is reset.
        /// </summary>
        public static float WaterLevel = 600;
        /// <summary>
        /// Screen point where the helicopter is kept, 100 pixels above the middle of the screen:
        /// (400, 200) for 800 by 600.
        /// </summary>
        public Vector2 CameraCenter;
        /// <summary>
        /// OpenGL texture names; the load order in LoadGLTextures puts the background at 0, the
        /// helicopter body at 1 and the cloud at 2.
        /// </summary>
        public static int[] texture = new int[3];
        /// <summary>
        /// Next free slot in texture; CreateTexture advances it only after a bitmap has loaded.
        /// </summary>
        public static int textureCursor = 0;
        /// <summary>
        /// Offset added to world positions to get screen positions, recomputed each update so the
        /// helicopter stays at CameraCenter.
        /// </summary>
        public Vector2 camera = Vector2.Zero;
        /// <summary>
        /// Messages gathered during setup and level loading, appended to the window title every
        /// frame.
        /// </summary>
        static string errorString;
        public Helicopter heli;        
        /// <summary>
        /// Cleared by Exit or when the window closes; the loop in Run ends at its next check.
        /// </summary>
        private static bool isRunning = true;
        private List<Sprite> Sprites = new List<Sprite>();
        private Rectangle GoalRect;
        /// <summary>
        /// State of the Z key in the previous update, so holding Z triggers the claw only once.
        /// </summary>
        private bool ClawButtonWasDown = false;
        private int level = 0;
        public static int LevelCompleteSoundIndex;
        private bool LevelIsDone = false;
        string LevelName = "";
        List<Cloud> Clouds;
        /// <summary>
        /// Off by default, so physics steps by the full frame time; when on, accumulator keeps the
        /// leftover seconds between 0.02 s steps.
        /// </summary>
        bool UsingFixedTimeSteps = false;
        float accumulator=0f;

        /// <summary>
        /// Milliseconds spent in the current level; InitLevel sets it to zero and Update adds each
        /// frame's time.
        /// </summary>
        double LevelStartTimeMS = 0f;
        double LevelTime = 0f;
                 
        /// <summary>
        /// Frame timing in seconds from GLFW: NewFrame sets timeDifference to the time since its
        /// last call, and oldTime with frameCount track a five-second window.
        /// </summary>
        private static double currentTime = 0.0;
        private static double oldTime = 0.0;
        private static double timeDifference = 0.0;
        private static int frameCount = 0;
        
        public Game1()
        {
            
        }

        protected void Initialize()
        {
            // Sound starts first, so the sound indexes are set before the level builds the
            // helicopter.
            if(!Sound.Init())
            {
                errorString += " Sound.Init failed";
            }
            HalfScreenX = ScreenWidth / 2;
            HalfScreenY = ScreenHeight / 2;
            CameraCenter = new Vector2(HalfScreenX, HalfScreenY - 100);
            // Initialize Glfw 
            Glfw.glfwInit();

            // Open OpenGL window
            if (Glfw.glfwOpenWindow(ScreenWidth, ScreenHeight,  // Width and height of window
                    0, 0, 0,        // Number of red, green, and blue bits for color buffer
                    0,           // Number of bits for alpha buffer
                    0,              // Number of bits for depth buffer (Z-buffer)
                    0,              // Number of bits for stencil buffer
                    Glfw.GLFW_WINDOW   // We want a desktop window (could be Glfw.GLFW_FULLSCREEN)
                   ) == 0)
            {
                // If we could not open a window, exit now
                Glfw.glfwTerminate();
                return;
            }

            // Set window title
            Glfw.glfwSetWindowTitle("HeliChain CrossPlatform version");

            // Enable sticky keys
            Glfw.glfwEnable(Glfw.GLFW_STICKY_KEYS);

            // Disable vertical sync (on cards that support it)
            Glfw.glfwSwapInterval(0);

            // Enable texture mapping
            Gl.glEnable(Gl.GL_TEXTURE_2D);

            // Set background color to black
            Gl.glClearColor(0.0f, 0.0f, 0.0f, 0.0f);

            // Select flat shading
            Gl.glShadeModel(Gl.GL_FLAT);

            // Setup new viewport
            Reshape(ScreenWidth, ScreenHeight);

            // Load Textures
            if (!LoadGLTextures())
            {
                // Failures are only recorded for the title bar; start-up goes on either way.
                errorString += " LoadGLTextures failed";
            }

            level = 1;
            // InitLevel sets heli through the level's entity factory; the loop below and Update
            // both use it.
            InitLevel(level);

            #region LEVEL PREGENERATING
            // simulate the world for a short while
            for (int i = 0; i < 2000; i++)
            {
                
                // 2000 steps of 0.1 s run 200 simulated seconds, with the helicopter and the
                // physics world given the same step size.
                heli.Update(0.1f, this);
                PhysicEngine.Physics.Update(0.1f);
            }
            // and reset the world
            
            InitLevel(level);
            #endregion
        }

        /// <summary>
        /// Loads Content\level_&lt;lev&gt;.lvl and rebuilds the world from it. When loading throws,
        /// as it does once no file exists for the number, the current world stays and errorString
        /// is replaced with the end message. Since LevelIsDone is still set after a completed
        /// level, Update then tries again every frame.
        /// </summary>
        private void InitLevel(int lev)
        {
            LevelLoader ll;
            try
            {
                ll = LevelLoader.Load("Content\\level_" + lev + ".lvl");
            }
            catch (Exception)
            {
                errorString = "Game is done and over with! now go vote!";
                return;               
            }

            Sprites = new List<Sprite>();
            // Nulling the clouds makes DrawClouds generate a new set on its next call.
            Clouds = null;
            // The reset runs before the factory creates the new bodies in PhysicEngine.Physics.
            PhysicEngine.Reset();
            LevelIsDone = false;
            
            level = lev;
            WaterLevel = ll.WaterLevel;
            GoalRect = ll.goal;
            LevelName = ll.Name;
            foreach (var entity in ll.Entitys)
            {
                Sprite result = ll.EntityFactory(entity, this, PhysicEngine.Physics);
                if (result != null)
                {
                    // Each weight gets a goal of staying inside the level's goal rectangle for
                    // 3000 ms without a break.
                    if (entity.type == LevelLoader.EntityType.Weight)
                    {
                        result.goal = new Goal(GoalType.WithinRect | GoalType.ForAmountOfMilliSeconds);
                        result.goal.Rect = ll.goal;
                        result.goal.MilliSeconds = 3000;
                    }
                    Sprites.Add(result);
                }
                else
                {
                    // Entity types the factory does not build, such as Circle and Polygon, are
                    // reported here and skipped.
                    errorString += "\r\nCould not create entity: "+entity.type;
                }
            }
            LevelStartTimeMS = 0;
            // Restarting the frame clock keeps the time spent loading out of the next frame's
            // elapsed time.
            NewFrame();
        }

        protected void LoadContent()
        {
 
        }

        protected void UnloadContent()
        {
            Sound.KillALData();
        }

        #region Key
        /// <summary>
        /// Esc stops the game loop through Exit; every other key is ignored.
        /// </summary>
        static void Key(int key, int action)
        {
            if (action != Glfw.GLFW_PRESS) // only listen to the event of a key being pressed
                return;

            switch (key)
            {
                case Glfw.GLFW_KEY_ESC:
                    Exit();
                    break;
            }
        }
        #endregion

        /// <summary>
        /// ElapsedFrameTime is in milliseconds, as Run passes it.
        /// </summary>
        protected void Update(double ElapsedFrameTime)
        {
            #region Level Time
            // The first frame of a level stores its time cut to whole milliseconds, and later
            // frames add the full value; LevelTime copies the total.
            if (LevelStartTimeMS == 0)
            {
                LevelStartTimeMS = (int)ElapsedFrameTime;
            }
            else
            {
                LevelStartTimeMS += ElapsedFrameTime;
            }     
            LevelTime = LevelStartTimeMS;
            
            #endregion
            // Keys are polled, so a held key repeats its action on every update; only Z is limited
            // to once per press.
            if (Glfw.glfwGetKey(Glfw.GLFW_KEY_ESC) > 0)
                Exit();


            if (Glfw.glfwGetKey(Glfw.GLFW_KEY_UP) > 0)
            {
                heli.Throttle(1);
            }
            if (Glfw.glfwGetKey('X') > 0)
            {
                heli.Turbo();
            }
            if (Glfw.glfwGetKey(Glfw.GLFW_KEY_DOWN) > 0)
            {
                heli.Throttle(-1);
            }

            if (Glfw.glfwGetKey(Glfw.GLFW_KEY_RIGHT) > 0)
            {
                heli.Turn(1, ElapsedFrameTime);
            }
            if (Glfw.glfwGetKey(Glfw.GLFW_KEY_LEFT) > 0)
            {
                heli.Turn(-1, ElapsedFrameTime);
            }
            // N finishes the level at once, which loads the next level at the end of this update.
            if (Glfw.glfwGetKey('N') > 0)
            {
                LevelComplete();
            }

            if (Glfw.glfwGetKey(Glfw.GLFW_KEY_SPACE) > 0)
            {
                heli.Reset();
            }

            if (Glfw.glfwGetKey('Z') > 0)
            {
                if (!ClawButtonWasDown)
                {
                    heli.TriggerClaw();
                }
                ClawButtonWasDown = true;
            }
            else
            {
                ClawButtonWasDown = false;
            }

            // R rebuilds the current level from its file.
            if (Glfw.glfwGetKey('R') > 0)
            {
                InitLevel(level);
            }
            

            // Sprites are updated with the frame's milliseconds before the physics world is
            // stepped.
            for (int i = 0; i < Sprites.Count; i++)
            {
                Sprites[i].Update(ElapsedFrameTime, this);
            }

            #region FixedTimeSteps
            if (UsingFixedTimeSteps)
            {
                // Example: a 50 ms frame adds 0.05 s, two 0.02 s steps run, and 0.01 s carries
                // over to the next frame.
                accumulator += (float)ElapsedFrameTime / 1000f;
                while (accumulator >= 0.02f)
                {
                    PhysicEngine.Physics.Update(0.02f);
                    accumulator -= 0.02f;
                }
            }
            else
            {
                // Variable mode takes one step of the whole frame in seconds; for example, 16.7 ms
                // becomes 0.0167.
                float time = (float)ElapsedFrameTime / 1000f;
                PhysicEngine.Physics.Update(time);
            }
            #endregion
            // Example: with CameraCenter at (400, 200) and the helicopter at (1000, 50), camera is
            // (-600, 150), which draws the helicopter at (400, 200).
            camera.X = CameraCenter.X - heli.body.Position.X;
            camera.Y = CameraCenter.Y - heli.body.Position.Y;

            // Y grows downward, so a body below the water has the larger Y.
            if (heli.body.Position.Y > WaterLevel)
            {
                heli.Reset();
            }

            // The level switch comes last, so all of this frame's updates ran on the old world.
            if (LevelIsDone)
            {
                InitLevel(level + 1);
            }
        }

        /// <summary>
        /// Only clears the flag; the loop finishes its current frame, then Run unloads sound and
        /// closes GLFW.
        /// </summary>
        static void Exit()
        {
            isRunning = false;
        }

        /// <summary>
        /// Draws back to front: background, clouds, goal, sprites and then water, so the water
        /// tints whatever lies below its line. gameTime is the frame's milliseconds, used only for
        /// the frame rate in the title.
        /// </summary>
        protected void Draw(double gameTime)
        {
            string other = "";
            // Clear screen
            Gl.glClearColor(0.7294118f, 0.8352941f, 0.45882353f, 0.5f);
            Gl.glClear(Gl.GL_COLOR_BUFFER_BIT);

            DrawBackground();            
            DrawClouds();
            DrawGoal();

            for (int i = 0; i < Sprites.Count; i++)
            {
                Sprites[i].Draw(camera);
            }

            DrawWater();

            Gl.glFlush();

            other += " Altitude "+Math.Round(heli.Altitude,0);
            PrintFps(gameTime, other);
        }

        private void DrawGoal()
        {
            if (GoalRect != null)
            {
                // A copy is moved into screen space, so GoalRect itself keeps world coordinates.
                Rectangle screenGoal = new Rectangle(GoalRect);
                screenGoal.Offset((int)Math.Truncate(camera.X), (int)Math.Truncate(camera.Y));
                Gl.glColor3f(1.0f, 0f, 0.5f);
                Gl.glEnable(Gl.GL_BLEND);
                // Source alpha over one adds the color onto what is already drawn, so the goal
                // brightens the pixels under it.
                Gl.glBlendFunc(Gl.GL_SRC_ALPHA, Gl.GL_ONE);
                Gl.glBegin(Gl.GL_POLYGON);
                Gl.glVertex2f(screenGoal.X, screenGoal.Y);
                Gl.glVertex2f(screenGoal.Right, screenGoal.Y);
                Gl.glVertex2f(screenGoal.Right, screenGoal.Bottom);
                Gl.glVertex2f(screenGoal.X, screenGoal.Bottom);
                Gl.glEnd();
                Gl.glDisable(Gl.GL_BLEND);
            }
        }

        private void DrawWater()
        {
            // Screen Y of the water surface; the quad runs from there to the bottom of the screen.
            // Example: WaterLevel 600 and camera.Y -200 give 400, the lower third of a 600-pixel
            // screen.
            int height = (int)Math.Truncate(camera.Y + WaterLevel);
            Gl.glEnable(Gl.GL_BLEND);
            Gl.glBlendFunc(Gl.GL_SRC_ALPHA, Gl.GL_ONE);
            Gl.glColor3f(0, 0, 1);
            Gl.glBegin(Gl.GL_POLYGON);
            Gl.glVertex2f(0, height);
            Gl.glVertex2f(ScreenWidth, height);
            Gl.glVertex2f(ScreenWidth, ScreenHeight);
            Gl.glVertex2f(0, ScreenHeight);
            Gl.glEnd();
            Gl.glDisable(Gl.GL_BLEND);
        }

        private void DrawBackground()
        {
            Gl.glColor3f(1, 1, 1);
            Gl.glEnable(Gl.GL_TEXTURE_2D);
            Gl.glBindTexture(Gl.GL_TEXTURE_2D, texture[0]);
            float scale = 10.0f;
            // The background scrolls at a tenth of the camera's speed and wraps every screen
            // width, and its texture was made to repeat. Example: camera.X -4000 gives 400 % 800 =
            // 400, and 400 / 800 = 0.5, so the image is shifted by half its width.
            float s = -camera.X / scale % ScreenWidth / ScreenWidth;
            Gl.glBegin(Gl.GL_QUADS);
            Gl.glTexCoord2f(s + 0.000f, 0f); Gl.glVertex2f(0, 0);
            Gl.glTexCoord2f(s + 1.000f, 0f); Gl.glVertex2f(ScreenWidth, 0);
            Gl.glTexCoord2f(s + 1.000f, 1f); Gl.glVertex2f(ScreenWidth, ScreenHeight);
            Gl.glTexCoord2f(s + 0.000f, 1f); Gl.glVertex2f(0, ScreenHeight);
            Gl.glEnd();            
            Gl.glDisable(Gl.GL_TEXTURE_2D);
        }

        private void DrawClouds()
        {
            // Clouds are built on the first draw after InitLevel has nulled them.
            if (Clouds == null)
            {
                GenerateClouds();
            }
            Gl.glEnable(Gl.GL_BLEND);
            Gl.glBlendFunc(Gl.GL_SRC_ALPHA, Gl.GL_ONE);
            Gl.glColor3f(.1f, .1f, .3f);
            for (int i = 0; i < Clouds.Count; i++)
            {
                Clouds[i].Draw(camera);
            }
            Gl.glDisable(Gl.GL_BLEND);
        }

        private void GenerateClouds()
        {
            Clouds = new List<Cloud>();
            // A new unseeded Random gives a different layout for each level.
            Random r = new Random();
            for (int i = 0; i < 200; i++)
            {
                Cloud c = new Cloud();
                // The upper bound of Next is exclusive: for an 800 by 600 screen, X falls in
                // -800..1599, Y in -1800..599, Z in 0.01..0.9999 and Size in 20..99.
                c.X = r.Next(-ScreenWidth, ScreenWidth * 2);
                c.Y = r.Next(-ScreenHeight * 3, ScreenHeight);
                c.Z = r.Next(100, 10000) / 10000f;
                c.Size = r.Next(20, 100);
                Clouds.Add(c);
            }
        }
        #region Gather GL FPS Stats

        private void PrintFps(double gameTime, string other)
        {
            string title = "FPS: ";
            // Example: a 20 ms frame shows 50; a zero frame time shows no number, which avoids a
            // division by zero.
            if (gameTime > 0)
            {
                title += Math.Round(1000 / gameTime, 0).ToString();
            }

            title += " thrust " + Math.Round(heli.Thrust, 0) + " " + other + errorString;
            Glfw.glfwSetWindowTitle(title);
        }
        #endregion

        internal void LevelComplete()
        {
            // Later calls in the same level do nothing, so the sound plays once; InitLevel clears
            // the flag.
            if (!LevelIsDone)
            {
                LevelIsDone = true;
                Sound.Play(LevelCompleteSoundIndex);
            }
        }

        #region Game-loop Grundvikler
        /// <summary>
        /// Called once per loop pass and by InitLevel; timeDifference becomes the seconds since the
        /// previous call. Every five seconds, frameCount and oldTime restart the frame-rate window.
        /// </summary>
        static void NewFrame()
        {
            frameCount++;
            double t = Glfw.glfwGetTime();
            timeDifference = t - currentTime;
            currentTime = t;
            if ((currentTime - oldTime) >= 5.0) // only recompute the frame rate every five seconds
            {
                double f = currentTime - oldTime;
                double fp = (double)frameCount / f;
                oldTime = currentTime;
                frameCount = 0;
            }
        }

        internal void Run()
        {
            // Draw and Update receive the same elapsed milliseconds; because drawing comes first,
            // each frame shows the state left by the previous update.
            Initialize();
            LoadContent();

            while (isRunning)
            {
                // Advance frame timing
                NewFrame();

                // Draw the frame
                Draw(timeDifference * 1000d);                

                // Update                
                Update(timeDifference*1000d);


                // Swap buffers
                Glfw.glfwSwapBuffers();

                // exit if the window was closed
                if (Glfw.glfwGetWindowParam(Glfw.GLFW_OPENED) == 0)
                {
                    isRunning = false;
                }


                // Sleep so we don't hog the CPU
                double t = Glfw.glfwGetTime();
                // Sleeps for whatever is left of a 1/60 s frame. Example: a frame that took 5 ms
                // gives floor(16.67 - 5) = 11 ms of sleep; a frame of 16 ms or more gives none.
                int msToDelay = (int)Math.Floor((1 / 60.0 - (t - currentTime)) * 1000);
                if (msToDelay > 0)
                {
                    // Sleep() works with milliseconds
                    System.Threading.Thread.Sleep(msToDelay);
                }
            }
            // Sound is freed before GLFW is terminated.
            UnloadContent();
            Glfw.glfwTerminate();
        }

        // Reshape
        static void Reshape(int width, int height)
        {
            // Set viewport
            Gl.glViewport(0, 0, width, height);

            // Choose the projection matrix and reset it
            Gl.glMatrixMode(Gl.GL_PROJECTION);
            // The ortho call below puts 0 at the top and height at the bottom, so one unit is one
            // pixel and Y grows downward from the top-left corner.
            Gl.glLoadIdentity();

            // Define projection           
            Gl.glOrtho(0.0d, width, height, 0.0d, -100.0d, 100.0d);
        }

        #endregion

        public void Dispose()
        {
            
        }

        #region Texture Loading
        static bool LoadGLTextures()
        {
            bool status = false;

            // All three names are made at once; the order of the CreateTexture calls then decides
            // which slot each image takes.
            Gl.glGenTextures(texture.Length, texture);
            // Only the background repeats, so its scrolled texture coordinates wrap.
            CreateTexture("bg_gl.bmp", PixelFormat.Format24bppRgb, Gl.GL_BGR, Gl.GL_RGB8, true);

            // 32-bit ARGB bitmaps lie in memory as B, G, R, A, as 24-bit ones lie as B, G, R.
            CreateTexture("heli_body.png", PixelFormat.Format32bppArgb, Gl.GL_BGRA, Gl.GL_RGBA, false);            
            CreateTexture("cloud.png", PixelFormat.Format32bppArgb, Gl.GL_BGRA, Gl.GL_RGBA, false);            
            
            // The result reflects only glGetError after all the uploads.
            int error_code = Gl.glGetError();
            if (error_code != Gl.GL_NO_ERROR)
            {
                // error loading textures
                errorString += " LoadTexture error " + error_code;
            }
            else
            {
                status = true;
            }
            return status;
        }

        /// <summary>
        /// Uploads an image file into the next texture slot and returns that slot, or -1 when the
        /// file is not found. pixelFormat is the layout LockBits converts the pixels to,
        /// SourceFormat tells GL how to read them, and DestFormat is the stored format.
        /// </summary>
        static int CreateTexture(string FileName, PixelFormat pixelFormat, int SourceFormat, int DestFormat, bool Repeat)
        {
            // Load Texture
            Bitmap bitmap = LoadBMP(FileName);
            if (bitmap == null) return -1;

            System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height);
            // The pixels stay locked until glTexImage2D has copied them from Scan0.
            BitmapData bitmapData = bitmap.LockBits(rectangle, ImageLockMode.ReadOnly, pixelFormat);
            int index = textureCursor++;
            // Create Texture
            Gl.glBindTexture(Gl.GL_TEXTURE_2D, texture[index]);
            if (Repeat)
            {
                Gl.glTexParameteri(Gl.GL_TEXTURE_2D, Gl.GL_TEXTURE_WRAP_S, Gl.GL_REPEAT);
                Gl.glTexParameteri(Gl.GL_TEXTURE_2D, Gl.GL_TEXTURE_WRAP_T, Gl.GL_REPEAT);
            }
            // The default min filter expects mipmaps; setting a non-mipmap filter lets a texture
            // with only level 0 be used.
            Gl.glTexParameteri(Gl.GL_TEXTURE_2D, Gl.GL_TEXTURE_MAG_FILTER, Gl.GL_LINEAR);
            Gl.glTexParameteri(Gl.GL_TEXTURE_2D, Gl.GL_TEXTURE_MIN_FILTER, Gl.GL_LINEAR);
            Gl.glTexImage2D(Gl.GL_TEXTURE_2D,
                                0,
                                DestFormat,
                                bitmap.Width, bitmap.Height,
                                0,
                                SourceFormat,
                                Gl.GL_UNSIGNED_BYTE,
                                bitmapData.Scan0);
            if (bitmap != null)
            {
                bitmap.UnlockBits(bitmapData);
                bitmap.Dispose();
            }

            return index;
        }

        static Bitmap LoadBMP(string fileName)
        {
            fileName = GetValidPath(fileName);
            if (fileName == null) return null;
            return new Bitmap(fileName);
        }

        /// <summary>
        /// Tries the name as given, then Content/&lt;name&gt;, then ../../Data/&lt;name&gt;, using
        /// the platform's separator, and returns the first that exists. It returns null for a null
        /// or empty name, or when none exists. Example: cloud.png on Linux checks cloud.png,
        /// Content/cloud.png and ../../Data/cloud.png.
        /// </summary>
        public static string GetValidPath(string fileName)
        {
            if (fileName == null || fileName == String.Empty)
            {
                return null;
            }
            String relativePath = String.Format("Content{0}{1}", System.IO.Path.DirectorySeparatorChar,fileName);
            String pathFromDebug = String.Format("{0}{1}{0}{1}Data{1}{2}",".." , System.IO.Path.DirectorySeparatorChar, fileName);
            if (!System.IO.File.Exists(fileName) &&
                !System.IO.File.Exists(relativePath) &&
                !System.IO.File.Exists(pathFromDebug))
            {
                return null;
            }
            else
            if (System.IO.File.Exists(fileName))
            {
                return fileName;
            }
            else
            if (System.IO.File.Exists(relativePath))            
            {
                return relativePath;
            }
            else
            if (System.IO.File.Exists(pathFromDebug))
            {                
                return pathFromDebug;
            }
            return null;
        }
        #endregion
    }

}
