// Stand-in for the Tao.Glfw binding, which no registry here serves: the GLFW 2 calls that src/ makes,
// handed on to GLFW 3 (Debian's libglfw.so.3), which keeps one window and its GL context.
using System;
using System.Runtime.InteropServices;

namespace Tao.Glfw
{
    public static class Glfw
    {
        const string Lib = "libglfw.so.3";

        public const int GLFW_WINDOW = 0x00010001;
        public const int GLFW_OPENED = 0x00020001;
        public const int GLFW_STICKY_KEYS = 0x00033002;
        public const int GLFW_PRESS = 1;
        public const int GLFW_MOUSE_BUTTON_LEFT = 0;
        public const int GLFW_KEY_SPACE = 32;
        public const int GLFW_KEY_ESC = 256;
        public const int GLFW_KEY_RIGHT = 262;
        public const int GLFW_KEY_LEFT = 263;
        public const int GLFW_KEY_DOWN = 264;
        public const int GLFW_KEY_UP = 265;

        static IntPtr window = IntPtr.Zero;

        [DllImport(Lib)] public static extern int glfwInit();
        [DllImport(Lib)] public static extern void glfwSwapInterval(int interval);
        [DllImport(Lib)] public static extern double glfwGetTime();
        [DllImport(Lib, EntryPoint = "glfwTerminate")] static extern void Terminate();
        [DllImport(Lib)] static extern IntPtr glfwCreateWindow(int width, int height, string title, IntPtr monitor, IntPtr share);
        [DllImport(Lib)] static extern void glfwMakeContextCurrent(IntPtr window);
        [DllImport(Lib)] static extern void glfwSetWindowTitle(IntPtr window, string title);
        [DllImport(Lib)] static extern void glfwSetInputMode(IntPtr window, int mode, int value);
        [DllImport(Lib)] static extern int glfwGetKey(IntPtr window, int key);
        [DllImport(Lib)] static extern int glfwGetMouseButton(IntPtr window, int button);
        [DllImport(Lib)] static extern void glfwGetCursorPos(IntPtr window, out double x, out double y);
        [DllImport(Lib)] static extern void glfwSwapBuffers(IntPtr window);
        [DllImport(Lib)] static extern void glfwPollEvents();
        [DllImport(Lib)] static extern int glfwWindowShouldClose(IntPtr window);

        /// <summary>
        /// Opens the one window in windowed mode; colour, depth and stencil bits of 0 keep GLFW's
        /// defaults. Returns 1 when the window and its current GL context are there, else 0.
        /// </summary>
        public static int glfwOpenWindow(int width, int height, int redBits, int greenBits, int blueBits,
            int alphaBits, int depthBits, int stencilBits, int mode)
        {
            window = glfwCreateWindow(width, height, "", IntPtr.Zero, IntPtr.Zero);
            if (window == IntPtr.Zero) return 0;
            glfwMakeContextCurrent(window);
            return 1;
        }

        public static void glfwSetWindowTitle(string title) { glfwSetWindowTitle(window, title); }

        public static void glfwEnable(int token) { glfwSetInputMode(window, token, 1); }

        public static int glfwGetKey(int key) { return glfwGetKey(window, key); }

        public static int glfwGetMouseButton(int button) { return glfwGetMouseButton(window, button); }

        public static void glfwGetMousePos(out int x, out int y)
        {
            double dx, dy;
            glfwGetCursorPos(window, out dx, out dy);
            x = (int)dx;
            y = (int)dy;
        }

        /// <summary>Swaps the buffers and, as GLFW 2 did, polls the window's events.</summary>
        public static void glfwSwapBuffers()
        {
            glfwSwapBuffers(window);
            glfwPollEvents();
        }

        /// <summary>GLFW_OPENED is 1 while the window is open and 0 once it was asked to close.</summary>
        public static int glfwGetWindowParam(int param)
        {
            return window != IntPtr.Zero && glfwWindowShouldClose(window) == 0 ? 1 : 0;
        }

        public static void glfwTerminate()
        {
            Terminate();
            window = IntPtr.Zero;
        }
    }
}
