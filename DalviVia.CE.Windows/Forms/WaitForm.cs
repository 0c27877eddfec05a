using System.Drawing;
using System.Windows.Forms;

namespace DalviVia.CE.Windows.Forms
{
    /// <summary>
    /// A small borderless box in the middle of the screen that tells what is being done.
    /// </summary>
    public class WaitForm : Form
    {
        private readonly Label _label;

        public WaitForm()
        {
            FormBorderStyle = FormBorderStyle.FixedSingle;
            ControlBox = false;
            TopMost = true;
            StartPosition = FormStartPosition.Manual;
            ClientSize = new Size(200, 50);
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            Location = new Point((area.Width - Width) / 2, (area.Height - Height) / 2);
            _label = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
            Controls.Add(_label);
        }

        /// <summary>
        /// Shown at once, even while the caller keeps the thread busy.
        /// </summary>
        public string Status
        {
            get { return _label.Text; }
            set
            {
                _label.Text = value;
                _label.Refresh();
            }
        }
    }
}
