using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace DalviVia.CE.ESeekM310.Interop {
    /// <summary>
    /// Wrapper library for the ESeek M310 Detailed Win32 SDK (provided by ESeek). This wrapper library wraps the native DLL
    /// using P/Invoke marshalling so the SDK can be called from C# code thus avoiding the need to write C++ wrapper.
    /// </summary>
    public static class EsmdsshWrapper {
        /// <summary>
        /// DLL name.
        /// </summary>
        private const string DllName = "esmdssh.dll";

        /// <summary>
        /// Serial number executable name.
        /// </summary>
        private const string SnToolName = "GetSerialNumber.exe";

        ///////////////////////////////////// WINCE DYNAMIC LINKING FUNCTIONS /////////////////////////////////////
        /// <summary>
        /// Loads a library into Compact Framework process context.
        /// </summary>
        /// <param name="lpszLib">Name of the library to load.</param>
        /// <returns>Handle to the library.</returns>
        [DllImport("coredll.dll", SetLastError = true)]
        private static extern IntPtr LoadLibrary(string lpszLib);

        /// <summary>
        /// Free library loaded with LoadLibrary.
        /// </summary>
        /// <param name="hModule">Handle to the module.</param>
        /// <returns>Free result. 0 = failure.</returns>
        [DllImport("coredll.dll", SetLastError = true)]
        private static extern int FreeLibrary(IntPtr hModule);

        /// <summary>
        /// Gets pointer to the entrypoint.
        /// </summary>
        /// <param name="hModule">Handle to the module.</param>
        /// <param name="procName">Procedure name.</param>
        /// <returns>Pointer to the entry point.</returns>
        [DllImport("coredll.dll", SetLastError = true)]
        public static extern IntPtr GetProcAddress(IntPtr hModule, string procName);

        /// <summary>
        /// Gets the ESMDSSH serial number.
        /// </summary>
        /// <param name="pszEsm">Buffer to hold the returned string. Cannot be null.</param>
        /// <returns>Return value. 0 = Success, error otherwise.</returns>
        [DllImport("esmdssh.dll", EntryPoint = "ReadESMdsshNo", SetLastError = true)]
        private static extern int NativeReadESMdsshNo(StringBuilder pszEsm);

        ///////////////////////////////////// LIBRARY FUNCTIONS /////////////////////////////////////
        /// <summary>
        /// Check entry point existence in CF.
        /// </summary>
        /// <param name="libraryName">Name including path of the library.</param>
        /// <param name="functionName">Name of the function to find.</param>
        /// <returns>true = entry point exist</returns>
        private static bool NativeEntryPointExists(string libraryName, string functionName) {
            // Load library and get its entry point
            IntPtr lib = LoadLibrary(libraryName);
            // The exception message names DllName rather than libraryName, whichever library was
            // asked for.
            if (lib == IntPtr.Zero)
                throw new DllNotFoundException(string.Format("Library {0} not found!", DllName));
            try {
                IntPtr entryPoint = GetProcAddress(lib, functionName);
                // A zero pointer means the function is not exported by this build of the library.
                if (entryPoint == IntPtr.Zero)
                    throw new DllNotFoundException(string.Format("Required entry point not found in library {0}!", DllName));
            } finally {
                // The library is freed on every path, including when the entry point lookup
                // throws. This makes the check a probe only, with no handle kept.
                FreeLibrary(lib); // Unload library whatever
            }
            // The method only ever returns true. Any failure is reported by throwing
            // DllNotFoundException, never by returning false.
            return true;
        }

        /// <summary>
        /// Reads ESS serial number.
        /// </summary>
        /// <param name="pszEsm">String buffer to write to.</param>
        /// <returns>0 on success, nonzero value on error.</returns>
        public static int ReadESMdsshNo(StringBuilder pszEsm) {
            // Run the serial number tool
            string codeBase = Assembly.GetExecutingAssembly().GetName().CodeBase;
            // CodeBase is the path the assembly was loaded from. The tool is expected to sit in
            // the same directory as this assembly, not in the working directory.
            string directory = Path.GetDirectoryName(codeBase);
            string executable = Path.Combine(directory, SnToolName);
            ProcessStartInfo startInfo = new ProcessStartInfo(executable, "-s");
            // UseShellExecute is turned off so the executable path is started directly instead of
            // going through the shell.
            startInfo.UseShellExecute = false;
            using (Process process = Process.Start(startInfo)) {
                // WaitForExit takes milliseconds, so the tool gets at most five seconds. A timeout
                // throws without reading the serial number, and the process is not killed here.
                if (!process.WaitForExit(5000))
                    throw new Exception("Library " + SnToolName + " not responded!");
                // A nonzero exit code from the tool is treated as failure, so the native read only
                // runs after the tool has exited with code 0.
                if (process.ExitCode != 0)
                    throw new Exception("Library " + SnToolName + " failed!");
            }

            // Read the serial number
            return NativeReadESMdsshNo(pszEsm);
        }
    }
}
