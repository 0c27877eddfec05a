/*
 * A panel that UpdateState refills from the Scan and Statistics properties: scan counters, an age
 * and expiry verdict, and the visit count. Its four buttons do no work themselves. They only raise
 * TagClick, NoteClick, CameraClick and ImageClick for the owner to handle. ShowCameraFeatures
 * hides or shows the camera and picture buttons together.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DalviVia.CE.App.Core;
using Settings = DalviVia.CE.App.Data.Settings;

namespace DalviVia.CE.App.Scan
{
    /// <summary>
    /// The counters, the age and expiry verdict and the visit count of the current scan, and the
    /// buttons for what hangs off a card.
    /// </summary>
    public class StatusBar : UserControl
    {
        private readonly Label _verdict;
        private readonly Label _visits;
        private readonly Label _counters;
        private readonly Button _camera;
        private readonly Button _image;

        public StatusBar()
        {
            _verdict = this.AddField(null, new Label { Height = 20, Font = new Font(Font.Name, 10F, FontStyle.Bold) });
            _visits = this.AddField(null, new Label { Height = 16 });
            _counters = this.AddField(null, new Label { Height = 16 });
            var buttons = this.AddField(null, new FlowLayoutPanel { Height = 30 });
            buttons.Controls.Add(Button("Tag", (s, e) => Raise(TagClick)));
            buttons.Controls.Add(Button("Note", (s, e) => Raise(NoteClick)));
            buttons.Controls.Add(_camera = Button("Camera", (s, e) => Raise(CameraClick)));
            buttons.Controls.Add(_image = Button("Picture", (s, e) => Raise(ImageClick)));
        }

        public event EventHandler TagClick;
        public event EventHandler NoteClick;
        public event EventHandler CameraClick;
        public event EventHandler ImageClick;

        public IScan Scan { get; set; }

        public IStatistics Statistics { get; set; }

        public bool ShowCameraFeatures
        {
            get { return _camera.Visible; }
            // One value drives both buttons, while the getter reads only the camera button.
            set { _camera.Visible = _image.Visible = value; }
        }

        public void UpdateState()
        {
            // The counters are set before the card check, so they still show when there is no
            // valid scan. The OK and under-age counts appear only while age verification is on.
            _counters.Text = Statistics == null ? string.Empty : Settings.Instance.CanVerifyAge
                ? string.Format("Scans: {0}  OK: {1}  Under age: {2}", Statistics.TotalCounts, Statistics.OKAgeCounts, Statistics.FailAgeCounts)
                : string.Format("Scans: {0}", Statistics.TotalCounts);

            var card = Scan != null && Scan.IsValid ? Scan.Card : null;
            if (card == null)
            {
                // A missing or invalid card clears the verdict and the visits but keeps the
                // counters.
                _verdict.Text = _visits.Text = string.Empty;
                return;
            }

            bool ageOK = AgeValidator.IsAgeOK(card.GetAge(Scan.TimeStamp));
            bool expired = card.ExpirationDate.HasValue && card.ExpirationDate < Scan.TimeStamp;
            // Example: verification on, age OK, and expiration one day before the scan time gives
            // "AGE OK  EXPIRED" in red. With verification off and no expiry the text is empty, but
            // the color still follows ageOK.
            _verdict.Text = (Settings.Instance.CanVerifyAge ? (ageOK ? "AGE OK" : "UNDER AGE") : string.Empty) + (expired ? "  EXPIRED" : string.Empty);
            _verdict.ForeColor = ageOK && !expired ? Color.DarkGreen : Color.Red;
            int visits = Scan.GetPropertyValue<int>(ScanPropertyNames.TotalVisitsCount);
            // A visit count of zero or less hides the line.
            _visits.Text = visits > 0 ? string.Format("Visits: {0}", visits) : string.Empty;
        }

        private static Button Button(string text, EventHandler click)
        {
            var button = new Button { Text = text, Width = 52, Height = 24 };
            button.Click += click;
            return button;
        }

        /// <summary>
        /// Each lambda reads the event when the button is clicked, so subscribers added after
        /// construction are still called.
        /// </summary>
        private void Raise(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
