/*
 * Keeps a form over the whole primary screen with the device taskbar hidden while the form is
 * active. The taskbar comes back when another process takes the foreground and when the form
 * closes. Each paint moves the form back to the screen origin if it has moved.
 */
using System;
using System.Windows.Forms;
using DalviVia.CE.Win32.Interop;

namespace DalviVia.CE.Windows.Forms {
  internal class MaximizedForm : Form {

    private Boolean _minimized;

    public MaximizedForm() {
      this.InitializeComponent();

      this.Location = new System.Drawing.Point(0, 0);
      this.Size = Screen.PrimaryScreen.Bounds.Size;
    }

    protected override void OnActivated(EventArgs e) {
      base.OnActivated(e);

      _minimized = false;
      TaskBarHelper.Hide();
    }

    protected override void OnDeactivate(EventArgs e) {
      base.OnDeactivate(e);

      var processId = System.Diagnostics.Process.GetCurrentProcess().Id;

      IntPtr foregroundWindow = CoreDllWrapper.GetForegroundWindow();
      UInt32 foregroundWindowProcessId;
      CoreDllWrapper.GetWindowThreadProcessId(foregroundWindow, out foregroundWindowProcessId);

      // A foreground window from this same process, such as a dialog, leaves the taskbar hidden;
      // only a window from another process shows it again.
      if (foregroundWindowProcessId != processId) {
        _minimized = true;
        TaskBarHelper.Show();
      }
    }

    protected override void OnPaint(PaintEventArgs e) {
      base.OnPaint(e);

      // Done on every paint so any move puts the form back at (0, 0).
      if(this.Top != 0 || this.Left != 0) {
        this.Location = new System.Drawing.Point(0, 0);
      }
    }

    protected override void OnClosed(EventArgs e) {
      base.OnClosed(e);

      TaskBarHelper.Show();
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.SuspendLayout();
      // 
      // MaximizedForm
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.ClientSize = new System.Drawing.Size(240, 294);
      this.MaximizeBox = false;
      this.Name = "MaximizedForm";
      this.ResumeLayout(false);

    }

    #endregion

  }
}
