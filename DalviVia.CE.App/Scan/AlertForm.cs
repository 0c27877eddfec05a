using System;
using System.Drawing;
using System.Windows.Forms;

namespace DalviVia.CE.App.Scan
{
    /// <summary>
    /// An alert about the scanned card, with the choice to tag the card into a group.
    /// </summary>
    public abstract class AlertForm : Form
    {
        private readonly Label _label;

        protected AlertForm(string title)
        {
            Text = title;
            StartPosition = FormStartPosition.Manual;
            Bounds = Screen.PrimaryScreen.WorkingArea;
            _label = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Font = new Font(Font.Name, 12F, FontStyle.Bold), ForeColor = Color.Red };
            var tag = new Button { Text = "Tag", Dock = DockStyle.Left, Width = 100 };
            var ok = new Button { Text = "OK", Dock = DockStyle.Right, Width = 100 };
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            buttons.Controls.Add(tag);
            buttons.Controls.Add(ok);
            Controls.Add(_label);
            Controls.Add(buttons);
            tag.Click += (sender, e) => { IsTagSelected = true; Close(); };
            ok.Click += (sender, e) => Close();
        }

        public bool IsTagSelected { get; private set; }

        protected string AlertText
        {
            get { return _label.Text; }
            set { _label.Text = value; }
        }
    }

    /// <summary>
    /// The card was scanned before, within the multi-scan hours.
    /// </summary>
    public class MultiScanAlertForm : AlertForm
    {
        private DateTime _time;

        public MultiScanAlertForm()
            : base("Multi scan")
        {
        }

        public DateTime Time
        {
            get { return _time; }
            set
            {
                _time = value;
                AlertText = "Already scanned" + Environment.NewLine + value.ToString("MM/dd/yyyy HH:mm:ss");
            }
        }
    }

    /// <summary>
    /// The card's holder is on the VIP/banned list; the text is the alert's type.
    /// </summary>
    public class AlertListForm : AlertForm
    {
        public AlertListForm(string alert)
            : base("Alert list")
        {
            AlertText = alert;
        }
    }
}
