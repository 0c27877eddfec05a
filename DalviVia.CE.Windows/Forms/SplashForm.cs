/*
 * Shows the entry assembly's splash image in a borderless, topmost form that takes the image's
 * size and is centred on the primary screen's working area. The constructor adds a no-animation
 * extended style to the form's native window, which it finds through mouse capture. A stopwatch
 * started as the constructor's last step lets ShowTime report how many milliseconds the splash has
 * been up.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.IO;
using DalviVia.CE.Reflection;
using DalviVia.CE.Win32.Interop;

namespace DalviVia.CE.Windows.Forms {

  public class SplashForm : System.Windows.Forms.Form {

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.PictureBox pictureBox1;

    private readonly Stopwatch showTimer;

    /// <summary>
    /// Gets the default image shown in the form.
    /// </summary>
    /// <returns>The image to show in the <see cref="T:System.Windows.Forms.PictureBox"/>.</returns>
    public static Image DefaultImage {
      get {
        AssemblySplashImageAttribute imageAttribute = Assembly.GetEntryAssemblyAttribute<AssemblySplashImageAttribute>();
        String resourceName = (imageAttribute != null) ? imageAttribute.ResourceName : null;
        // Returns null when the entry assembly has no splash attribute or no resource under that
        // name.
        Stream resource = (resourceName != null) ? Assembly.GetEntryAssemblyResourceStream(resourceName) : null;

        return resource != null ? new Bitmap(resource) : null;
      }
    }

    /// <summary>
    /// Gets the show time for stopwatch.
    /// </summary>
    /// <value>The show time.</value>
    public Int64 ShowTime { get { return this.showTimer.ElapsedMilliseconds; } }

    public SplashForm() {
      this.InitializeComponent();

      // Taking mouse capture briefly lets GetCapture return this form's native handle; capture is
      // released at once.
      base.Capture = true;
      IntPtr captureWindowHandle = CoreDllWrapper.GetCapture();
      base.Capture = false;

      const Int32 GWL_EXSTYLE = -20;               // Extended window styles

      UInt32 exStyle = CoreDllWrapper.GetWindowLong(captureWindowHandle, GWL_EXSTYLE);

      // These values may change one day, depending on Microsoft specs. Please
      // see MSDN documentation for these styles/constants and the GetWindowLong.
      const UInt32 WS_EX_NOANIMATION = 0x04000000; // Style to be added

      // OR-ing keeps the window's existing extended styles and only adds the new bit.
      exStyle |= WS_EX_NOANIMATION;
      CoreDllWrapper.SetWindowLong(captureWindowHandle, GWL_EXSTYLE, exStyle);

      Image image = DefaultImage;

      // Without a splash resource, the image loaded in InitializeComponent stays and sets the form
      // size.
      if (image != null) {
        this.pictureBox1.Image = image;
      }

      this.Width = this.pictureBox1.Image.Width;
      this.Height = this.pictureBox1.Image.Height;

      this.Icon = Application.Icon;

      this.CenterOnScreen();

      // Started last, so the time measured starts when the form is fully built.
      this.showTimer = Stopwatch.StartNew();
    }

    private void CenterOnScreen() {
      Rectangle screenRectangle = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
      // Example: a working area of 240x294 at (0, 0) and a form of 201x101 give x = 39/2 = 19 and
      // y = 193/2 = 96, with integer division.
      Int32 displayX = screenRectangle.X + (screenRectangle.Width - this.Width) / 2;
      Int32 displayY = screenRectangle.Y + (screenRectangle.Height - this.Height) / 2;
      this.Location = new Point(displayX, displayY);
    }

    protected override void Dispose(bool disposing) {
      if (disposing && (this.components != null)) {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplashForm));
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.SuspendLayout();
      // 
      // pictureBox1
      // 
      this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
      this.pictureBox1.Location = new System.Drawing.Point(0, 0);
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.Size = new System.Drawing.Size(201, 101);
      // 
      // SplashForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.AutoScroll = true;
      this.ClientSize = new System.Drawing.Size(201, 101);
      this.Controls.Add(this.pictureBox1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SplashForm";
      this.Text = "SplashForm";
      this.TopMost = true;
      this.ResumeLayout(false);
    }
  }
}
