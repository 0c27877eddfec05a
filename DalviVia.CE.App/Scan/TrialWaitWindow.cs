/*
 * A countdown window that shows the licence's remaining trial days and scans, then closes itself
 * after WaitSeconds. A one-second timer, enabled only once the window is shown, decrements the
 * counter and rewrites the text on each tick.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DalviVia.CE.Windows;
using DalviVia.CE.Windows.IoC;

namespace DalviVia.CE.App.Scan
{
    /// <summary>
    /// Shown to an unregistered program every so many scans: it tells the trial state and goes
    /// back to the scan window after a few seconds.
    /// </summary>
    internal class TrialWaitWindow : Window
    {
        private const int WaitSeconds = 5;

        private readonly Label _label;
        private readonly Timer _timer;
        /// <summary>
        /// Starts at 5 and reaches 0 after five ticks, so the window closes about five seconds
        /// after it is shown.
        /// </summary>
        private int _secondsLeft = WaitSeconds;

        public TrialWaitWindow(IServiceLocator serviceLocator, Window next)
            : base(serviceLocator, next)
        {
            _label = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Font = new Font(Font.Name, 11F, FontStyle.Bold) };
            Controls.Add(_label);
            _timer = new Timer { Interval = 1000 };
            _timer.Tick += OnTick;
            UpdateText();
        }

        protected override void OnShown()
        {
            base.OnShown();
            // The timer starts here, not in the constructor, so the countdown does not run before
            // the window is visible.
            _timer.Enabled = true;
        }

        private void OnTick(object sender, EventArgs e)
        {
            _secondsLeft--;
            UpdateText();
            if (_secondsLeft <= 0)
            {
                // The timer is stopped before Close, so no later tick runs the countdown again.
                _timer.Enabled = false;
                Close();
            }
        }

        private void UpdateText()
        {
            // The licence figures are read again on every tick, not only once.
            _label.Text = string.Format("{0} is not registered.{1}Trial: {2} days, {3} scans left.{1}{1}Please wait {4} s ...",
                ProductInfo.ProductName, Environment.NewLine, LicenseManager.License.HowManyDaysLeft(),
                LicenseManager.License.ScanRemainder, _secondsLeft);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _timer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
