/*
 * Shows the time elapsed since the control was created and a formatted current time; the owner
 * sets CurrentTime and calls UpdateState, and dates are formatted through the control's own
 * IDateTimeFormatter.
 */
using System;
using System.Windows.Forms;
using DalviVia.CE.App.Core;
using DalviVia.CE.App.Core.Globalization;

namespace DalviVia.CE.App.Scan
{
    public partial class TimeInfoBar : UserControl, IDateTimeFormatter
    {
        #region getters/setters

        private IDateTimeFormatter DateTimeFormatter { get { return this; } }

        public DateTime StartTime { get; private set; }
        
        public DateTime CurrentTime { get; set; }

        #endregion

        public TimeInfoBar()
        {
            InitializeComponent();

            StartTime = DateTime.Now;
        }
        
        public void UpdateState()
        {
            labelElapsedTime.Text = GetElapsedTime(StartTime, CurrentTime);
            labelCurrentTime.Text = DateTimeFormatter.Format(CurrentTime);
        }

        private string GetElapsedTime(DateTime start, DateTime end)
        {
            // For 75.6 seconds the label shows 00:01:15; a CurrentTime earlier than StartTime
            // gives a negative span truncated toward zero, such as -00:00:05.
            TimeSpan timeSpan = end - start;
            // Whole seconds only: the fraction is dropped before formatting.
            return new TimeSpan(timeSpan.Ticks - timeSpan.Ticks % TimeSpan.TicksPerSecond).ToString();
        }

        /// <summary>
        /// Formats the specified date and time.
        /// </summary>
        public string Format(DateTime dateTime)
        {
            // The / here becomes the current culture's date separator; HH gives a 24-hour clock.
            return dateTime.ToString("MM/dd/yyyy HH:mm");
        }
    }
}
