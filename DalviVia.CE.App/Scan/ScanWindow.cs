/*
 * A scanning screen that polls a scan provider every 500 ms, shows the current scan in a card box
 * and status bar, and lets the user step back and forward through earlier scans. On each tick that
 * reads a new scan, a valid card gets its client visit data updated and may be written to history.
 * The raw text is logged when enabled, and the scan is checked for a recent repeat visit and an
 * alert-list match; warnings vibrate the device and may open dialogs that lead to a group tagging
 * window. Image, camera, note, address and login forms are shown modally, and the image and camera
 * paths stop the timer and disable the window while they are open. State shared between ticks and
 * handlers is the provider (also used as the iterator), lastScanTime for auto-hiding,
 * _showTrialWnd for the next tick, and the static _firstShown flag.
 */
using System;
using System.Drawing.Imaging;
using System.Windows.Forms;
using DalviVia.CE.App.Camera;
using DalviVia.CE.App.Configuration;
using DalviVia.CE.App.Core;
using DalviVia.CE.App.Core.Alerts;
using DalviVia.CE.App.Core.Providers;
using DalviVia.CE.App.Data;
using DalviVia.CE.App.Groups;
using DalviVia.CE.App.LicenseManager;
using DalviVia.CE.App.Properties;
using DalviVia.CE.App.Security;
using DalviVia.CE.Camera;
using DalviVia.CE.Windows;
using DalviVia.CE.Windows.Forms;
using DalviVia.CE.Windows.IoC;
using Settings = DalviVia.CE.App.Data.Settings;
using MessageBox = System.Windows.Forms.MessageBox;

namespace DalviVia.CE.App.Scan
{
    /// <summary>
    /// The bottom control panel holds the previous, menu and next buttons; the content panel stacks
    /// a time bar, the card panel and a status bar, and the header panel is hidden.
    /// </summary>
    internal class ScanWindow : LayoutWindow
    {
        /// <summary>
        /// Shows the current scan; its Groups value is also read after each new scan to decide
        /// whether to vibrate.
        /// </summary>
        private CardBox cardBox1;
        
        private StatusBar statusBar1;
        private Panel panelMenu;
        private Panel panelNext;
        private Panel panelPrev;
        /// <summary>
        /// Polling timer. Modal flows turn it off and back on, but showing the trial or tagging
        /// window leaves it off.
        /// </summary>
        private Timer timer1;
        private TimeInfoBar timeInfoBar1;
        private DalviVia.CE.Windows.Controls.ImageTextButton buttonNext;
        private DalviVia.CE.Windows.Controls.ImageTextButton buttonPrev;
        private DalviVia.CE.Windows.Controls.ImageTextButton buttonMenu;
        private Panel panelCard;        

        /// <summary>
        /// Resolved once in the constructor and null when there is no locator or no registered
        /// provider. ScanIterator returns this same object, so IScanProvider converts implicitly to
        /// IScanIterator.
        /// </summary>
        private readonly IScanProvider _provider;

        /// <summary>
        /// Static, so it is shared by every instance and the first-show work runs only once per
        /// process, not once per window.
        /// </summary>
        private static bool _firstShown = true;

        /// <summary>
        /// Set while a scan is processed; the following tick shows the trial window instead of
        /// polling.
        /// </summary>
        private bool _showTrialWnd;

        /// <summary>
        /// Fixed at construction from the license registration state; later registration does not
        /// change it for this window.
        /// </summary>
        private readonly bool _trialMode;
        private readonly IConfiguration _configuration;

        /// <summary>
        /// Time of the last successful read. It stays null before any read and after an auto-hide,
        /// which stops repeated hiding.
        /// </summary>
        private DateTime? lastScanTime;
        
