// Stand-in for the ALUT calls of the old Tao.OpenAl that Debian's Tao.OpenAl dropped; each hands on
// to Debian's libalut.so.0. Al stays Debian's.
using System;
using System.Runtime.InteropServices;

namespace Tao.OpenAl
{
    public static class Alut
    {
        const string Lib = "libalut.so.0";

        [DllImport(Lib)] static extern int alutInit(IntPtr argcp, IntPtr argv);
        [DllImport(Lib)] public static extern int alutExit();
        [DllImport(Lib, EntryPoint = "alutLoadWAVFile")]
        static extern void LoadWAVFile(string fileName, out int format, out IntPtr data, out int size, out int frequency, out byte loop);
        [DllImport(Lib, EntryPoint = "alutUnloadWAV")]
        static extern void UnloadWAV(int format, IntPtr data, int size, int frequency);

        /// <summary>The native copy of the last loaded file, which alutUnloadWAV frees.</summary>
        static IntPtr loaded = IntPtr.Zero;

        public static int alutInit() { return alutInit(IntPtr.Zero, IntPtr.Zero); }

        /// <summary>Reads a WAV file; data is null when the file could not be read.</summary>
        public static void alutLoadWAVFile(string fileName, out int format, out byte[] data, out int size, out int frequency, out int loop)
        {
            byte looping;
            LoadWAVFile(fileName, out format, out loaded, out size, out frequency, out looping);
            loop = looping;
            data = null;
            if (loaded == IntPtr.Zero) return;
            data = new byte[size];
            Marshal.Copy(loaded, data, 0, size);
        }

        public static void alutUnloadWAV(int format, out byte[] data, int size, int frequency)
        {
            UnloadWAV(format, loaded, size, frequency);
            loaded = IntPtr.Zero;
            data = null;
        }
    }
}
