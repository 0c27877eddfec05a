/*
 * Reads two device identifiers through native calls and caches them in public static fields. ID
 * builds a hex string from a kernel I/O control reply, and SerialNumber asks a native reader for
 * the serial number. A null field triggers a new read, so a failed ID lookup repeats on later
 * access, while any serial-number result, even an empty one, is kept.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

using DalviVia.CE.ESeekM310.Interop;
using DalviVia.CE.Win32.Interop;


namespace DalviVia.CE.App.Data
{
    public static class Device
    {
        public static string id;

        public static string sn;

        public static string ID
        {
            get
            {
                // GetID returns null when the native call fails, so every access repeats that call
                // until one succeeds.
                if (id == null)
                {
                    id = GetID();
                }

                return id;
            }
        }

        public static string SerialNumber
        {
            get
            {
                if (sn == null)
                {
                    sn = GetSN();
                }

                return sn;
            }
        }

        private static string GetID()
        {
            const int ioControlCode = 0x01010054;
            byte[] outBuf = new byte[256];
            int outBufSize = outBuf.Length;
            int bytesReturned = 0;

            bool success = CoreDllWrapper.KernelIoControl(ioControlCode, IntPtr.Zero, 0, outBuf, outBufSize, ref bytesReturned);

            if (!success)
            {
                return null;
            }

            // Bytes 4, 12 and 16 of the reply hold the offset of a preset block, the offset of a
            // byte block and that block's length.
            int presetIDOffset = BitConverter.ToInt32(outBuf, 4);
            int platformIDOffset = BitConverter.ToInt32(outBuf, 12);
            int platformIDSize = BitConverter.ToInt32(outBuf, 16);

            StringBuilder platformID = new StringBuilder();

            // One 32-bit value and three 16-bit values give 8 hex digits and then three groups of
            // 4 digits, each followed by a dash; the byte block then follows as 2 hex digits per
            // byte.
            platformID.Append(string.Format("{0:X8}-{1:X4}-{2:X4}-{3:X4}-", BitConverter.ToInt32(outBuf, presetIDOffset), BitConverter.ToInt16(outBuf, presetIDOffset + 4), BitConverter.ToInt16(outBuf, presetIDOffset + 6), BitConverter.ToInt16(outBuf, presetIDOffset + 8)));

            for (int i = platformIDOffset; i < platformIDOffset + platformIDSize; i++)
            {
                platformID.Append(string.Format("{0:X2}", outBuf[i]));
            }

            return platformID.ToString();
        }

        private static string GetSN()
        {
            StringBuilder sn = new StringBuilder(8);
            int result;

            try
            {
                result = EsmdsshWrapper.ReadESMdsshNo(sn);

                // A nonzero result gets one more try. If that fails too, the error is logged and
                // whatever the buffer holds is still returned.
                if (result != 0)
                {
                    result = EsmdsshWrapper.ReadESMdsshNo(sn);
                }

                if (result != 0)
                {
                    Log.Error("Cannot read serial number (NativeErrorCode = " + result + ", Win32ErrorCode = " + Marshal.GetLastWin32Error() + ")");
                }
            }
            catch (Exception e)
            {
                Log.Error("Cannot read serial number", e);

                return string.Empty;
            }

            return sn.ToString();
        }
    }
}