        /// <summary>
        /// Layout only: the timer's handler is wired here, but the timer is not started until
        /// OnShown.
        /// </summary>
        private void InitializeComponent()
        {
            timeInfoBar1 = new TimeInfoBar();
            cardBox1 = new CardBox();
            statusBar1 = new StatusBar();
            panelPrev = new System.Windows.Forms.Panel();
            buttonPrev = new DalviVia.CE.Windows.Controls.ImageTextButton();
            panelNext = new System.Windows.Forms.Panel();
            buttonNext = new DalviVia.CE.Windows.Controls.ImageTextButton();
            panelMenu = new System.Windows.Forms.Panel();
            buttonMenu = new DalviVia.CE.Windows.Controls.ImageTextButton();
            timer1 = new System.Windows.Forms.Timer();
            panelCard = new System.Windows.Forms.Panel();
            panelControl.SuspendLayout();
            panelContent.SuspendLayout();
            panelPrev.SuspendLayout();
            panelNext.SuspendLayout();
            panelMenu.SuspendLayout();
            panelCard.SuspendLayout();
            SuspendLayout();
            // 
            // panelControl
            // 
            panelControl.Controls.Add(panelMenu);
            panelControl.Controls.Add(panelNext);
            panelControl.Controls.Add(panelPrev);
            panelControl.Size = new System.Drawing.Size(217, 36);
            // 
            // panelHeader
            // 
            panelHeader.Size = new System.Drawing.Size(217, 22);
            panelHeader.Visible = false;
            // 
            // panelContent
            // 
            panelContent.Controls.Add(statusBar1);
            panelContent.Controls.Add(panelCard);
            panelContent.Controls.Add(timeInfoBar1);
            panelContent.Size = new System.Drawing.Size(217, 224);
            // 
            // timeInfoBar1
            // 
            timeInfoBar1.CurrentTime = new System.DateTime(0L);
            timeInfoBar1.Dock = System.Windows.Forms.DockStyle.Top;
            timeInfoBar1.Location = new System.Drawing.Point(0, 0);
            timeInfoBar1.Name = "timeInfoBar1";
            timeInfoBar1.Size = new System.Drawing.Size(217, 15);
            timeInfoBar1.TabIndex = 12;
            // 
            // cardBox1
            // 
            cardBox1.BackColor = System.Drawing.Color.LightBlue;
            cardBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            cardBox1.Location = new System.Drawing.Point(0, 0);
            cardBox1.Name = "cardBox1";
            cardBox1.Size = new System.Drawing.Size(217, 144);
            cardBox1.TabIndex = 20;
            // 
            // statusBar1
            // 
            statusBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            statusBar1.Location = new System.Drawing.Point(0, 159);
            statusBar1.Name = "statusBar1";
            statusBar1.Size = new System.Drawing.Size(217, 65);
            statusBar1.TabIndex = 29;
            // 
            // panelPrev
            // 
            panelPrev.Controls.Add(buttonPrev);
            panelPrev.Dock = System.Windows.Forms.DockStyle.Left;
            panelPrev.Location = new System.Drawing.Point(0, 0);
            panelPrev.Name = "panelPrev";
            panelPrev.Size = new System.Drawing.Size(70, 36);
            // 
            // buttonPrev
            // 
            buttonPrev.Dock = System.Windows.Forms.DockStyle.Fill;
            buttonPrev.Location = new System.Drawing.Point(0, 0);
            buttonPrev.Name = "buttonPrev";
            buttonPrev.Size = new System.Drawing.Size(70, 36);
            buttonPrev.TabIndex = 0;
            buttonPrev.Click += new System.EventHandler(ButtonPrevClick);
            // 
            // panelNext
            // 
            panelNext.Controls.Add(buttonNext);
            panelNext.Dock = System.Windows.Forms.DockStyle.Right;
            panelNext.Location = new System.Drawing.Point(147, 0);
            panelNext.Name = "panelNext";
            panelNext.Size = new System.Drawing.Size(70, 36);
            // 
            // buttonNext
            // 
            buttonNext.Dock = System.Windows.Forms.DockStyle.Fill;
            buttonNext.Location = new System.Drawing.Point(0, 0);
            buttonNext.Name = "buttonNext";
            buttonNext.Size = new System.Drawing.Size(70, 36);
            buttonNext.TabIndex = 0;
            buttonNext.Click += new System.EventHandler(ButtonNextClick);
            // 
            // panelMenu
            // 
            panelMenu.Controls.Add(buttonMenu);
            panelMenu.Dock = System.Windows.Forms.DockStyle.Fill;
            panelMenu.Location = new System.Drawing.Point(70, 0);
            panelMenu.Name = "panelMenu";
            panelMenu.Size = new System.Drawing.Size(77, 36);
            // 
            // buttonMenu
            // 
            buttonMenu.Dock = System.Windows.Forms.DockStyle.Fill;
            buttonMenu.Location = new System.Drawing.Point(0, 0);
            buttonMenu.Name = "buttonMenu";
            buttonMenu.Size = new System.Drawing.Size(77, 36);
            buttonMenu.TabIndex = 0;
            buttonMenu.Click += new System.EventHandler(ButtonMenuClick);
            // 
            // timer1
            // 
            timer1.Interval = 500;
            timer1.Tick += new System.EventHandler(Timer1Tick);
            // 
            // panelCard
            // 
            panelCard.Controls.Add(cardBox1);
            panelCard.Dock = System.Windows.Forms.DockStyle.Top;
            panelCard.Location = new System.Drawing.Point(0, 15);
            panelCard.Name = "panelCard";
            panelCard.Size = new System.Drawing.Size(217, 144);
            // 
            // ScanWindow
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            Name = "ScanWindow";
            Size = new System.Drawing.Size(217, 282);
            panelControl.ResumeLayout(false);
            panelContent.ResumeLayout(false);
            panelPrev.ResumeLayout(false);
            panelNext.ResumeLayout(false);
            panelMenu.ResumeLayout(false);
            panelCard.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Each access goes through Settings.Instance, so every setting read below uses the shared
        /// instance.
        /// </summary>
        public Settings Settings => Settings.Instance;

        private IScanProvider Provider { get { return _provider; } }
        private IScanIterator ScanIterator { get { return _provider; } }

        /// <summary>
        /// Resolved from the locator on every access; it is null without a locator.
        /// </summary>
        public ICardRepository Repository
        {
            get { return ServiceLocator == null ? null : ServiceLocator.Resolve<ICardRepository>(); }
        }

        public IRawLogger RawLogger
        {
            get { return ServiceLocator == null ? null : ServiceLocator.Resolve<IRawLogger>(); }
        }

        public IUnrecognizedRawLogger UnrecognizedRawLogger
        {
            get { return ServiceLocator == null ? null : ServiceLocator.Resolve<IUnrecognizedRawLogger>(); }
        }
        
        /// <summary>
        /// True when the locator resolves a non-null ICamera; it also decides whether the status
        /// bar shows camera features.
        /// </summary>
        private bool HasCamera { get { return Resolve<ICamera>() != null; } }

        /// <summary>
        /// Control images and event hookups depend on the controls that InitializeComponent
        /// creates, so that call must come first. A missing provider only produces a message, so
        /// the window is still built and works without scanning.
        /// </summary>
        public ScanWindow(IServiceLocator serviceLocator, Window next)
            : base(serviceLocator, next)
        {
            InitializeComponent();

            lastScanTime = null;

            _configuration = ConfigurationManager.Open();

            buttonMenu.Image = Resources.home;
            buttonMenu.IsTextUnderImage = false;
            buttonMenu.CenteredImage = true;
            buttonPrev.Image = Resources.prev;
            buttonPrev.DisableImage = Resources.prev_disable;
            buttonPrev.IsTextUnderImage = false;
            buttonPrev.CenteredImage = true;
            buttonNext.Image = Resources.next;
            buttonNext.DisableImage = Resources.next_disable;
            buttonNext.IsTextUnderImage = false;
            buttonNext.CenteredImage = true;

            // One setting hides both navigation buttons together.
            buttonPrev.Visible = !Settings.HideArrows;
            buttonNext.Visible = !Settings.HideArrows;

            statusBar1.ShowCameraFeatures = HasCamera;
            statusBar1.TagClick += StatusBar1TagClick;
            statusBar1.NoteClick += StatusBar1NoteClick;
            statusBar1.CameraClick += StatusBar1OnCameraClick;
            statusBar1.ImageClick += StatusBar1OnImageClick;

            cardBox1.EditAddressClick += OnEditAddressClick;

            // The trial flag later limits history writes and triggers the trial window.
            _trialMode = !License.IsRegistered();

            // Without a locator the provider is null, which takes the same "not accessible" path
            // as an unregistered service.
            _provider = serviceLocator != null ? serviceLocator.Resolve<IScanProvider>() : null;
            if (_provider != null)
            {
                Log.Info("Scan service was found");

                // The provider exists but has no real service behind it. The user is warned, and
                // scanning continues through the provider.
                if (_provider.IsVirtualMode)
                {
                    String message =
                        "Scan service was not detected. " + Environment.NewLine +
                        "It will continue in virtual mode." + Environment.NewLine +
                        "See program log for more information";

                    MessageBox.Show(message, "Scanning", MessageBoxButtons.OK, MessageBoxIcon.Hand,
                        MessageBoxDefaultButton.Button1);
                }
            }
            else
            {
                Log.Error("Scan service was not found");

                String message =
                    "Scan service is not accessable." + Environment.NewLine +
                    "See program log for more information";

                MessageBox.Show(message, "Scanning", MessageBoxButtons.OK, MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1);
            }
            // Routes the Enter key to OnEnterKeyPress for as long as this window lives; Dispose
            // releases it.
            Application.LockEnterKeyPress(OnEnterKeyPress);
        }

        /// <summary>
        /// Enter opens the camera only when a camera is present and the edition is Plus. Otherwise
        /// it is silently ignored, with no message as CheckForPlusEdition would show.
        /// </summary>
        private void OnEnterKeyPress()
        {
            if (!HasCamera)
                return;

            if (!IsPlusEdition())
                return;

            ShowCamera();
        }

        /// <summary>
        /// An exact, case-sensitive comparison with the edition string "Plus".
        /// </summary>
        private bool IsPlusEdition()
        {
            return LicenseManager.License.Edition == "Plus";
        }

        /// <summary>
        /// Returns true for Plus. Otherwise it shows a message naming the product family and
        /// "Plus", joined by a non-breaking space, and returns false.
        /// </summary>
        private bool CheckForPlusEdition()
        {
            if (IsPlusEdition())
                return true;

            var message = String.Format("Available only in {0}\u00A0{1} version", ProductInfo.ProductFamily, "Plus");
            MessageBox.Show(message, DalviVia.CE.Windows.Application.Title);
            return false;
        }

        /// <summary>
        /// Opens the image viewer for the current card, with polling and input paused, and the
        /// finally block restores both even after an error.
        /// </summary>
        private void StatusBar1OnImageClick(object sender, EventArgs eventArgs)
        {
            if (!CheckForPlusEdition())
                return;

            try
            {
                timer1.Enabled = false;
                Enabled = false;
                bool showCamera = false;

                // start form image view
                using (var form = new ImageForm())
                {
                    // set filename
                    var scan = Provider != null ? Provider.Current : null;
                    // The viewer gets the card's image file only for a valid scan with a card; in
                    // every other case it gets null.
                    if (scan != null && scan.IsValid && scan.Card != null)
                    {
                        form.ImageFileName = scan.Card.ImageFileName;
                    }
                    else
                    {
                        form.ImageFileName = null;
                    }

                    // show dialog form
                    form.ShowDialog();

                    // retrive show camera property
                    showCamera = form.ShowCamera;
                }

                // show camera form 
                if (showCamera)
                {
                    // Runs after the viewer is disposed. ShowCamera pauses and restores the timer
                    // and window itself, then this method's finally restores them again.
                    ShowCamera();
                }
            }
            catch (Exception ex)
            {
                const String errorMessage = "Cannot show image.";
                MessageBox.Show(errorMessage + Environment.NewLine + ex.Message, ProductInfo.ProductName);
                Log.Error(errorMessage, ex);
            }
            finally
            {
                Enabled = true;
                timer1.Enabled = true;
            }
        }

        private void StatusBar1OnCameraClick(object sender, EventArgs eventArgs)
        {
            if (!CheckForPlusEdition())
                return;

            ShowCamera();
        }

        /// <summary>
        /// Takes a picture for the current card. On OK it stores the file name on the card, saves
        /// the card and refreshes the display; any exception is shown to the user and logged.
        /// </summary>
        private void ShowCamera()
        {
            try
            {
                timer1.Enabled = false;
                Enabled = false;

                using (var form = new CameraForm())
                {
                    var scan = Provider != null ? Provider.Current : null;
                    if (scan != null && scan.IsValid)
                    {
                        form.Card = scan.Card;
                        form.ScanTime = scan.TimeStamp;
                    }

                    // Read back after the assignment: for a valid scan this is the scan's card,
                    // otherwise it is whatever the form holds by default.
                    var card = form.Card;

                    // set camera interface
                    form.Camera = Resolve<ICamera>();

                    // A cancelled dialog or a null card leaves everything unchanged.
                    if (form.ShowDialog() == DialogResult.OK && card != null)
                    {
                        card.ImageFileName = form.FileName;
                        // The file name is written both to the card taken from the form and to the
                        // scan's card.
                        scan.Card.ImageFileName = form.FileName;
                        Repository.Update(card);
                        UpdateState();
                    }
                }
            }
            catch (Exception ex)
            {
                const String errorMessage = "Cannot start camera.";
                MessageBox.Show(errorMessage + Environment.NewLine + ex.Message, ProductInfo.ProductName);
                Log.Error(errorMessage, ex);
            }
            finally
            {
                Enabled = true;
                timer1.Enabled = true;
            }
        }

        /// <summary>
        /// The group repository is given to the card box before the first refresh, then polling
        /// starts. Each time the window is shown, including when it returns after the timer was
        /// left off, the timer is enabled here.
        /// </summary>
        protected override void OnShown()
        {
            var locator = ServiceLocator;

            var groupRepository = locator != null ? locator.Resolve<IGroupRepository>() : null;
            cardBox1.Repository = groupRepository;

            // Fills the widgets and button states from whatever the provider currently holds.
            UpdateState();

            timer1.Enabled = true;

            base.OnShown();

            // The static flag is cleared before the call, so even a failing first run does not
            // repeat for later windows.
            if (_firstShown)
            {
                _firstShown = false;
                OnFirstShown();
            }
        }

        /// <summary>
        /// Deletes repository entries older than a cutoff when ClearLog is set, showing a wait form
        /// and disabling the window meanwhile. On failure it shows a message and logs the error,
        /// and the finally block closes the wait form.
        /// </summary>
        private void OnFirstShown()
        {
            if (!Settings.ClearLog)
                return;

            Enabled = false;
            // Shown without a modal loop, so DoEvents is needed to paint it before the blocking
            // repository call.
            var waitForm = new WaitForm();
            waitForm.Status = "Clear Log ...";
            waitForm.Show();
            DalviVia.CE.Windows.Application.DoEvents();
            try
            {
                // The cutoff is midnight today minus ClearLogDays. With 7, everything before
                // midnight seven days ago is removed; 0 removes everything before today.
                var value = DateTime.Now.Date.AddDays(-Settings.ClearLogDays);
                Repository.ClearBefore(value);
            }
            catch (Exception ex)
            {
                const string errMessage = "Clear log was failed";
                MessageBox.Show(errMessage, ProductInfo.ProductName);
                Log.Error(errMessage, ex);
            }
            finally
            {
                waitForm.Close();
                Enabled = true;
            }
        }

        /// <summary>
        /// A null logger skips the write silently; there are two overloads because the two logger
        /// interfaces are separate types.
        /// </summary>
        private static void LogRaw(IRawLogger logger, string text)
        {
            if (logger != null)
            {
                logger.Write(text);
            }
        }

        /// <summary>
        /// Same null-skip rule, for text the provider could not recognize.
        /// </summary>
        private static void LogRaw(IUnrecognizedRawLogger logger, string text)
        {
            if (logger != null)
            {
                logger.Write(text);
            }
        }

        /// <summary>
        /// Shows the repeat-scan alert with the previous visit time. It returns true when the user
        /// chose to tag the card.
        /// </summary>
        private static bool ShowMultiScan(DateTime lastMultiScanTime)
        {
            using (var form = new MultiScanAlertForm())
            {
                form.Time = lastMultiScanTime;
                form.ShowDialog();

                return form.IsTagSelected;
            }
        }

        /// <summary>
        /// Shows the alert-list dialog for the matched group string. It returns true when the user
        /// chose to tag the card.
        /// </summary>
        private static bool ShowAlertList(string Group)
        {
            using (var form = new AlertListForm(Group))
            {
                form.ShowDialog();

                return form.IsTagSelected;
            }
        }

        /// <summary>
        /// Pushes the provider's current scan and statistics into the card box and status bar; both
        /// may be null without a provider.
        /// </summary>
        private void UpdateState()
        {
            var scan = Provider != null ? Provider.Current : null;
            var statistics = Provider != null ? Provider.Statistics : null;

            // update widgets
            cardBox1.Scan = scan;
            cardBox1.UpdateState();

            statusBar1.Scan = scan;
            statusBar1.Statistics = statistics;
            statusBar1.UpdateState();

            // update buttons state
            IScanIterator iterator = ScanIterator;
            // Previous is disabled at the first scan and next at the last; both are disabled when
            // there is no iterator.
            buttonPrev.Enabled = iterator != null && !iterator.IsFirst;
            buttonNext.Enabled = iterator != null && !iterator.IsLast;
        }

        /// <summary>
        /// Opens the group tagging window for the current valid scan. Nothing happens when there is
        /// no iterator, no scan or the scan is invalid.
        /// </summary>
        private void TagScanCard()
        {
            IScanIterator iterator = ScanIterator;
            if (iterator == null)
            {
                return;
            }

            IScan scan = iterator.Current;
            if (scan == null || !scan.IsValid)
            {
                return;
            }            

            var repo = (ServiceLocator != null)?ServiceLocator.Resolve<IGroupRepository>():null;
            var card = scan.Card;
            // Without a group repository the group name is empty rather than null.
            string groupName = (repo == null) ? string.Empty : repo.GetGroupNameByLicenceId(card.ID);

            // The display name is built as first, last, then middle name, separated by spaces.
            var member = new GroupMember
            {
                LicenseId = card.ID,
                Name = string.Format("{0} {1} {2}", card.FirstName, card.LastName, card.MiddleName),
                Time = DateTime.Now,
                GroupName = groupName
            };
            // Polling stays off while the tagging window is shown; nothing here turns it back on,
            // and OnShown does when this window is shown again.
            timer1.Enabled = false;
            var window = new SimpleGroupWindow(ServiceLocator, this);
            window.SetMember(member);
            window.Show();
        }

        /// <summary>
        /// Each tick either opens a pending trial window or polls once for a new scan. It then
        /// either auto-hides an old scan or processes the new one.
        /// </summary>
        private void Timer1Tick(object sender, EventArgs e)
        {
            // Acts on the flag set by the previous processed scan and returns without polling,
            // leaving the timer off.
            if (_showTrialWnd)
            {
                _showTrialWnd = false;
                timer1.Enabled = false;
                var trialWindow = new TrialWaitWindow(ServiceLocator, this);
                trialWindow.Show();
                return;
            }

            DateTime now = DateTime.Now;
            timeInfoBar1.CurrentTime = now;
            timeInfoBar1.UpdateState();

            IScan scan = null;
            int totalCount = 0;
            try
            {
                // Read returns true when a new scan arrived. Provider exceptions are logged and
                // treated like "no new scan", so one failed read does not stop the timer.
                if (Provider != null && Provider.Read())
                {
                    scan = Provider.Current;
                    totalCount = Provider.Statistics.TotalCounts;
                    lastScanTime = DateTime.Now;
                }

            }
            catch (DalviVia.CE.App.Core.ScanProviderException ex)
            {
                Log.Error("For new card checking error", ex);
            }
            catch (Exception ex)
            {
                Log.Error("Unknown error when checking for new card", ex);
            }
            
            // No new scan: the display may be cleared after a quiet period.
            if (scan == null)
            {
                if (Settings.HideScansEnabled && lastScanTime.HasValue)
                {
                    // With HideScansSeconds 10, a scan read at second 0 is hidden on the first
                    // tick after second 10. Because ticks are 500 ms apart, that can be up to half
                    // a second later.
                    if (lastScanTime.Value.AddSeconds(Settings.HideScansSeconds) < DateTime.Now)
                    {
                        if (Provider != null)
                        {
                            Provider.HideScan();
                        }

                        lastScanTime = null;
                        UpdateState();
                    }
                }

                return;
            }

            try
            {
                // Every successful read decrements the remainder, including unrecognized scans.
                LicenseManager.License.ScanRemainder--;
                // In trial mode the trial window is scheduled when the remainder reaches zero or
                // below, or when the total count is a multiple of 5. A total of 10 schedules it;
                // 11 does not unless the remainder is used up.
                _showTrialWnd = _trialMode && ((LicenseManager.License.ScanRemainder <= 0) || (totalCount % 5 == 0));

                DateTime? lastMultiScanTime = null;
                string Groups = null;

                // 1. process card
                if (scan.IsValid)
                {
                    UpdateScan(scan);

                    if (Settings.RawLogEnabled)
                    {
                        LogRaw(RawLogger, scan.Text);
                    }

                    if (Repository != null)
                    {
                        // 2. check multi scan
                        if (Settings.MultiScanAlertsEnabled)
                        {
                            // UpdateScan above stored the client's previous visit under this key,
                            // so it must run before this read.
                            lastMultiScanTime = scan.GetPropertyValue<DateTime?>("LastScanTime");
                            if (lastMultiScanTime.HasValue)
                            {
                                // With MultiScanAlertsHours 2 the window is 120 minutes. A
                                // previous visit 150 minutes ago is cleared and gives no alert;
                                // one 90 minutes ago keeps the alert.
                                double time = (now - lastMultiScanTime.Value).TotalMinutes;
                                if (time > Settings.MultiScanAlertsHours * 60)
                                {
                                    lastMultiScanTime = null;
                                }
                            }
                        }

                        // log to database
                        bool doWork = Settings.HistoryEnabled && 
                            (!_trialMode || LicenseManager.License.ScanRemainder > 0 && totalCount % 5 == 1);
                        // && binds tighter than ||. So in trial mode the card is saved only while
                        // the remainder is positive and the total count is 1, 6, 11 and so on;
                        // outside trial mode it is saved whenever history is enabled. Saving
                        // happens after UpdateScan counted visits.
                        if (doWork)
                        {
                            Repository.Add(scan.Card);
                        }
                    }

                    // 3. check alert
                    if (_configuration.UseAlertListFeature && Settings.AlertListEnabled)
                    {
                        // A non-empty result names the matching group or groups; empty or null
                        // means no match.
                        Groups = ShouldAlert(scan.Card);
                    }
                }
                else
                {
                    if (Settings.RawLogEnabled)
                    {
                        LogRaw(UnrecognizedRawLogger, scan.Text);
                    }
                }

                // Refreshed before vibrating or opening dialogs, so the new scan is on screen
                // while they show.
                UpdateState();

                // 5. beep
                if (lastMultiScanTime.HasValue ||
                    !string.IsNullOrEmpty(Groups) ||
                    !AgeValidator.IsAgeOK(scan.Card.GetAge(scan.TimeStamp)) ||
                    !string.IsNullOrEmpty(cardBox1.Groups) ||
                    (scan.Card.ExpirationDate.HasValue && scan.Card.ExpirationDate < scan.TimeStamp))
                {
                    // Vibrates for any of these: a recent repeat visit, an alert match, an age
                    // that fails AgeValidator, groups reported by the card box, or an expiration
                    // date earlier than the scan time.
                    Vibrator.Vibrate(500);
                }

                // 4. show MultiScan dialog
                if (lastMultiScanTime.HasValue)
                {
                    // The repeat-scan dialog comes before the alert-list dialog, and both can
                    // appear for the same scan.
                    timer1.Enabled = false;
                    // Choosing to tag opens the tagging window and returns with the timer off,
                    // skipping the alert-list dialog.
                    if (ShowMultiScan(lastMultiScanTime.Value))
                    {
                        // tag scan card
                        TagScanCard();
                        return;
                    }

                    // Dismissed without tagging, so polling resumes.
                    timer1.Enabled = true;
                }
                if (!String.IsNullOrEmpty(Groups))
                {
                    timer1.Enabled = false;
                    if (ShowAlertList(Groups))
                    {
                        TagScanCard();
                        return;
                    }

                    timer1.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                // Any processing error is logged and the tick ends; the timer keeps whatever state
                // it had when the error occurred.
                Log.Error("Card proccessing error", ex);
            }
        }

        /// <summary>
        /// Runs only with a repository. It records the client's visit and attaches the previous
        /// visit time and a visit count to the scan.
        /// </summary>
        private void UpdateScan(IScan scan)
        {
            if (Repository != null)
            {
                ICard card = scan.Card;
                var clientInfo = Repository.GetClientInfo(card.ID, card.JurisdictionCode);
                if (clientInfo != null && clientInfo.Count > 0)
                {
                    var row = clientInfo[0];
                    // Read before UpdateClientLastVisitDate overwrites it, so LastScanTime holds
                    // the previous visit; a database null becomes a null date.
                    scan.SetPropertyValue("LastScanTime", row[clientInfo.LastVisitDateColumn].Equals(DBNull.Value) ? (DateTime?)null : row.LastVisitDate);

                    // The stored last visit becomes the card's own time. Phone and email are then
                    // copied onto the card, with database nulls turned into empty strings.
                    Repository.UpdateClientLastVisitDate(card.ID, card.JurisdictionCode, card.Time);
                    card.Phone = row[clientInfo.PhoneColumn].Equals(DBNull.Value) ? string.Empty : row.Phone;
                    card.Email = row[clientInfo.EmailColumn].Equals(DBNull.Value) ? string.Empty : row.Email;
                }
                else
                {
                    # region This peace of code  means that new client hes visited custom
                    Repository.InsertNewClientInfo(card.ID, card.JurisdictionCode, card.Time);
                    #endregion
                }

                // Count runs before this scan is added to history in the tick, so one is added.
                // Three stored visits give a count of 4.
                int totalVisitsCount = Repository.Count(card.ID) + 1; // because we should add 1 to all visits count
                scan.SetPropertyValue("TotalVisitsCount", totalVisitsCount);
            }
        }

        /// <summary>
        /// The alert repository is resolved straight from the locator and checked by first and last
        /// name only.
        /// </summary>
        private string ShouldAlert(ICard card)
        {
            var firstName = card.FirstName;
            var lastName = card.LastName;
            var repo = ServiceLocator.Resolve<IAlertListRepository>();
            return repo.Check(firstName, lastName);
        }

        /// <summary>
        /// Returns default(T), null for reference types, when there is no locator.
        /// </summary>
        private T Resolve<T>()
        {
            var locator = ServiceLocator;
            return locator == null ? default(T) : locator.Resolve<T>();
        }

        private void StatusBar1TagClick(object sender, EventArgs e)
        {
            TagScanCard();
        }

        /// <summary>
        /// Edits phone, email, comments, interest and signature for the current valid card; nothing
        /// happens for an invalid or missing scan.
        /// </summary>
        private void StatusBar1NoteClick(object sender, EventArgs e)
        {
            var scan = (Provider != null) ? Provider.Current : null;

            // The interest list is null when no interest repository is registered.
            if (scan != null && scan.IsValid)
            {
                var card = scan.Card;

                using (var form = new CommentEditForm())
                {
                    var interestRepository = Resolve<IInterestListRepository>();
                    form.InterestList = interestRepository != null ? interestRepository.Load() : null;
                    form.Phone = card.Phone;
                    form.Email = card.Email;
                    form.Comments = card.Comments;
                    form.FirstName = card.FirstName;
                    form.LastName = card.LastName;
                    form.JurisdictionCode = card.JurisdictionCode;
                    form.LicenseID = card.ID;
                    form.InterestName = card.InterestName;

                    form.WindowState = FormWindowState.Maximized;

                    // On OK the edited fields are written back to the card, and they are saved
                    // only when a repository exists. The display is not refreshed here.
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        card.Phone = form.Phone;
                        card.Email = form.Email;
                        card.Comments = form.Comments;
                        card.InterestName = form.InterestName;
                        card.SignFileName = form.SignFileName;

                        if (Repository != null)
                        {
                            Repository.Update(card);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Edits the current valid card's address, saves it when a repository exists and refreshes
        /// the display.
        /// </summary>
        private void OnEditAddressClick(object sender, EventArgs e)
        {
            var scan = (Provider != null) ? Provider.Current : null;

            if (scan == null || !scan.IsValid)
            {
                return;
            }

            var card = scan.Card;
            using (var form = new AddressEditForm())
            {
                form.Address = card.Address1;
                form.City = card.City;
                form.State = card.JurisdictionCode;
                form.Zip = card.PostalCode;
                form.WindowState = FormWindowState.Maximized;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    card.Address1 = form.Address;
                    card.City = form.City;
                    // The state is stored upper-cased regardless of how it was typed.
                    card.JurisdictionCode = form.State.ToUpper();
                    card.PostalCode = form.Zip;

                    if (Repository != null)
                    {
                        Repository.Update(card);
                    }

                    UpdateState();
                }
            }
        }

        /// <summary>
        /// A failed move (already at the first scan) leaves the display as it is.
        /// </summary>
        private void ButtonPrevClick(object sender, EventArgs e)
        {
            var iterator = ScanIterator;
            if (iterator == null)
            {
                return;
            }

            // UpdateState also recomputes which arrow buttons are enabled after the move.
            if (iterator.MovePrev())
            {
                UpdateState();
            }
        }

        private void ButtonNextClick(object sender, EventArgs e)
        {
            var iterator = ScanIterator;
            if (iterator == null)
            {
                return;
            }

            if (iterator.MoveNext())
            {
                UpdateState();
            }
        }

        /// <summary>
        /// The window closes only when the permission check passes.
        /// </summary>
        private void ButtonMenuClick(object sender, EventArgs e)
        {
            if (!CheckLoginPermissions())
                return;

            Close();
        }

        /// <summary>
        /// Without security every user may leave. With security, an OK login must belong to the
        /// Administrator role; a cancelled login or any other role is refused, and the other roles
        /// also see an access-denied message.
        /// </summary>
        private bool CheckLoginPermissions()
        {
            if (!Settings.EnableSecurity)
                return true;

            using (var form = new LoginForm())
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // The current user is set only for the role test and reset to an empty name in
                    // the finally block, so no login stays active afterward.
                    User.SetCurrent(form.UserName);
                    try
                    {
                        if (User.Current.IsInRole("Administrator"))
                        {
                            return true;
                        }

                        DalviVia.CE.App.Security.MessageBox.ShowAccessDenied();
                        return false;
                    }
                    finally
                    {
                        User.SetCurrent("");
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Stops polling and releases the Enter key routing set up in the constructor before base
        /// disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (timer1.Enabled)
                {
                    timer1.Enabled = false;
                }

                Application.UnlockEnterKeyPress();
            }

            base.Dispose(disposing);
        }
    }
}
