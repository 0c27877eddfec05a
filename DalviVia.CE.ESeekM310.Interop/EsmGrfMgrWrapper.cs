using System;
using System.Runtime.InteropServices;
using System.Text;

namespace DalviVia.CE.ESeekM310.Interop {
    /// <summary>
    /// Wrapper library for the EsmGrfMgr.dll library for ESeek M310 device.
    /// </summary>
    public static class EsmGrfMgrWrapper {
        /// <summary>
        /// DLL name.
        /// </summary>
        private const string DllName = "EsmGrfMgr.dll";

        /// <summary>
        /// Open EsmGrfMgr in normal mode.
        /// </summary>
        /// <param name="hWnd">Handle of window that display realtime image.</param>
        /// <returns>0 on success, nonzero otherwise.</returns>
        [DllImport(DllName, SetLastError = true)]
        public static extern int Egm_Open(IntPtr hWnd);

        /// <summary>
        /// Close EsmGrfMgr normal mode.
        /// </summary>
        /// <returns>0 on success, nonzero otherwise.</returns>
        [DllImport(DllName)]
        public static extern int Egm_Close();

        /// <summary>
        /// Start viewfinder.
        /// </summary>
        /// <returns>0 on success, nonzero otherwise.</returns>
        [DllImport(DllName)]
        public static extern int Egm_Run();

        /// <summary>
        /// Stop viewfinder.
        /// </summary>
        /// <returns>0 on success, nonzero otherwise.</returns>
        [DllImport(DllName)]
        public static extern int Egm_Stop();

        /// <summary>
        /// Pause viewfinder. Only preview the last captured image.
        /// </summary>
        /// <returns>0 on success, nonzero otherwise.</returns>
        [DllImport(DllName)]
        public static extern int Egm_Pause();

        /// <summary>
        /// Capture image.
        /// </summary>
        /// <returns>0 on success, nonzero otherwise.</returns>
        [DllImport(DllName)]
        public static extern int Egm_Capture();

        /// <summary>
        /// Show image.
        /// </summary>
        /// <param name="szFileName">File name.</param>
        /// <param name="iShow">0 = Does not show image; 1 = Shows image.</param>
        /// <returns>0 on success, nonzero otherwise.</returns>
        [DllImport(DllName)]
        public static extern int Egm_ShowImage(string szFileName, int iShow);

        /// <summary>
        /// Set the frame size for image displayed by viewfinder.
        /// </summary>
        /// <param name="x">Left corner of window to be set.</param>
        /// <param name="y">Top corner of window to be set.</param>
        /// <param name="w">Width of window to be set.</param>
        /// <param name="h">Height of window to be set.</param>
        /// <param name="ratio">Width/height size ratio. 0 = Stretch mode.</param>
        /// <returns>0 on success, nonzero otherwise.</returns>
        [DllImport(DllName)]
        public static extern int Egm_Size(int x, int y, int w, int h, int ratio);

        /// <summary>
        /// Change capture file storage path.
        /// </summary>
        /// <param name="szPath">Directory to save captured image files.</param>
        /// <param name="szFile">File name when saved.</param>
        /// <param name="sLoc">0 = set the client capture path; 1 = set all capture path.</param>
        /// <returns>0 on success, nonzero otherwise.</returns>
        [DllImport(DllName)]
        public static extern int Egm_File(string szPath, string szFile, int sLoc);

        /// <summary>
        /// Set the working mode of internal LED flash.
        /// </summary>
        /// <param name="mode">Desired LED mode (see EsmdSh.h).</param>
        /// <param name="iMode">Current LED mode (see EsmdSh.h).</param>
        /// <returns>0 on success, nonzero otherwise.</returns>
        [DllImport(DllName)]
        public static extern int Egm_FlashMode(int mode, ref int iMode);

        /// <summary>
        /// Temporarily dormant main thread of capture manager.
        /// </summary>
        [DllImport(DllName)]
        public static extern void Egm_Suspend();

        /// <summary>
        /// Resume thread suspended by calling 'Egm_Suspend()'.
        /// </summary>
        [DllImport(DllName)]
        public static extern void Egm_Resume();

        /// <summary>
        /// Set auto or manual focus zone.
        /// </summary>
        /// <param name="iFocus">Focusing mode (see EsmdSh.h).</param>
        /// <returns>0 on success, nonzero otherwise.</returns>
        [DllImport(DllName)]
        public static extern int Egm_AutoFocus(int iFocus);

        /// <summary>
        /// Get detail version of capture manager.
        /// </summary>
        /// <param name="pszVer">Version information string.</param>
        [DllImport(DllName)]
        public static extern void Egm_MgrVersion(StringBuilder pszVer);

        /// <summary>
        /// Set stream quality.
        /// </summary>
        /// <param name="iRes">Resolution index (see EsmdSh.h). EM_RESOLUTION_VGA is supported.</param>
        /// <param name="iCurrRes">Current mode. Currently only 0 supported.</param>
        /// <param name="iFlag">0 = Default, 1 = Do not save parameter.</param>
        /// <returns>0 on success, nonzero otherwise.</returns>
        [DllImport(DllName)]
        public static extern int Egm_SetResolution(int iRes, ref int iCurrRes, int iFlag);
    }
}
