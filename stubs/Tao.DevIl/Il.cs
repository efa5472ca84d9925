// STAND-IN: Tao's DevIL binding is served by no package registry. This is a binding of only the
// Il members and constants that ELTERIX calls, to the system's DevIL (libIL.so.1 through
// Tao.DevIl.dll.config); the decoding is DevIL's own.
using System;
using System.Runtime.InteropServices;

namespace Tao.DevIl
{
    public static class Il
    {
        private const string DLL = "DevIL.dll";

        public const int IL_IMAGE_WIDTH = 0x0DE4;
        public const int IL_IMAGE_HEIGHT = 0x0DE5;
        public const int IL_IMAGE_BPP = 0x0DE8;
        public const int IL_IMAGE_FORMAT = 0x0DEA;
        public const int IL_ORIGIN_SET = 0x0600;
        public const int IL_ORIGIN_LOWER_LEFT = 0x0601;

        [DllImport(DLL)]
        public static extern void ilInit();

        [DllImport(DLL)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool ilEnable(int mode);

        [DllImport(DLL)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool ilDisable(int mode);

        [DllImport(DLL)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool ilOriginFunc(int mode);

        [DllImport(DLL)]
        public static extern void ilGenImages(int num, out int images);

        [DllImport(DLL)]
        public static extern void ilDeleteImages(int num, ref int images);

        [DllImport(DLL)]
        public static extern void ilBindImage(int image);

        [DllImport(DLL)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool ilActiveMipmap(int number);

        [DllImport(DLL)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool ilLoadL(int type, byte[] lump, int size);

        [DllImport(DLL, CharSet = CharSet.Ansi)]
        public static extern int ilTypeFromExt(string fileName);

        [DllImport(DLL)]
        public static extern int ilGetInteger(int mode);

        [DllImport(DLL)]
        public static extern IntPtr ilGetData();
    }
}
