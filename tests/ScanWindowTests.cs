/*
 * Provides the Ui helpers that all window tests use, and tests the scan window. Ui finds controls
 * by name or button text, raises clicks and calls non-public handlers through reflection, and
 * answers modal dialogs with a polling timer. ScanWindowTests builds a ServiceLocator of its own
 * in which a queue-fed scanner stands behind the scan provider. Each test pushes card text into
 * that queue and runs the window's timer handler once per scan. Settings.Instance is shared, so
 * the constructor turns every optional feature off and each test switches on only the ones it
 * checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DalviVia.CE.App;
using DalviVia.CE.App.Configuration;
using DalviVia.CE.App.Core;
using DalviVia.CE.App.Core.Alerts;
using DalviVia.CE.App.Core.Cryptography;
using DalviVia.CE.App.Core.Providers;
using DalviVia.CE.App.Data;
using DalviVia.CE.App.Scan;
using DalviVia.CE.Camera;
using DalviVia.CE.Windows;
using DalviVia.CE.Windows.IoC;
using Xunit;
using Factory = DalviVia.CE.App.Core.Factory;

namespace Tests
{
    /// <summary>
    /// Drives the program's windows as a user would: clicks through the controls' own handlers,
    /// timer ticks, and answers to the dialogs that they open.
    /// </summary>
    public static class Ui
    {
        /// <summary>
        /// Walks the tree depth first, yielding each control before its children and never the
        /// parent itself; it is lazy, so it sees the controls as they are when enumerated.
        /// </summary>
        public static IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (var grandChild in All(child)) yield return grandChild;
            }
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            // Controls.Find with true searches all nested controls; Single throws if no control,
            // or more than one, has the name.
            return (T)parent.Controls.Find(name, true).Single();
        }

        public static Control Button(Control parent, string text)
        {
            // Matches buttons and image buttons by text with mnemonic ampersands removed, so "&OK"
            // matches "OK"; the first in depth-first order wins, and First throws if none matches.
            return All(parent).First(c => (c is ButtonBase || c is DalviVia.CE.Windows.Controls.ImageButton) && c.Text.Replace("&", "") == text);
        }

        public static void Click(Control control)
        {
            // Raises Click through the protected OnClick, so no mouse input or focus is needed.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
        }

        public static void Call(object target, string method, params object[] arguments)
        {
            // Looks up a non-public instance method by name on the runtime type, for event
            // handlers and protected overrides; if the name is not found, Invoke is called on null
            // and throws.
            target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, arguments);
        }

        public static string Text(Control parent)
        {
            // Joins every label's text with newlines in depth-first order, so a test can search a
            // window's whole text at once.
            return string.Join("\n", All(parent).OfType<Label>().Select(l => l.Text));
        }

        /// <summary>
        /// Answers each dialog that opens, in turn: fills it when it is of the given type, then
        /// clicks the button with the given text. Gives the types of the dialogs answered.
        /// </summary>
        private static readonly List<Timer> Timers = new List<Timer>();

        /// <summary>
        /// Stops the answers that a test left unused.
        /// </summary>
        public static void StopAnswering()
        {
            // Disposing stops each timer, including any whose answers were never used.
            Timers.ForEach(t => t.Dispose());
            Timers.Clear();
        }

        public static List<Type> Answer(params object[] answers)
        {
            // Returned at once and filled as dialogs are answered; tests read it only after the
            // click that opened the dialogs has returned.
            var answered = new List<Type>();
            var queue = new Queue<object>(answers);
            var timer = new Timer { Interval = 100 };
            Timers.Add(timer);
            int ticks = 0;
            timer.Tick += (s, e) =>
            {
                // The timer stops when the queue is empty, or after 50 ticks (about five seconds
                // at 100 ms); ticks that find no dialog count too.
                if (queue.Count == 0 || ++ticks > 50) { timer.Stop(); return; }
                // Takes the last visible modal form as the dialog to answer; if none is open, the
                // tick does nothing and the next tick looks again.
                var dialog = System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal);
                if (dialog == null) return;
                var fill = queue.Peek() as Action<Form>;
                // An Action<Form> at the head of the queue fills the dialog first; the next item
                // must then be button text, or the string cast throws.
                if (fill != null) { queue.Dequeue(); fill(dialog); }
                answered.Add(dialog.GetType());
                var button = Button(dialog, (string)queue.Dequeue());
                var push = button as System.Windows.Forms.Button;
                // A real Button gets PerformClick, so its normal click path, including any
                // DialogResult, closes the dialog; other controls get Click raised directly.
                if (push != null) push.PerformClick(); else Click(button);
            };
            timer.Start();
            return answered;
        }
    }

    [Collection("Data")]
    public class ScanWindowTests : IDisposable
    {
        /// <summary>
        /// Card text in the scanner's format; Card replaces its 000003134 run with the test's id.
        /// </summary>
        private const string Sample = "3101001524$J119K0B2989J07KW74B]M%KSTOPEKA^SAMPLE$LEARNERS$PERMIT^123 SOME ST.^?;636022000003134=070419750908=?%" +
                                      "1012345      B  J            M601190UNKPNK            ?";

        /// <summary>
        /// Static because the static factory method below wraps whichever scanner the latest
        /// constructor created.
        /// </summary>
        private static QueueScanner Scanner;

        /// <summary>
        /// The locator is given this method by type and name, so it is found by reflection.
        /// </summary>
        public static IScanProvider CreateScanProvider()
        {
            return new ScanProvider(Scanner);
        }

        /// <summary>
        /// This locator belongs to these tests, not the application, so the queued scanner is wired
        /// only into windows opened here.
        /// </summary>
        private readonly ServiceLocator _locator = new ServiceLocator();
        private readonly WindowManager _manager;
        private readonly Window _main;
        /// <summary>
        /// A 9 followed by the trailing digits of the clock's ticks, which keeps each test's cards
        /// apart in the shared history.
        /// </summary>
        private readonly string _id = "9" + DateTime.Now.Ticks.ToString().Substring(8);

        public ScanWindowTests()
        {
            Assert.NotNull(DataFolder.Path);
            Scanner = new QueueScanner();
            _locator.Register<IWindowManager>(typeof(WindowManager));
            _locator.RegisterFactoryMethod<IScanProvider>(typeof(ScanWindowTests), "CreateScanProvider");
            // Registers Factory.Create followed by each service name. The generic argument is the
            // method's return type, which is known only at run time, so RegisterFactoryMethod is
            // made generic through reflection.
            foreach (var service in new[] { "AlertListRepository", "CardRepository", "GroupRepository", "RawLogger", "UnrecognizedRawLogger", "InterestListRepository", "Camera" })
            {
                var method = typeof(Factory).GetMethod("Create" + service);
                typeof(ServiceLocator).GetMethod("RegisterFactoryMethod").MakeGenericMethod(method.ReturnType).Invoke(_locator, new object[] { typeof(Factory), method.Name });
            }
            _manager = (WindowManager)_locator.Resolve<IWindowManager>();
            _main = new MainWindow(_locator, null);
            _main.Show();
            var settings = Settings.Instance;
            // Turns every optional scan feature off and history on; tests that need a feature
            // switch it on after this.
            settings.MultiScanAlertsEnabled = settings.AlertListEnabled = settings.RawLogEnabled = settings.HideScansEnabled = settings.ClearLog = false;
            settings.HistoryEnabled = true;
            ConfigurationManager.Register(new DalviVia.CE.App.Configuration.Configuration());
        }

        private readonly List<Window> _windows = new List<Window>();

        public void Dispose()
        {
            Ui.StopAnswering();
            _windows.ForEach(w => w.Dispose());
        }

        private string Card(string number = null)
        {
            // With no number given, the card carries the test's id, which the repository and
            // history assertions are then queried by.
            return Sample.Replace("000003134", number ?? _id);
        }

        private Window Open()
        {
            var window = new ScanWindow(_locator, _main);
            _windows.Add(window);
            window.Show();
            return window;
        }

        private static void Tick(Window window)
        {
            // Runs the window's private timer handler once, so each queued scan is handled
            // synchronously at a known point.
            Ui.Call(window, "Timer1Tick", null, EventArgs.Empty);
        }

        private ICardRepository Repository
        {
            get { return _locator.Resolve<ICardRepository>(); }
        }

        [Fact]
        public void ScanShowsTheCardAndRecordsTheFirstVisit()
        {
            var window = Open();
            Scanner.Texts.Enqueue(Card());
            Tick(window);

            var text = Ui.Text(window);
            Assert.Contains("LEARNERS P. SAMPLE", text);
            Assert.Contains("Expires: 04/30/2007", text);
            Assert.Contains("EXPIRED", text);
            Assert.Contains("TOPEKA, KS, 12345", text);
            // The first scan shows one visit and one scan, and stores one row for the id.
            Assert.Contains("Visits: 1", text);
            Assert.Contains("Scans: 1", text);
            Assert.Equal(1, Repository.Count(_id));
            Assert.Matches(@"^\d\d:\d\d:\d\d$", Ui.Find<Label>(window, "labelElapsedTime").Text);

            Scanner.Texts.Enqueue(Card());
            Tick(window);
            Assert.Contains("Visits: 2", Ui.Text(window));
            // A second scan of the same card raises the visit count, but the repository still
            // counts one row.
            Assert.Equal(1, Repository.Count(_id));
            Assert.True(Ui.Find<Control>(window, "buttonPrev").Enabled);

            // With two scans, Prev steps back to the first one, which turns Prev off and Next on.
            Ui.Click(Ui.Find<Control>(window, "buttonPrev"));
            Assert.False(Ui.Find<Control>(window, "buttonPrev").Enabled);
            Assert.True(Ui.Find<Control>(window, "buttonNext").Enabled);

            Ui.Click(Ui.Find<Control>(window, "buttonMenu"));
            Assert.Same(_main, _manager.CurrentWindow);
            Assert.True(window.IsDisposed);
        }

        [Fact]
        public void RepeatedCardRaisesTheMultiScanAlertAndAListedHolderTheAlertList()
        {
            Settings.Instance.MultiScanAlertsEnabled = true;
            Settings.Instance.AlertListEnabled = true;
            Settings.Instance.AlertCriteria = "AnyCombination";
            ConfigurationManager.Register(new DalviVia.CE.App.Configuration.Configuration { UseAlertListFeature = true });
            var window = Open();

            // One answer queue covers both ticks: the first scan brings the alert list form, and
            // the repeat brings the multi-scan alert and then the alert list again.
            var answered = Ui.Answer("OK", "OK", "OK");
            Scanner.Texts.Enqueue(Card());
            Tick(window);
            Scanner.Texts.Enqueue(Card());
            Tick(window);
            Assert.Equal(new[] { typeof(AlertListForm), typeof(MultiScanAlertForm), typeof(AlertListForm) }, answered);
        }

        [Fact]
        public void EveryFifthScanOfTheTrialShowsTheWaitWindow()
        {
            var window = Open();
            for (int i = 0; i < 5; i++)
            {
                Scanner.Texts.Enqueue(Card());
                Tick(window);
            }
            Assert.Same(window, _manager.CurrentWindow);
            // After five scans the scan window is still in front; the next tick, with no card
            // queued, brings up the trial wait window.
            Tick(window);
            Assert.IsType<TrialWaitWindow>(_manager.CurrentWindow);
            Assert.Contains("not registered", Ui.Text((Control)_manager.CurrentWindow));
        }

        [Fact]
        public void ScanIsHiddenAfterTheSetSeconds()
        {
            Settings.Instance.HideScansEnabled = true;
            Settings.Instance.HideScansSeconds = 1;
            var window = Open();
            Scanner.Texts.Enqueue(Card());
            Tick(window);
            // The second tick comes well within the one second, so the card is still shown.
            Tick(window);
            Assert.Contains("LEARNERS P. SAMPLE", Ui.Text(window));
            // Waits just past HideScansSeconds so that the next tick hides the card.
            System.Threading.Thread.Sleep(1100);
            Tick(window);
            Assert.DoesNotContain("LEARNERS", Ui.Text(window));
            Settings.Instance.HideScansEnabled = false;
        }

        [Fact]
        public void RawLogKeepsEachScanEncrypted()
        {
            Settings.Instance.RawLogEnabled = true;
            var window = Open();
            var recognised = Directory.GetFiles(DalviVia.CE.App.Data.Application.GetRawLogPath());
            var unrecognised = Directory.GetFiles(DalviVia.CE.App.Data.Application.GetUnrecognizedRawLogPath());
            for (int i = 0; i < 2; i++)
            {
                Scanner.Texts.Enqueue(Card());
                Tick(window);
            }
            Scanner.Texts.Enqueue("   ");
            Tick(window);
            var files = Directory.GetFiles(DalviVia.CE.App.Data.Application.GetRawLogPath()).Except(recognised).ToArray();
            Assert.Equal(2, files.Length);
            // Two identical scans write two files, each holding the HexXor encryption of the card
            // text; the blank scan adds one file to the unrecognised log.
            Assert.All(files, file => Assert.Equal(new HexXor().Encrypt(Card()), File.ReadAllText(file)));
            Assert.Single(Directory.GetFiles(DalviVia.CE.App.Data.Application.GetUnrecognizedRawLogPath()).Except(unrecognised));
        }

        [Fact]
        public void FirstShowClearsTheHistoryOlderThanTheSetDays()
        {
            Settings.Instance.ClearLog = true;
            Settings.Instance.ClearLogDays = 2;
            foreach (var days in new[] { -3, -1 })
                Database.HistoryAdapter.InsertRow(_id, DateTime.Now.Date.AddDays(days), "Old Guest", null, null, null, "KS", null, null, null, null, null, null, null, null, null, null, null, null);
            // _firstShown is a private static field of ScanWindow, so it is shared across windows
            // and is set here before Open.
            typeof(ScanWindow).GetField("_firstShown", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
            Open();
            Assert.Equal(1, Repository.Count(_id));
        }

        [Fact]
        public void AddressAndNotesAreStored()
        {
            // Written before the window opens; the note form below picks this list's only
            // interest.
            File.WriteAllText(Path.Combine(DataFolder.Path, "interests.xml"),
                "<InterestList><Interests><Interest><Name>Live music</Name></Interest></Interests></InterestList>");
            var window = Open();
            Scanner.Texts.Enqueue(Card());
            Tick(window);

            Ui.Answer(new Action<Form>(f => { var form = (AddressEditForm)f; form.Address = "9 New Rd"; form.City = "Wichita"; form.State = "ks"; }), "OK");
            Ui.Click(Ui.All(window).OfType<LinkLabel>().Single());
            var row = Repository.GetLast(_id)[0];
            Assert.Equal("9 New Rd", row.Address);
            Assert.Equal("Wichita", row.City);
            Assert.Contains("Wichita, KS, 12345", Ui.Text(window));

            Ui.Answer(new Action<Form>(f =>
            {
                var form = (CommentEditForm)f;
                form.Phone = "555-0101";
                form.Email = "guest@example.com";
                form.Comments = "regular";
                form.InterestName = "Live music";
                var signature = Ui.All(form).OfType<DalviVia.CE.Windows.Controls.SignatureControl>().Single();
                // A refresh, then a press, a drag and a release draw one stroke, so the form has a
                // signature to save.
                signature.Refresh();
                Ui.Call(signature, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                Ui.Call(signature, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 40, 30, 0));
                Ui.Call(signature, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 40, 30, 0));
            }), "OK");
            Ui.Click(Ui.Button(window, "Note"));
            row = Repository.GetLast(_id)[0];
            Assert.Equal("regular", row.Comments);
            Assert.Equal("555-0101", row["Phone"]);
            Assert.Equal("Live music", row["Interest"]);
            // The signature is saved as a PNG named from the state and the id, and the row keeps
            // its full path.
            var signatureFile = Path.Combine(DalviVia.CE.App.Data.Application.GetSignaturePath(), "KS_" + _id + ".png");
            Assert.Equal(signatureFile, row["SignatureFileName"]);
            Assert.True(File.Exists(signatureFile));
            Assert.Equal("555-0101", Repository.GetClientInfo(_id, "KS")[0].Phone);
        }

        [Fact]
        public void TagPutsTheCardHolderIntoTheChosenGroup()
        {
            var groups = _locator.Resolve<IGroupRepository>();
            var group = "Tagged " + _id;
            groups.CreateGroup(group);
            var window = Open();
            Scanner.Texts.Enqueue(Card());
            Tick(window);

            Ui.Click(Ui.Button(window, "Tag"));
            var tagWindow = (Control)_manager.CurrentWindow;
            Assert.IsType<DalviVia.CE.App.Groups.SimpleGroupWindow>(tagWindow);
            var list = Ui.Find<ListBox>(tagWindow, "groupsListBox");
            // Picking the group and pressing OK returns to the scan window and stores the holder
            // under the name from the card.
            list.SelectedItem = group;
            Ui.Click(Ui.Find<Control>(tagWindow, "buttonOK"));

            Assert.Same(window, _manager.CurrentWindow);
            Assert.Equal(group, groups.GetGroupNameByLicenceId(_id));
            Assert.Equal("LEARNERS SAMPLE PERMIT", groups.LoadByLicenseId(_id).Name);
            Assert.Contains("Group: " + group, Ui.Text(window));

            groups.CreateGroup(group + " 2");
            foreach (var answer in new[] { "No", "Yes" })
            {
                Ui.Click(Ui.Button(window, "Tag"));
                tagWindow = (Control)_manager.CurrentWindow;
                Ui.Find<ListBox>(tagWindow, "groupsListBox").SelectedItem = group + " 2";
                // The answer is queued after the pick and before OK, because OK opens the question
                // about moving the holder: No keeps the first group and Yes moves the holder to
                // the second.
                Ui.Answer(answer);
                Ui.Click(Ui.Find<Control>(tagWindow, "buttonOK"));
                Assert.Equal(answer == "No" ? group : group + " 2", groups.GetGroupNameByLicenceId(_id));
            }
        }

        [Fact]
        public void CameraAndPictureNeedThePlusEdition()
        {
            var window = Open();
            Scanner.Texts.Enqueue(Card());
            Tick(window);
            // Each of the two buttons shows one message box; the form type is checked by name
            // only.
            var answered = Ui.Answer("OK", "OK");
            Ui.Click(Ui.Button(window, "Camera"));
            Ui.Click(Ui.Button(window, "Picture"));
            Assert.Equal(2, answered.Count);
            Assert.All(answered, type => Assert.Equal("MessageBoxForm", type.Name));
        }
    }
}
