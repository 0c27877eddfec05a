/*
 * Runs a full-screen camera dialog. The constructor arms a one-shot timer, and its first tick
 * opens the camera into panelCamera through GetCamera, applies the saved flash mode, starts the
 * preview and enables the controls. GetCamera opens the camera lazily for every path that needs it
 * and creates the MsgWindow that suspends and resumes it. The Capture/Preview button and the Enter
 * key toggle between saving a still file, whose path lands in FileName, and restarting the
 * preview. Closing the dialog disposes the message window and closes the camera.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DalviVia.CE.App.Core;
using DalviVia.CE.App.Data;
using DalviVia.CE.Camera;
using Settings = DalviVia.CE.App.Data.Settings;

namespace DalviVia.CE.App.Scan
{
    public partial class CameraForm : Windows.Forms.DialogForm
    {
        /// <summary>
        /// Notification codes compared with the message's WParam in MsgWindow.WndProc: stop
        /// suspends the camera, start resumes it.
        /// </summary>
        private const int kCEEventProcessStop = 100;
        private const int kCEEventProcessStart = 101;

        #region subclasses
        /// <summary>
        /// Hidden window that forwards WM_APP_EVENT_NOTIFY to the form's camera; GetCamera creates
        /// it after opening, and OnClosed disposes it.
        /// </summary>
        sealed class MsgWindow : Microsoft.WindowsCE.Forms.MessageWindow
        {
            public const int WM_USER = 0x0400;
            public const int WM_APP_EVENT_NOTIFY = WM_USER + 0x3F1;

            private CameraForm _cameraBox;

            public MsgWindow(CameraForm cameraBox)
            {
                _cameraBox = cameraBox;
            }

            #region overriden methods
            /// <summary>
            /// Other messages and other WParam values pass straight to base.WndProc; errors from
            /// Suspend or Resume are logged, and the message still reaches the base handler.
            /// </summary>
            protected override void WndProc(ref Microsoft.WindowsCE.Forms.Message msg)
            {
                try
                {
                    if (msg.Msg == WM_APP_EVENT_NOTIFY)
                    {
                        ICamera camera = null;
                        switch ((int)msg.WParam)
                        {
                            case kCEEventProcessStop:
                                camera = _cameraBox.GetCamera();
                                if (camera != null)
                                {
                                    camera.Suspend();
                                }
                                break;

                            case kCEEventProcessStart:
                                camera = _cameraBox.GetCamera();
                                if (camera != null)
                                {
                                    camera.Resume();
                                }
                                break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("Window message processing error.", ex);
                }

                base.WndProc(ref msg);
            }
            #endregion
        }
        #endregion

        #region fields

        private MsgWindow _messageWindow;
        /// <summary>
        /// One-shot timer: TimerOnTick disables and disposes it on its first tick.
        /// </summary>
        private readonly Timer _timer;
        /// <summary>
        /// Set only after Start succeeds.
        /// </summary>
        private bool _started = false;
        /// <summary>
        /// True once Open, SetSize and message-window creation in GetCamera have all succeeded; it
        /// gates starting in TimerOnTick and closing in OnClosed.
        /// </summary>
        private bool _cameraOpened = false;

        #endregion

        #region getters/setters

        /// <summary>
        /// Must be assigned before the dialog runs; while it is null the tick does nothing, so the
        /// wait label and the disabled controls stay.
        /// </summary>
        public ICamera Camera { get; set; }
        
        public ICard Card { get; set; }

        public DateTime ScanTime { get; set; }
        
        public string FileName { get; set; }

        #endregion

        public CameraForm()
        {
            InitializeComponent();

            buttonOK.Visible = false;
            buttonClose.Visible = false;
            
            // A WinForms timer ticks only through the message loop, so the camera opens once
            // ShowDialog is running rather than inside the constructor.
            _timer = new Timer();
            _timer.Interval = 10;
            _timer.Tick += TimerOnTick;
            _timer.Enabled = true;

            Closed += OnClosed;

            // Released by UnlockEnterKeyPress in Dispose.
            Application.LockEnterKeyPress(OnEnterKeyPress);
        }

        #region event handlers

        private void OnEnterKeyPress()
        {
            // Enabled is false while a capture or preview switch runs, so Enter presses then are
            // ignored.
            if (!Enabled) return;
            TriggerMode();
        }

        
        /// <summary>
        /// Hides rather than overrides, so the full-screen placement happens only when called
        /// through a CameraForm reference.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            Location = new Point(0, 0);
            Size = Screen.PrimaryScreen.Bounds.Size;
            
            return base.ShowDialog();
        }

        private void OnClosed(object sender, EventArgs eventArgs)
        {
            // Closes a camera that GetCamera opened, started or not, and opens none.
            var camera = Camera;

            if (camera != null && _cameraOpened)
            {
                // Disposing the message window first stops suspend and resume notifications from
                // reaching the camera while it closes.
                _messageWindow.Dispose();

                camera.Close();
                _started = false;
            }
        }
        
        private void TimerOnTick(object sender, EventArgs eventArgs)
        {
            // If the form's controls are already disposed when the tick runs, the
            // ObjectDisposedException is swallowed and nothing starts.
            try
            {
                _timer.Enabled = false;
                _timer.Dispose();

                var camera = GetCamera();
                // A camera that failed to open is not started.
                if (camera != null && _cameraOpened)
                {
                    // Checking a different radio button below raises
                    // radioButtonFlash_CheckedChanged, which sets the flash mode again and saves
                    // it; a value matching no case leaves the designer default, On, checked.
                    FlashMode flashMode = (FlashMode)Settings.Instance.CameraFlashMode;
                    camera.SetFlashMode(flashMode);

                    switch (flashMode)
                    {
                        case FlashMode.On:
                            radioButtonFlashOn.Checked = true;
                            break;

                        case FlashMode.Off:
                            radioButtonFlashOff.Checked = true;
                            break;

                        case FlashMode.Auto:
                            radioButtonFlashAuto.Checked = true;
                            break;

                    }

                    camera.Start();

                    labelWait.Visible = false;
                    panelControl.Enabled = true;

                    _started = true;
                }
            }
            catch (ObjectDisposedException)
            {
            }
        }
        #endregion
        
        #region methods
        /// <summary>
        /// Returns Camera, opening it first if needed; a failed open is logged and leaves
        /// _cameraOpened false, so the next call retries, but the camera object is still returned.
        /// </summary>
        private ICamera GetCamera()
        {
            var camera = Camera;
            if (camera == null)
            {
                return null;
            }
            
            try
            {
                if (!_cameraOpened)
                {
                    camera.Open(panelCamera.Handle);

                    // Insets the area by one pixel per side, then fits the largest centered 4:3
                    // rectangle.
                    int videoWidth = (panelCamera.Width - 2);
                    int videoHeight = (panelCamera.Height - 2);

                    var x = 1;
                    var y = 1;
                    var width = (int)videoWidth;
                    var height = (int)videoHeight;

                    var channelWidth = width;
                    var channelHeight = height;

                    // Wider than 4:3 keeps the height, otherwise the width. A 234x162 panel gives
                    // a 232x160 area, 696/640 > 1, width (int)213.33 = 213, x = (int)(1 + 9.5) =
                    // 10, y = 1.
                    if (3.0 * channelWidth / (4.0 * channelHeight) > 1.0)
                    {
                        channelWidth = (int)((4.0 * channelHeight / 3.0));
                    }
                    else
                    {
                        channelHeight = (int)((3.0 * channelWidth / 4.0));
                    }

                    var bestX = (int)(x + 0.5 * (width - channelWidth));
                    var bestY = (int)(y + 0.5 * (height - channelHeight));
                    x = bestX;
                    y = bestY;
                    width = channelWidth;
                    height = channelHeight;

                    camera.SetSize(x, y, width, height, AspectRatio.ABC);

                    _messageWindow = new MsgWindow(this);
                    _cameraOpened = true;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Camera open error.", ex);
            }

            return camera;
        }

        /// <summary>
        /// Restarts the live preview after a capture; the form stays disabled during Start, and the
        /// title drops the file name.
        /// </summary>
        private void SetPreviewMode()
        {
            var camera = GetCamera();
            if (camera == null)
            {
                return;
            }

            Enabled = false;
            try
            {
                Title = "Camera";
                camera.Start();
            }
            finally
            {
                Enabled = true;
            }
        }

        /// <summary>
        /// Names the capture with a timestamp prefix, then polls the pictures folder up to 10 times
        /// at 500 ms, about five seconds on the UI thread, taking the first file with that prefix.
        /// </summary>
        private void SetCaptureMode()
        {
            Enabled = false;
            try
            {
                var path = Data.Application.GetPicturesPath();
                var timeStamp = DateTime.Now.ToString("yyyyMMdd_HHmmssff");

                this.Camera.SetFile(path, timeStamp, FileLocation.All);
                this.Camera.Capture();

                for (var i = 0; i < 10; i++)
                {
                    System.Threading.Thread.Sleep(500);
                    var filenames = System.IO.Directory.GetFiles(path, timeStamp + "*");
                    if (filenames.Length > 0)
                    {
                        FileName = filenames[0];
                        Title = System.IO.Path.GetFileName(FileName);
                        return;
                    }
                }
                // No file after all polls; the finally block re-enables the form on both paths.
                FileName = string.Empty;
                Title = string.Empty;
                System.Windows.Forms.MessageBox.Show("Capture failed. Please, try again.", ProductInfo.ProductName);
            }
            finally
            {
                Enabled = true;
            }
        }
        #endregion

        #region event handlers
        private void buttonPreviewCapture_Click(object sender, EventArgs e)
        {
            TriggerMode();
        }

        /// <summary>
        /// The caption is the mode state, and it flips after a failed capture too; any other
        /// caption text makes the switch do nothing.
        /// </summary>
        private void TriggerMode()
        {
            switch (buttonPreviewCapture.Text)
            {
                case "Capture":
                    SetCaptureMode();
                    buttonPreviewCapture.Text = "Preview";
                    break;

                case "Preview":
                    SetPreviewMode();
                    buttonPreviewCapture.Text = "Capture";
                    break;
            }
        }

        private void radioButtonFlash_CheckedChanged(object sender, EventArgs e)
        {
            var radioButton = sender as RadioButton;
            // Each change also fires for the button being unchecked; only the newly checked one
            // proceeds.
            if (radioButton == null || !radioButton.Checked)
            {
                return;
            }

            var camera = GetCamera();
            if (camera == null)
            {
                return;
            }

            var flashMode = FlashMode.Off;
            if (radioButton == radioButtonFlashOn)
            {
                flashMode = FlashMode.On;
            }
            else if (radioButton == radioButtonFlashOff)
            {
                flashMode = FlashMode.Off;
            }
            else if (radioButton == radioButtonFlashAuto)
            {
                flashMode = FlashMode.Auto;
            }

            camera.SetFlashMode(flashMode);

            Settings.Instance.CameraFlashMode = (int)flashMode;
            Settings.Instance.Save();
        }

        /// <summary>
        /// The designer gives buttonCamOK and buttonCamClose DialogResult OK and Cancel, which end
        /// the modal dialog and lead to OnClosed.
        /// </summary>
        private void buttonCamOK_Click(object sender, EventArgs e)
        {
        }

        private void buttonCamClose_Click(object sender, EventArgs e)
        {
        }
        #endregion
    }
}
