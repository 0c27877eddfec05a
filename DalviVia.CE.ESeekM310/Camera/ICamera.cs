using System;

namespace DalviVia.CE.Camera
{
    /// <summary>
    /// A camera that shows its stream in a window and captures images to files.
    /// </summary>
    public interface ICamera
    {
        void Open(IntPtr hWnd);
        void Close();
        void Start();
        void Stop();
        void Capture();
        void SetSize(int x, int y, int w, int h, AspectRatio ratio);
        void SetFile(string path, string file, FileLocation location);
        void SetFlashMode(FlashMode value);
        void Suspend();
        void Resume();
        void Pause();
        void SetAutoFocus(AutoFocus value);
        void SetResolution(Resolution value);
        void ShowImage(string path, int showFlag);
    }

    /// <summary>
    /// Width to height ratio of the view; 0 stretches it.
    /// </summary>
    public enum AspectRatio
    {
        Stretch = 0,
        ABC = 1
    }

    /// <summary>
    /// 0 sets the client capture path, 1 every capture path.
    /// </summary>
    public enum FileLocation
    {
        Client = 0,
        All = 1
    }

    public enum FlashMode
    {
        Off = 0,
        On = 1,
        Auto = 2
    }

    public enum AutoFocus
    {
    }

    public enum Resolution
    {
    }
}
