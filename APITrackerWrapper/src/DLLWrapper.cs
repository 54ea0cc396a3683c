/*
 * Loads a native DLL by path, turns its exported functions into managed delegates, and frees the
 * module again. LoadSDK yields the module handle that GetFunctionAddress and ReleaseSDK take, and
 * delegates built from that handle point into the loaded image, so ReleaseSDK belongs after the
 * last call through them.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace APITrackerWrapper
{
    // Define the LoadLibraryFlags enum
    [Flags]
    public enum LoadLibraryFlags : uint
    {
        /// <summary>
        /// The values are the Win32 LoadLibraryEx flag bits; [Flags] lets them be OR-ed together,
        /// and LoadSDK passes only LOAD_WITH_ALTERED_SEARCH_PATH.
        /// </summary>
        DONT_RESOLVE_DLL_REFERENCES = 0x00000001,
        LOAD_IGNORE_CODE_AUTHZ_LEVEL = 0x00000010,
        LOAD_LIBRARY_AS_DATAFILE = 0x00000002,
        LOAD_LIBRARY_AS_DATAFILE_EXCLUSIVE = 0x00000040,
        LOAD_LIBRARY_AS_IMAGE_RESOURCE = 0x00000020,
        LOAD_LIBRARY_SEARCH_APPLICATION_DIR = 0x00000200,
        LOAD_LIBRARY_SEARCH_DEFAULT_DIRS = 0x00001000,
        LOAD_LIBRARY_SEARCH_DLL_LOAD_DIR = 0x00000100,
        LOAD_LIBRARY_SEARCH_SYSTEM32 = 0x00000800,
        LOAD_LIBRARY_SEARCH_USER_DIRS = 0x00000400,
        LOAD_WITH_ALTERED_SEARCH_PATH = 0x00000008,
        LOAD_LIBRARY_REQUIRE_SIGNED_TARGET = 0x00000080,
        LOAD_LIBRARY_OS_INTEGRITY_CONTINUITY = 0x0000010000,
        LOAD_LIBRARY_SEARCH_SYSTEM32_NO_FORWARDER = 0x00004000
    }

    internal class DLLWrapper
    {
        [DllImport("kernel32.dll")]
        private static extern uint GetLastError();

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr LoadLibraryEx(string lpFileName, IntPtr hReservedNull, LoadLibraryFlags dwFlags);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern IntPtr GetProcAddress(IntPtr handle, string funcname);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern int FreeLibrary(IntPtr handle);

        /// <summary>
        /// Returns null when the export is not found. t must be a non-generic delegate type whose
        /// signature matches the native function.
        /// </summary>
        public static Delegate GetFunctionAddress(IntPtr dllModule, string functionName, Type t)
        {
            IntPtr funcPtr = GetProcAddress(dllModule, functionName);
            if (funcPtr == IntPtr.Zero)
            {
                return null;
            }
            return Marshal.GetDelegateForFunctionPointer(funcPtr, t);
        }

        public static Delegate GetDelegateFromIntPtr(IntPtr address, Type t)
        {
            if (address == IntPtr.Zero)
            {
                return null;
            }
            return Marshal.GetDelegateForFunctionPointer(address, t);
        }

        /// <summary>
        /// Zero gives null; any other value is widened to an IntPtr before conversion.
        /// </summary>
        public static Delegate GetDelegateFromIntPtr(Int32 address, Type t)
        {
            if (address == 0)
            {
                return null;
            }
            return Marshal.GetDelegateForFunctionPointer(new IntPtr(address), t);
        }

        public static IntPtr LoadSDK(string lpFileName)
        {
            if (File.Exists(lpFileName) == false)
            {
                return IntPtr.Zero;
            }

            // With an absolute path, this flag makes the loader look for the DLL's own
            // dependencies in that DLL's folder.
            IntPtr handle = LoadLibraryEx(lpFileName, IntPtr.Zero, LoadLibraryFlags.LOAD_WITH_ALTERED_SEARCH_PATH);
            uint lasterr = GetLastError();
            // A missing file, or a zero handle with error code 0, returns IntPtr.Zero without
            // throwing, so callers must test for zero as well as catch.
            if (handle == IntPtr.Zero && lasterr != 0)
            {
                throw new Exception("Load Library Error, Error Code: " + lasterr);
            }
            return handle;
        }

        public static int ReleaseSDK(IntPtr handle)
        {
            try
            {
                if (handle != IntPtr.Zero)
                {
                    // The result of FreeLibrary is not checked: 0 only means the handle was
                    // nonzero, while -1 means a zero handle or a caught exception.
                    FreeLibrary(handle);
                    uint lasterr = GetLastError();
                    return 0;
                }
                return -1;
            }
            catch (Exception ex)
            {
                return -1;
            }
        }
    }
}
