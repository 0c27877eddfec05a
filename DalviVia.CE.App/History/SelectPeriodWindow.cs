/*
 * Lists the visits between two picked days. The header holds From and To pickers, which start a
 * week apart and end today, plus a Show button. Show loads the rows from HistoryRepository, masks
 * them, and binds them to a read-only grid. Close returns to the next window.
 */
using System;
using System.Windows.Forms;
using DalviVia.CE.Windows;
using DalviVia.CE.Windows.IoC;

namespace DalviVia.CE.App.History
{
    /// <summary>
    /// Lists the visits of the days that the user picks.
    /// </summary>
    internal class SelectPeriodWindow : LayoutWindow
    {
        private readonly DateTimePicker _from;
        private readonly DateTimePicker _to;
        private readonly DataGrid _grid;

        public SelectPeriodWindow(IServiceLocator serviceLocator, Window next)
            : base(serviceLocator, next)
        {
            panelHeader.Height = 110;
            // From starts seven days before today, and To starts at today.
            _from = panelHeader.AddField("From", new DateTimePicker { Format = DateTimePickerFormat.Short, Value = DateTime.Today.AddDays(-7) });
            _to = panelHeader.AddField("To", new DateTimePicker { Format = DateTimePickerFormat.Short, Value = DateTime.Today });
            var show = panelHeader.AddField(null, new Button { Text = "Show", Height = 26 });
            show.Click += (sender, e) => ShowPeriod();
            _grid = new DataGrid { Dock = DockStyle.Fill, ReadOnly = true };
            panelContent.Controls.Add(_grid);
            var close = new Button { Text = "Close", Dock = DockStyle.Fill };
            close.Click += (sender, e) => Close();
            panelControl.Controls.Add(close);
        }

        /// <summary>
        /// The visits from the start of the first day to the end of the last.
        /// </summary>
        private void ShowPeriod()
        {
            // The range runs from midnight of the first day to one tick before the midnight after
            // the last day. Picking the same day for both gives 00:00:00 through 23:59:59.9999999
            // of that day.
            var table = HistoryRepository.Instance.Get(_from.Value.Date, _to.Value.Date.AddDays(1).AddTicks(-1));
            // Masking runs before binding, so the grid never shows names or addresses that the
            // security context hides.
            table.ApplySecurity();
            _grid.DataSource = table;
        }
    }
}
