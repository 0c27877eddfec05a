/*
 * Declares P/Invoke entry points into coredll.dll and the structs they pass by reference. The
 * declarations only marshal arguments and add no logic. MaximizedForm calls GetForegroundWindow
 * and GetWindowThreadProcessId to tell whether another process's window is in front. Vibrator
 * calls NLedSetDevice to switch the vibrator on and off.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace DalviVia.CE.Win32.Interop
{
    /// <summary>
    /// Declarations of the coredll.dll functions that the program calls.
    /// </summary>
    public static class CoreDllWrapper
    {
        private const string CoreDll = "coredll.dll";

        /// <summary>
        /// SetLastError keeps the Win32 error so Marshal.GetLastWin32Error can read it after the
        /// call, for example to learn that a named mutex already existed.
        /// </summary>
        [DllImport(CoreDll, SetLastError = true, CharSet = CharSet.Auto)]
        public static extern IntPtr CreateMutex(IntPtr lpMutexAttributes, bool bInitialOwner, string lpName);

        [DllImport(CoreDll, SetLastError = true)]
        public static extern bool ReleaseMutex(IntPtr hMutex);

        [DllImport(CoreDll, SetLastError = true)]
        public static extern bool CloseHandle(IntPtr hObject);

        [DllImport(CoreDll, SetLastError = true)]
        public static extern IntPtr GetModuleHandle(IntPtr lpModuleName);

        /// <summary>
        /// Writes at most nSize characters into lpFilename and returns how many it wrote, so the
        /// builder needs that capacity before the call.
        /// </summary>
        [DllImport(CoreDll, SetLastError = true, CharSet = CharSet.Auto)]
        public static extern int GetModuleFileName(IntPtr hModule, StringBuilder lpFilename, int nSize);

        [DllImport(CoreDll, SetLastError = true)]
        public static extern bool KernelIoControl(int dwIoControlCode, IntPtr lpInBuf, int nInBufSize, byte[] lpOutBuf, int nOutBufSize, ref int lpBytesReturned);

        [DllImport(CoreDll, CharSet = CharSet.Auto)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport(CoreDll)]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport(CoreDll)]
        public static extern bool EnableWindow(IntPtr hWnd, bool bEnable);

        [DllImport(CoreDll)]
        public static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// The return value is the thread id; the process id comes back through the out parameter.
        /// </summary>
        [DllImport(CoreDll)]
        public static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

        [DllImport(CoreDll)]
        public static extern IntPtr GetCapture();

        [DllImport(CoreDll)]
        public static extern uint GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport(CoreDll)]
        public static extern uint SetWindowLong(IntPtr hWnd, int nIndex, uint dwNewLong);

        [DllImport(CoreDll)]
        public static extern bool SipGetInfo(ref SIPINFO pSipInfo);

        /// <summary>
        /// Passed by ref, so the struct must match the native layout field for field. Vibrator
        /// fills only LedNum and OffOnBlink, which leaves every timing field at zero.
        /// </summary>
        [DllImport(CoreDll)]
        public static extern bool NLedSetDevice(int nDeviceId, ref NLED_SETTINGS_INFO pInput);

        [DllImport(CoreDll)]
        public static extern bool SipSetInfo(ref SIPINFO pSipInfo);
    }

    /// <summary>
    /// Sequential layout keeps the declared field order that native code expects. The four values
    /// are edges, not a width and height.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    /// <summary>
    /// The state of a notification LED; the vibrator is one of them.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct NLED_SETTINGS_INFO
    {
        public uint LedNum;
        public uint OffOnBlink;
        public int TotalCycleTime;
        public int OnTime;
        public int OffTime;
        public int MetaCycleOn;
        public int MetaCycleOff;
    }

    /// <summary>
    /// The input panel's (SIP) state and position.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SIPINFO
    {
        /// <summary>
        /// Must hold the struct's size in bytes before SipGetInfo or SipSetInfo is called, as with
        /// other Win32 structs that carry a cbSize field.
        /// </summary>
        public uint cbSize;
        public uint fdwFlags;
        /// <summary>
        /// Each embedded RECT is laid out inline as four ints.
        /// </summary>
        public RECT rcVisibleDesktop;
        public RECT rcSipRect;
        public uint dwImDataSize;
        public IntPtr pvImData;
    }
}
