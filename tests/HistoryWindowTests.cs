/*
 * Tests the history window's paging, filter, period view, export, row menu and clearing against
 * the shared history table. Each test instance first inserts 45 rows, numbered from its own random
 * tag and one hour apart from a fixed start, then opens a history window over a new main window.
 * Filter queues an answer for the filter dialog before clicking Search, because the click returns
 * only after that modal dialog is answered. Grid reads the DataTable bound to the grid, which
 * holds only the current page.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DalviVia.CE.App;
using DalviVia.CE.App.Data;
using DalviVia.CE.App.History;
using DalviVia.CE.Windows;
using Xunit;

namespace Tests
{
    [Collection("Data")]
    public class HistoryWindowTests : IDisposable
    {
        /// <summary>
        /// A fixed base time; row i is i hours later, so hours 0 to 23 fall on the first day.
        /// </summary>
        private static readonly DateTime Start = new DateTime(2003, 1, 1);
        private readonly string _tag = "H" + Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly WindowManager _manager;
        private readonly Window _main;
        private readonly Window _window;

        public HistoryWindowTests()
        {
            Assert.NotNull(DataFolder.Path);
            // The rows are numbered tag0 to tag44. A filter on the tag matches all 45; a filter on
            // tag4 matches tag4 and tag40 to tag44, six rows.
            for (int i = 0; i < 45; i++)
            {
                Database.HistoryAdapter.InsertRow(_tag + i, Start.AddHours(i), "Guest " + _tag, null, 30, null, "KS", "66601", "Topeka", i + " Main St", "F",
                    null, null, null, null, null, null, null, null);
            }
            _manager = (WindowManager)DataFolder.Resolve<DalviVia.CE.Windows.IWindowManager>();
            _manager.Display.Show();
            _main = new MainWindow(DataFolder.Application.ServiceLocator, null);
            _main.Show();
            _window = new HistoryWindow(DataFolder.Application.ServiceLocator, _main);
            _window.Show();
        }

        public void Dispose()
        {
            Ui.StopAnswering();
            // The export test turns masking on; it is reset here because Settings.Instance is
            // shared by the whole collection.
            Settings.Instance.DemographicInfoOnly = false;
        }

        private DataTable Grid(Control window)
        {
            return (DataTable)Ui.Find<DataGrid>(window, "dataGridHistory").DataSource;
        }

        private void Filter(string text = null)
        {
            // Types into the filter dialog's only text box (Single throws if there are more) and
            // then clicks Search; a null text means this test's tag.
            Ui.Answer(new Action<Form>(f => Ui.All(f).OfType<TextBox>().Single().Text = text ?? _tag), "OK");
            Ui.Click(Ui.Find<Control>(_window, "buttonSearch"));
        }

        [Fact]
        public void PagesOfTwentyWithFirstPrevNextLast()
        {
            // Counts every history row, including rows from other tests, and rounds up to pages of
            // 20: 45 rows give (45 + 19) / 20 = 3.
            int total = Database.HistoryAdapter.Count(), pages = (total + 19) / 20;
            Assert.Equal("1/" + pages, Ui.Find<Label>(_window, "labelPosition").Text);
            Assert.Equal(20, Grid(_window).Rows.Count);
            Assert.False(Ui.Find<Control>(_window, "buttonPrev").Enabled);

            Ui.Click(Ui.Find<Control>(_window, "buttonNext"));
            Assert.Equal("2/" + pages, Ui.Find<Label>(_window, "labelPosition").Text);
            Assert.True(Ui.Find<Control>(_window, "buttonFirst").Enabled);

            Ui.Click(Ui.Find<Control>(_window, "buttonLast"));
            Assert.False(Ui.Find<Control>(_window, "buttonNext").Enabled);
            // The last page is full even when the total is not a multiple of 20; with 45 rows, it
            // holds rows 26 to 45.
            Assert.Equal(20, Grid(_window).Rows.Count);

            Ui.Click(Ui.Find<Control>(_window, "buttonPrev"));
            Ui.Click(Ui.Find<Control>(_window, "buttonFirst"));
            Assert.Equal("1/" + pages, Ui.Find<Label>(_window, "labelPosition").Text);
        }

        [Fact]
        public void FilterShowsTheMatchingRowsUntilCleared()
        {
            Filter();
            Assert.Equal("Clear filter", Ui.Find<Control>(_window, "buttonSearch").Text);
            Assert.Equal(20, Grid(_window).Rows.Count);
            Assert.All(Grid(_window).Rows.Cast<DataRow>(), row => Assert.StartsWith(_tag, (string)row["Number"]));

            // While a filter is active, the same button clears it without opening a dialog.
            Ui.Click(Ui.Find<Control>(_window, "buttonSearch"));
            Assert.Equal("Filter", Ui.Find<Control>(_window, "buttonSearch").Text);

            // From the last page, a filter with a few matches shows them on its one page.
            Ui.Click(Ui.Find<Control>(_window, "buttonLast"));
            Filter(_tag + "4");
            // Six rows: tag4 and tag40 to tag44.
            Assert.Equal(6, Grid(_window).Rows.Count);
            Assert.Equal("1/1", Ui.Find<Label>(_window, "labelPosition").Text);
            Assert.False(Ui.Find<Control>(_window, "buttonNext").Enabled);
        }

        [Fact]
        public void SelectPeriodListsTheVisitsOfThePickedDays()
        {
            Ui.Click(Ui.Find<Control>(_window, "buttonSelectPeriod"));
            var period = (Control)_manager.CurrentWindow;
            var pickers = Ui.All(period).OfType<DateTimePicker>().ToArray();
            // With both pickers on the same day, only that day is selected, and 24 of this test's
            // rows fall on it.
            pickers[0].Value = Start;
            pickers[1].Value = Start;
            Ui.Click(Ui.Button(period, "Show"));
            var rows = ((DataTable)Ui.All(period).OfType<DataGrid>().Single().DataSource).Rows.Cast<DataRow>().ToArray();
            Assert.Equal(24, rows.Count(r => ((string)r["Number"]).StartsWith(_tag)));
            Assert.All(rows, r => Assert.Equal(Start.Date, ((DateTime)r["Time"]).Date));

            Ui.Click(Ui.Button(period, "Close"));
            Assert.Same(_window, _manager.CurrentWindow);
        }

        [Fact]
        public void ExportWritesTheFilteredRowsMasked()
        {
            Settings.Instance.DemographicInfoOnly = true;
            // This is set back to 100 right after the click, before the assertions, so a failing
            // assertion cannot leave it at 7.
            Settings.Instance.MaxExportStringsNum = 7;
            // An extra row whose comment holds quotes and a comma, to test CSV quoting.
            Database.HistoryAdapter.InsertRow(_tag + "Q", Start, "Guest " + _tag, null, 30, null, "KS", "66601", "Topeka", "1 Main St", "F",
                "He said \"hi\", twice", null, null, null, null, null, null, null);
            Filter();
            var before = Directory.GetFiles(DalviVia.CE.App.Data.Application.GetExportPath());
            var answered = Ui.Answer("OK");
            Ui.Click(Ui.Find<Control>(_window, "buttonExport"));
            Settings.Instance.MaxExportStringsNum = 100;

            Assert.Single(answered);
            var file = Directory.GetFiles(DalviVia.CE.App.Data.Application.GetExportPath()).Except(before).Single();
            var lines = File.ReadAllLines(file);
            // A header plus 46 rows (the 45 tagged rows and Q): every filtered row is exported,
            // not just the 20 on the current page.
            Assert.Equal(47, lines.Length);
            Assert.StartsWith("Number,Time,ExpirationDate,FullName,", lines[0]);
            Assert.Equal(46, lines.Skip(1).Distinct().Count());
            // The comment is quoted and its inner quotes are doubled, following the usual CSV
            // rules.
            Assert.Contains(lines, line => line.Contains(",\"He said \"\"hi\"\", twice\","));
            // With DemographicInfoOnly on, the fourth column, FullName, reads N/A in every row. A
            // plain split on commas still finds it, because the quoted comment comes later in the
            // line.
            Assert.All(lines.Skip(1), line => Assert.Equal("N/A", line.Split(',')[3]));
        }

        [Fact]
        public void RowMenuActsOnThePressedRow()
        {
            Filter();
            Ui.Click(Ui.Find<Control>(_window, "buttonNext"));
            var grid = Ui.Find<DataGrid>(_window, "dataGridHistory");
            var cell = grid.GetCellBounds(3, 0);
            // Calls the grid's protected OnMouseDown at the middle of the cell in row 3, column 0,
            // as a stylus press would.
            Action press = () => Ui.Call(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, cell.X + 5, cell.Y + cell.Height / 2, 0));
            press();
            // The bound table holds only the current page, so its row 3 is the row that was
            // pressed.
            var number = (string)Grid(_window).Rows[3]["Number"];

            Ui.Answer(new Action<Form>(f => ((SimpleCommentForm)f).Comments = "row comment"), "OK");
            // The menu handlers are called directly without showing the context menu; each one
            // acts on the row pressed before it.
            Ui.Call(_window, "menuItemComments_Click", null, EventArgs.Empty);
            Assert.Equal("row comment", Database.HistoryAdapter.GetLastDataByNumber(number)[0].Comments);
            // menuItemPicture is a private field, so it is read by reflection; the item is
            // disabled for this row.
            Assert.False(((MenuItem)_window.GetType().GetField("menuItemPicture", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(_window)).Enabled);

            press();
            Ui.Call(_window, "menuItemGroup_Click", null, EventArgs.Empty);
            Assert.IsType<DalviVia.CE.App.Groups.SimpleGroupWindow>(_manager.CurrentWindow);
            Assert.Contains("DL#" + number, Ui.Text((Control)_manager.CurrentWindow));
        }

        [Fact]
        public void ClearAsksThenEmptiesTheHistoryAndExportSaysItIsEmpty()
        {
            int count = Database.HistoryAdapter.Count();
            Ui.Answer("No");
            Ui.Click(Ui.Find<Control>(_window, "buttonClear"));
            // No keeps every row; Yes then empties the whole table, including other tests' rows.
            Assert.Equal(count, Database.HistoryAdapter.Count());

            Ui.Answer("Yes");
            Ui.Click(Ui.Find<Control>(_window, "buttonClear"));
            Assert.Equal(0, Database.HistoryAdapter.Count());

            var before = Directory.GetFiles(DalviVia.CE.App.Data.Application.GetExportPath());
            var answered = Ui.Answer("OK");
            Ui.Click(Ui.Find<Control>(_window, "buttonExport"));
            Assert.Single(answered);
            // With no rows, export shows one message and writes no file.
            Assert.Equal(before, Directory.GetFiles(DalviVia.CE.App.Data.Application.GetExportPath()));
        }
    }
}
