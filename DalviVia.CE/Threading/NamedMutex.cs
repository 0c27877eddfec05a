/*
 * Wraps a named native mutex created through CoreDllWrapper and reports in createdNew whether the
 * name was new. createdNew is false only when the last Win32 error after creation equals
 * ErrorAlreadyExists. Dispose releases and closes the handle, so the owner should dispose it
 * exactly once, for example with a using block.
 */
using System;
using System.Runtime.InteropServices;
using DalviVia.CE.Win32.Interop;

namespace DalviVia.CE.Threading
{
    public sealed class NamedMutex : IDisposable
    {
        private readonly IntPtr _mutexHandle;
        private bool _disposed;
        private const long ErrorAlreadyExists = 183;


        public NamedMutex(bool initiallyOwned, string name, out bool createdNew)
        {
            _mutexHandle = CoreDllWrapper.CreateMutex(IntPtr.Zero, true, name);
            // The error must be read right after CreateMutex, before another native call can
            // overwrite it.
            var lastError = Marshal.GetLastWin32Error();
            createdNew = lastError != ErrorAlreadyExists;
        }

        /// <summary>
        /// Releases the mutex and closes its handle once; later calls do nothing.
        /// </summary>
        public void Dispose()
        {
            if (!_disposed)
            {
                CoreDllWrapper.ReleaseMutex(_mutexHandle);
                CoreDllWrapper.CloseHandle(_mutexHandle);
                _disposed = true;
            }
        }
    }
}
