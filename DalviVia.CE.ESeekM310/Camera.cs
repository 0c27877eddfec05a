using DalviVia.CE.Camera;
using DalviVia.CE.ESeekM310.Interop;

namespace DalviVia.CE.ESeekM310
{
   /// <summary>
   /// The main camera interface wrapper
   /// </summary>
   public sealed class Camera : ICamera
   {
      #region Constructors

      /// <summary>
      /// Constructor
      /// </summary>
      public Camera()
      {
      }
      
      #endregion

      #region Helpers methods

      /// <summary>
      /// Validates the return code
      /// </summary>
      /// <param name="returnCode">The returnCode provided by the drivers</param>
      void ValidateReturnCode(int returnCode)
      {
         // Any nonzero return code is a failure, whether or not the driver set the last error.
         if (returnCode != 0)
         {
            throw new System.Exception("EsmGrfMgrWrapper error (" + returnCode + ").");
         }
         
      }

      #endregion

      #region ICamera Members

      /// <summary>
      /// Opens the connection to the camera driver
      /// </summary>
      /// <param name="hWnd">The window handle</param>
      public void Open(System.IntPtr hWnd)
      {
         int returnCode = EsmGrfMgrWrapper.Egm_Open(hWnd);
         ValidateReturnCode(returnCode);
      }

      /// <summary>
      /// Closes the connection to the camera driver
      /// </summary>
      public void Close()
      {
         int returnCode = EsmGrfMgrWrapper.Egm_Close();
         ValidateReturnCode(returnCode);
      }

      /// <summary>
      /// Starts the camera
      /// </summary>
      public void Start()
      {
         int returnCode = EsmGrfMgrWrapper.Egm_Run();
         ValidateReturnCode(returnCode);
      }

      /// <summary>
      /// Stops the camera
      /// </summary>
      public void Stop()
      {
         int returnCode = EsmGrfMgrWrapper.Egm_Stop();
         ValidateReturnCode(returnCode);
      }

      /// <summary>
      /// Captures an image
      /// </summary>
      public void Capture()
      {
         int returnCode = EsmGrfMgrWrapper.Egm_Capture();
         ValidateReturnCode(returnCode);
      }

      /// <summary>
      /// Sets size of the image
      /// </summary>
      /// <param name="x">The x value of the rectangle</param>
      /// <param name="y">The y value of the rectangle</param>
      /// <param name="w">The width of the rectangle</param>
      /// <param name="h">The height of the rectangle</param>
      /// <param name="ratio">The aspect ratio</param>
      public void SetSize(int x, int y, int w, int h, AspectRatio ratio)
      {
         int returnCode = EsmGrfMgrWrapper.Egm_Size(x, y, w, h, (int) ratio);
         ValidateReturnCode(returnCode);
      }

      /// <summary>
      /// Sets the name and the location of the image file
      /// </summary>
      /// <param name="path">The file path</param>
      /// <param name="file">The file name</param>
      /// <param name="location">The location</param>
      public void SetFile(string path, string file, FileLocation location)
      {
         int returnCode = EsmGrfMgrWrapper.Egm_File(path, file, (int) location);
         ValidateReturnCode(returnCode);
      }

      /// <summary>
      /// Sets the flash mode
      /// </summary>
      /// <param name="value">The flash mode to set</param>
      public void SetFlashMode(FlashMode value)
      {
         // Mode 4 is passed as a query; the driver writes the current mode into resultMode.
         int resultMode = 0;
         int returnCode = EsmGrfMgrWrapper.Egm_FlashMode(4, ref resultMode);
         // The mode is only written when it differs from the current one, so a matching mode costs
         // one driver call.
         if (value != (FlashMode)resultMode)
         {
            returnCode = EsmGrfMgrWrapper.Egm_FlashMode((int) value, ref resultMode);
         }

         // Only the last call's code is checked; if no change was needed, the query's code is the
         // one validated.
         ValidateReturnCode(returnCode);
      }

      /// <summary>
      /// Suspends the camera
      /// </summary>
      public void Suspend()
      {
         // Suspend, Resume and Pause ignore the driver's return code and never throw.
         EsmGrfMgrWrapper.Egm_Suspend();
      }

      /// <summary>
      /// Resume the camera
      /// </summary>
      public void Resume()
      {
         EsmGrfMgrWrapper.Egm_Resume();
      }

      /// <summary>
      /// Pauses the camera
      /// </summary>
      public void Pause()
      {
         EsmGrfMgrWrapper.Egm_Pause();
      }

      /// <summary>
      /// Sets the auto focus value
      /// </summary>
      /// <param name="value">The value to set</param>
      public void SetAutoFocus(AutoFocus value)
      {
         int returnCode = EsmGrfMgrWrapper.Egm_AutoFocus((int) value);
         ValidateReturnCode(returnCode);
      }

      /// <summary>
      /// Sets the resolution
      /// </summary>
      /// <param name="value">The resolution to set</param>
      public void SetResolution(Resolution value)
      {
         int resolution = 0;
         // The last argument 0 makes a first call whose reported resolution is compared with the
         // requested one; 1 is only sent on mismatch.
         int returnCode = EsmGrfMgrWrapper.Egm_SetResolution((int) value, ref resolution, 0);
         if (value != (Resolution) resolution)
         {
            returnCode = EsmGrfMgrWrapper.Egm_SetResolution((int) value, ref resolution, 1);
         }

         // When the first call already reports the requested resolution, its code alone is
         // validated.
         ValidateReturnCode(returnCode);
      }

      /// <summary>
      /// Shows previous captured image
      /// </summary>
      /// <param name="path">The image path</param>
      public void ShowImage(string path, int showFlag)
      {
         // showFlag is passed to the driver unchanged.
         int returnCode = EsmGrfMgrWrapper.Egm_ShowImage(path, showFlag);
         ValidateReturnCode(returnCode);
      }
      #endregion
   }

}
