/*
 * Shows the application settings on tabbed pages and writes the user's changes back to the shared
 * Settings instance. The constructor builds the controls and removes tabs or hides options based
 * on the configuration flags and the license edition. It then copies stored values into the
 * controls through LoadSettings. OK runs ValidateSettings, then SaveSettings copies every control
 * value back and persists it before the window closes; Cancel closes without writing anything.
 * CheckStateChanged handlers keep each numeric field or button enabled only while its check box is
 * checked, and Verify checks e-mail credentials against a web service while the window waits.
 */
using System;
using System.ServiceModel;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Microsoft.WindowsCE.Forms;
using System.Diagnostics;

using DalviVia.CE.Windows.IoC;
using DalviVia.CE.Windows.Controls;
using DalviVia.CE.App.Configuration;

using DalviVia.CE.App.Data;

namespace DalviVia.CE.App
{
    /// <summary>
    /// Application settings and preferences window.
    /// </summary>
    internal class SettingsWindow : Windows.LayoutWindow
    {
        private System.Windows.Forms.CheckBox checkBoxAlertListEnabled;
        private ImageTextButton buttonOK;
        private ImageTextButton buttonCancel;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageGeneral;
        private System.Windows.Forms.TabPage tabPageSecurity;
        private System.Windows.Forms.TabPage tabPageSync;
        private System.Windows.Forms.Button buttonOpenRawLogFolder;
        private System.Windows.Forms.Label labelHours;
        /// <summary>
        /// Minimum is 1 and the designer value is 5; Maximum is left at the NumericUpDown default
        /// of 100, so a stored hour count must fall in 1..100.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numericUpDownMultiScanHours;
        private System.Windows.Forms.CheckBox checkBoxMultiScanEnabled;
        private System.Windows.Forms.CheckBox checkBoxOpenOnStartup;
        private System.Windows.Forms.CheckBox checkBoxRawLogEnabled;
        private System.Windows.Forms.CheckBox checkBoxHistoryEnabled;
        private System.Windows.Forms.CheckBox checkBoxDisplayAge;
        private System.Windows.Forms.CheckBox checkBoxVerifyAge;
        private System.Windows.Forms.Label labelValidAge;
        /// <summary>
        /// Range is 0..150 with a designer value of 21; enabled only while checkBoxVerifyAge is
        /// checked.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numericUpDownValidAge;
        private System.Windows.Forms.CheckBox checkBoxEnableSecurity;
        private System.Windows.Forms.CheckBox checkBoxDisplayAddress;
        /// <summary>
        /// Holds the port as free text; ValidateSettings and SaveSettings both parse it with
        /// int.Parse.
        /// </summary>
        private System.Windows.Forms.TextBox textBoxSyncPort;
        private System.Windows.Forms.Label labelServerPort;
        private System.Windows.Forms.TextBox textBoxSyncIpAddress;
        private System.Windows.Forms.Label labelServerIpAddress;
        private System.Windows.Forms.TabPage tabEmailLog;
        private System.Windows.Forms.TextBox txtEmails;
        private System.Windows.Forms.Label labelEmails;
        private System.Windows.Forms.TextBox txtCustomer;
        private System.Windows.Forms.Label labelCustomer;
        private System.Windows.Forms.TextBox txtSubject;
        private System.Windows.Forms.Label labelSubject;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.Button btnVerify;
        /// <summary>
        /// Visible only while BtnVerifyClick waits for the web service reply.
        /// </summary>
        private System.Windows.Forms.Label lblVerifyStatus;
        private System.Windows.Forms.CheckBox checkBoxDisplayID;
        private Label labelDays;
        /// <summary>
        /// Range is 1..100 days, starting at 14 and disabled until checkBoxClearLog is checked.
        /// </summary>
        private NumericUpDown numericUpDownClearLog;
        private CheckBox checkBoxClearLog;
        private Label labelClearLogNote;
        private TabPage tabPageLog;
        private CheckBox checkBoxDemographicInfoOnly;
        /// <summary>
        /// Range is 1..100 seconds, starting at 5; its enabled state follows checkBoxHideScan.
        /// </summary>
        private NumericUpDown numericHideScanSeconds;
        private Label labelSeconds;
        private CheckBox checkBoxHideScan;
        private CheckBox hideArrowsCheckBox;

        /// <summary>
        /// Creates and lays out the window controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonOK = new ImageTextButton();
            this.buttonCancel = new ImageTextButton();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageGeneral = new System.Windows.Forms.TabPage();
            this.hideArrowsCheckBox = new System.Windows.Forms.CheckBox();
            this.checkBoxAlertListEnabled = new System.Windows.Forms.CheckBox();
            this.buttonOpenRawLogFolder = new System.Windows.Forms.Button();
            this.labelSeconds = new System.Windows.Forms.Label();
            this.labelHours = new System.Windows.Forms.Label();
            this.numericHideScanSeconds = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownMultiScanHours = new System.Windows.Forms.NumericUpDown();
            this.checkBoxHideScan = new System.Windows.Forms.CheckBox();
            this.checkBoxMultiScanEnabled = new System.Windows.Forms.CheckBox();
            this.checkBoxOpenOnStartup = new System.Windows.Forms.CheckBox();
            this.checkBoxRawLogEnabled = new System.Windows.Forms.CheckBox();
            this.checkBoxHistoryEnabled = new System.Windows.Forms.CheckBox();
            this.checkBoxDisplayAge = new System.Windows.Forms.CheckBox();
            this.checkBoxVerifyAge = new System.Windows.Forms.CheckBox();
            this.labelValidAge = new System.Windows.Forms.Label();
            this.numericUpDownValidAge = new System.Windows.Forms.NumericUpDown();
            this.tabPageLog = new System.Windows.Forms.TabPage();
            this.labelClearLogNote = new System.Windows.Forms.Label();
            this.labelDays = new System.Windows.Forms.Label();
            this.numericUpDownClearLog = new System.Windows.Forms.NumericUpDown();
            this.checkBoxClearLog = new System.Windows.Forms.CheckBox();
            this.tabPageSecurity = new System.Windows.Forms.TabPage();
            this.checkBoxDisplayID = new System.Windows.Forms.CheckBox();
            this.checkBoxEnableSecurity = new System.Windows.Forms.CheckBox();
            this.checkBoxDisplayAddress = new System.Windows.Forms.CheckBox();
            this.checkBoxDemographicInfoOnly = new System.Windows.Forms.CheckBox();
            this.tabPageSync = new System.Windows.Forms.TabPage();
            this.textBoxSyncPort = new System.Windows.Forms.TextBox();
            this.labelServerPort = new System.Windows.Forms.Label();
            this.textBoxSyncIpAddress = new System.Windows.Forms.TextBox();
            this.labelServerIpAddress = new System.Windows.Forms.Label();
            this.tabEmailLog = new System.Windows.Forms.TabPage();
            this.lblVerifyStatus = new System.Windows.Forms.Label();
            this.btnVerify = new System.Windows.Forms.Button();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.txtCustomer = new System.Windows.Forms.TextBox();
            this.labelCustomer = new System.Windows.Forms.Label();
            this.txtSubject = new System.Windows.Forms.TextBox();
            this.labelSubject = new System.Windows.Forms.Label();
            this.txtEmails = new System.Windows.Forms.TextBox();
            this.labelEmails = new System.Windows.Forms.Label();
            this.panelControl.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPageGeneral.SuspendLayout();
            this.tabPageLog.SuspendLayout();
            this.tabPageSecurity.SuspendLayout();
            this.tabPageSync.SuspendLayout();
            this.tabEmailLog.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelControl
            // 
            this.panelControl.Controls.Add(this.buttonCancel);
            this.panelControl.Controls.Add(this.buttonOK);
            this.panelControl.Location = new System.Drawing.Point(0, 297);
            this.panelControl.Size = new System.Drawing.Size(233, 50);
            // 
            // panelHeader
            // 
            this.panelHeader.Size = new System.Drawing.Size(233, 22);
            this.panelHeader.Visible = false;
            // 
            // panelContent
            // 
            this.panelContent.AutoScroll = true;
            this.panelContent.Controls.Add(this.tabControl);
            this.panelContent.Size = new System.Drawing.Size(233, 275);
            // 
            // buttonOK
            // 
            this.buttonOK.Dock = System.Windows.Forms.DockStyle.Left;
            this.buttonOK.IsTextUnderImage = false;
            this.buttonOK.Location = new System.Drawing.Point(0, 0);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(100, 50);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.ButtonOkClick);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Dock = System.Windows.Forms.DockStyle.Right;
            this.buttonCancel.IsTextUnderImage = false;
            this.buttonCancel.Location = new System.Drawing.Point(133, 0);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(100, 50);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancelClick);
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageGeneral);
            this.tabControl.Controls.Add(this.tabPageLog);
            this.tabControl.Controls.Add(this.tabPageSecurity);
            this.tabControl.Controls.Add(this.tabPageSync);
            this.tabControl.Controls.Add(this.tabEmailLog);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(233, 275);
            this.tabControl.TabIndex = 24;
            // 
            // tabPageGeneral
            // 
            this.tabPageGeneral.Controls.Add(this.hideArrowsCheckBox);
            this.tabPageGeneral.Controls.Add(this.checkBoxAlertListEnabled);
            this.tabPageGeneral.Controls.Add(this.buttonOpenRawLogFolder);
            this.tabPageGeneral.Controls.Add(this.labelSeconds);
            this.tabPageGeneral.Controls.Add(this.labelHours);
            this.tabPageGeneral.Controls.Add(this.numericHideScanSeconds);
            this.tabPageGeneral.Controls.Add(this.numericUpDownMultiScanHours);
            this.tabPageGeneral.Controls.Add(this.checkBoxHideScan);
            this.tabPageGeneral.Controls.Add(this.checkBoxMultiScanEnabled);
            this.tabPageGeneral.Controls.Add(this.checkBoxOpenOnStartup);
            this.tabPageGeneral.Controls.Add(this.checkBoxRawLogEnabled);
            this.tabPageGeneral.Controls.Add(this.checkBoxHistoryEnabled);
            this.tabPageGeneral.Controls.Add(this.checkBoxDisplayAge);
            this.tabPageGeneral.Controls.Add(this.checkBoxVerifyAge);
            this.tabPageGeneral.Controls.Add(this.labelValidAge);
            this.tabPageGeneral.Controls.Add(this.numericUpDownValidAge);
            this.tabPageGeneral.Location = new System.Drawing.Point(4, 25);
            this.tabPageGeneral.Name = "tabPageGeneral";
            this.tabPageGeneral.Size = new System.Drawing.Size(225, 246);
            this.tabPageGeneral.Text = "General";
            // 
            // hideArrowsCheckBox
            // 
            this.hideArrowsCheckBox.Location = new System.Drawing.Point(3, 178);
            this.hideArrowsCheckBox.Name = "hideArrowsCheckBox";
            this.hideArrowsCheckBox.Size = new System.Drawing.Size(148, 20);
            this.hideArrowsCheckBox.TabIndex = 37;
            this.hideArrowsCheckBox.Text = "Hide Arrows <-/->";
            // 
            // checkBoxAlertListEnabled
            // 
            this.checkBoxAlertListEnabled.Checked = true;
            this.checkBoxAlertListEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxAlertListEnabled.Location = new System.Drawing.Point(3, 134);
            this.checkBoxAlertListEnabled.Name = "checkBoxAlertListEnabled";
            this.checkBoxAlertListEnabled.Size = new System.Drawing.Size(142, 20);
            this.checkBoxAlertListEnabled.TabIndex = 33;
            this.checkBoxAlertListEnabled.Text = "Check Alert List";
            // 
            // buttonOpenRawLogFolder
            // 
            this.buttonOpenRawLogFolder.Enabled = false;
            this.buttonOpenRawLogFolder.Location = new System.Drawing.Point(122, 89);
            this.buttonOpenRawLogFolder.Name = "buttonOpenRawLogFolder";
            this.buttonOpenRawLogFolder.Size = new System.Drawing.Size(85, 20);
            this.buttonOpenRawLogFolder.TabIndex = 32;
            this.buttonOpenRawLogFolder.Text = "Open Folder";
            this.buttonOpenRawLogFolder.Click += new System.EventHandler(this.ButtonOpenRawLogFolderClick);
            // 
            // labelSeconds
            // 
            this.labelSeconds.Location = new System.Drawing.Point(173, 156);
            this.labelSeconds.Name = "labelSeconds";
            this.labelSeconds.Size = new System.Drawing.Size(56, 20);
            this.labelSeconds.Text = "seconds";
            // 
            // labelHours
            // 
            this.labelHours.Location = new System.Drawing.Point(172, 111);
            this.labelHours.Name = "labelHours";
            this.labelHours.Size = new System.Drawing.Size(35, 20);
            this.labelHours.Text = "hours";
            // 
            // numericHideScanSeconds
            // 
            this.numericHideScanSeconds.Location = new System.Drawing.Point(122, 154);
            this.numericHideScanSeconds.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericHideScanSeconds.Name = "numericHideScanSeconds";
            this.numericHideScanSeconds.Size = new System.Drawing.Size(50, 24);
            this.numericHideScanSeconds.TabIndex = 31;
            this.numericHideScanSeconds.Value = new decimal(new int[] { 5, 0, 0, 0 });
            // 
            // numericUpDownMultiScanHours
            // 
            this.numericUpDownMultiScanHours.Location = new System.Drawing.Point(122, 110);
            this.numericUpDownMultiScanHours.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownMultiScanHours.Name = "numericUpDownMultiScanHours";
            this.numericUpDownMultiScanHours.Size = new System.Drawing.Size(50, 24);
            this.numericUpDownMultiScanHours.TabIndex = 31;
            this.numericUpDownMultiScanHours.Value = new decimal(new int[] { 5, 0, 0, 0 });
            // 
            // checkBoxHideScan
            // 
            this.checkBoxHideScan.Location = new System.Drawing.Point(3, 156);
            this.checkBoxHideScan.Name = "checkBoxHideScan";
            this.checkBoxHideScan.Size = new System.Drawing.Size(129, 20);
            this.checkBoxHideScan.TabIndex = 30;
            this.checkBoxHideScan.Text = "Hide scans after";
            this.checkBoxHideScan.CheckStateChanged += new System.EventHandler(this.checkBoxHideScan_CheckStateChanged);
            // 
            // checkBoxMultiScanEnabled
            // 
            this.checkBoxMultiScanEnabled.Checked = true;
            this.checkBoxMultiScanEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxMultiScanEnabled.Location = new System.Drawing.Point(3, 111);
            this.checkBoxMultiScanEnabled.Name = "checkBoxMultiScanEnabled";
            this.checkBoxMultiScanEnabled.Size = new System.Drawing.Size(117, 20);
            this.checkBoxMultiScanEnabled.TabIndex = 30;
            this.checkBoxMultiScanEnabled.Text = "Multi scan alerts";
            this.checkBoxMultiScanEnabled.CheckStateChanged += new System.EventHandler(this.CheckBoxMultiScanEnabledCheckStateChanged);
            // 
            // checkBoxOpenOnStartup
            // 
            this.checkBoxOpenOnStartup.Location = new System.Drawing.Point(3, 1);
            this.checkBoxOpenOnStartup.Name = "checkBoxOpenOnStartup";
            this.checkBoxOpenOnStartup.Size = new System.Drawing.Size(219, 20);
            this.checkBoxOpenOnStartup.TabIndex = 24;
            this.checkBoxOpenOnStartup.Text = "Open [ProductName] on system startup";
            // 
            // checkBoxRawLogEnabled
            // 
            this.checkBoxRawLogEnabled.Location = new System.Drawing.Point(3, 89);
            this.checkBoxRawLogEnabled.Name = "checkBoxRawLogEnabled";
            this.checkBoxRawLogEnabled.Size = new System.Drawing.Size(117, 20);
            this.checkBoxRawLogEnabled.TabIndex = 27;
            this.checkBoxRawLogEnabled.Text = "Enable raw log";
            this.checkBoxRawLogEnabled.CheckStateChanged += new System.EventHandler(this.CheckBoxRawLogEnabledCheckStateChanged);
            // 
            // checkBoxHistoryEnabled
            // 
            this.checkBoxHistoryEnabled.Checked = true;
            this.checkBoxHistoryEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxHistoryEnabled.Location = new System.Drawing.Point(3, 67);
            this.checkBoxHistoryEnabled.Name = "checkBoxHistoryEnabled";
            this.checkBoxHistoryEnabled.Size = new System.Drawing.Size(117, 20);
            this.checkBoxHistoryEnabled.TabIndex = 26;
            this.checkBoxHistoryEnabled.Text = "Enable log";
            // 
            // checkBoxDisplayAge
            // 
            this.checkBoxDisplayAge.Checked = true;
            this.checkBoxDisplayAge.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxDisplayAge.Location = new System.Drawing.Point(3, 45);
            this.checkBoxDisplayAge.Name = "checkBoxDisplayAge";
            this.checkBoxDisplayAge.Size = new System.Drawing.Size(100, 20);
            this.checkBoxDisplayAge.TabIndex = 29;
            this.checkBoxDisplayAge.Text = "Display age";
            // 
            // checkBoxVerifyAge
            // 
            this.checkBoxVerifyAge.Checked = true;
            this.checkBoxVerifyAge.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxVerifyAge.Location = new System.Drawing.Point(3, 23);
            this.checkBoxVerifyAge.Name = "checkBoxVerifyAge";
            this.checkBoxVerifyAge.Size = new System.Drawing.Size(92, 20);
            this.checkBoxVerifyAge.TabIndex = 28;
            this.checkBoxVerifyAge.Text = "Verify age";
            this.checkBoxVerifyAge.CheckStateChanged += new System.EventHandler(this.CheckBoxVerifyAgeCheckStateChanged);
            // 
            // labelValidAge
            // 
            this.labelValidAge.Location = new System.Drawing.Point(126, 47);
            this.labelValidAge.Name = "labelValidAge";
            this.labelValidAge.Size = new System.Drawing.Size(41, 34);
            this.labelValidAge.Text = "Valid age";
            this.labelValidAge.Visible = false;
            // 
            // numericUpDownValidAge
            // 
            this.numericUpDownValidAge.Location = new System.Drawing.Point(101, 21);
            this.numericUpDownValidAge.Maximum = new decimal(new int[] { 150, 0, 0, 0 });
            this.numericUpDownValidAge.Name = "numericUpDownValidAge";
            this.numericUpDownValidAge.Size = new System.Drawing.Size(50, 24);
            this.numericUpDownValidAge.TabIndex = 25;
            this.numericUpDownValidAge.Value = new decimal(new int[] { 21, 0, 0, 0 });
            // 
            // tabPageLog
            // 
            this.tabPageLog.Controls.Add(this.labelClearLogNote);
            this.tabPageLog.Controls.Add(this.labelDays);
            this.tabPageLog.Controls.Add(this.numericUpDownClearLog);
            this.tabPageLog.Controls.Add(this.checkBoxClearLog);
            this.tabPageLog.Location = new System.Drawing.Point(4, 25);
            this.tabPageLog.Name = "tabPageLog";
            this.tabPageLog.Size = new System.Drawing.Size(225, 246);
            this.tabPageLog.Text = "Log";
            // 
            // labelClearLogNote
            // 
            this.labelClearLogNote.Location = new System.Drawing.Point(4, 39);
            this.labelClearLogNote.Name = "labelClearLogNote";
            this.labelClearLogNote.Size = new System.Drawing.Size(218, 38);
            this.labelClearLogNote.Text = "\"Clear log\" feature will not remove individuals from assigned Group.";
            // 
            // labelDays
            // 
            this.labelDays.Location = new System.Drawing.Point(212, 14);
            this.labelDays.Name = "labelDays";
            this.labelDays.Size = new System.Drawing.Size(35, 20);
            this.labelDays.Text = "days";
            // 
            // numericUpDownClearLog
            // 
            this.numericUpDownClearLog.Enabled = false;
            this.numericUpDownClearLog.Location = new System.Drawing.Point(166, 10);
            this.numericUpDownClearLog.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownClearLog.Name = "numericUpDownClearLog";
            this.numericUpDownClearLog.Size = new System.Drawing.Size(45, 24);
            this.numericUpDownClearLog.TabIndex = 40;
            this.numericUpDownClearLog.Value = new decimal(new int[] { 14, 0, 0, 0 });
            // 
            // checkBoxClearLog
            // 
            this.checkBoxClearLog.Location = new System.Drawing.Point(0, 12);
            this.checkBoxClearLog.Name = "checkBoxClearLog";
            this.checkBoxClearLog.Size = new System.Drawing.Size(177, 20);
            this.checkBoxClearLog.TabIndex = 39;
            this.checkBoxClearLog.Text = "Clear Records older than";
            this.checkBoxClearLog.CheckStateChanged += new System.EventHandler(this.checkBoxClearLog_CheckStateChanged);
            // 
            // tabPageSecurity
            // 
            this.tabPageSecurity.Controls.Add(this.checkBoxDisplayID);
            this.tabPageSecurity.Controls.Add(this.checkBoxEnableSecurity);
            this.tabPageSecurity.Controls.Add(this.checkBoxDisplayAddress);
            this.tabPageSecurity.Controls.Add(this.checkBoxDemographicInfoOnly);
            this.tabPageSecurity.Location = new System.Drawing.Point(4, 25);
            this.tabPageSecurity.Name = "tabPageSecurity";
            this.tabPageSecurity.Size = new System.Drawing.Size(225, 246);
            this.tabPageSecurity.Text = "Security";
            // 
            // checkBoxDisplayID
            // 
            this.checkBoxDisplayID.Checked = true;
            this.checkBoxDisplayID.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxDisplayID.Location = new System.Drawing.Point(3, 34);
            this.checkBoxDisplayID.Name = "checkBoxDisplayID";
            this.checkBoxDisplayID.Size = new System.Drawing.Size(142, 20);
            this.checkBoxDisplayID.TabIndex = 38;
            this.checkBoxDisplayID.Text = "Display/Save ID#";
            // 
            // checkBoxEnableSecurity
            // 
            this.checkBoxEnableSecurity.Location = new System.Drawing.Point(3, 60);
            this.checkBoxEnableSecurity.Name = "checkBoxEnableSecurity";
            this.checkBoxEnableSecurity.Size = new System.Drawing.Size(148, 20);
            this.checkBoxEnableSecurity.TabIndex = 37;
            this.checkBoxEnableSecurity.Text = "Enable Security";
            // 
            // checkBoxDisplayAddress
            // 
            this.checkBoxDisplayAddress.Checked = true;
            this.checkBoxDisplayAddress.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxDisplayAddress.Location = new System.Drawing.Point(3, 8);
            this.checkBoxDisplayAddress.Name = "checkBoxDisplayAddress";
            this.checkBoxDisplayAddress.Size = new System.Drawing.Size(142, 20);
            this.checkBoxDisplayAddress.TabIndex = 36;
            this.checkBoxDisplayAddress.Text = "Display Address";
            // 
            // checkBoxDemographicInfoOnly
            // 
            this.checkBoxDemographicInfoOnly.Location = new System.Drawing.Point(3, 86);
            this.checkBoxDemographicInfoOnly.Name = "checkBoxDemographicInfoOnly";
            this.checkBoxDemographicInfoOnly.Size = new System.Drawing.Size(148, 20);
            this.checkBoxDemographicInfoOnly.TabIndex = 39;
            this.checkBoxDemographicInfoOnly.Text = "Demographic info only";
            // 
            // tabPageSync
            // 
            this.tabPageSync.Controls.Add(this.textBoxSyncPort);
            this.tabPageSync.Controls.Add(this.labelServerPort);
            this.tabPageSync.Controls.Add(this.textBoxSyncIpAddress);
            this.tabPageSync.Controls.Add(this.labelServerIpAddress);
            this.tabPageSync.Location = new System.Drawing.Point(4, 25);
            this.tabPageSync.Name = "tabPageSync";
            this.tabPageSync.Size = new System.Drawing.Size(225, 246);
            this.tabPageSync.Text = "Sync";
            // 
            // textBoxSyncPort
            // 
            this.textBoxSyncPort.Location = new System.Drawing.Point(8, 91);
            this.textBoxSyncPort.Name = "textBoxSyncPort";
            this.textBoxSyncPort.Size = new System.Drawing.Size(100, 23);
            this.textBoxSyncPort.TabIndex = 3;
            // 
            // labelServerPort
            // 
            this.labelServerPort.Location = new System.Drawing.Point(8, 67);
            this.labelServerPort.Name = "labelServerPort";
            this.labelServerPort.Size = new System.Drawing.Size(100, 20);
            this.labelServerPort.Text = "Server port";
            // 
            // textBoxSyncIpAddress
            // 
            this.textBoxSyncIpAddress.Location = new System.Drawing.Point(7, 32);
            this.textBoxSyncIpAddress.Name = "textBoxSyncIpAddress";
            this.textBoxSyncIpAddress.Size = new System.Drawing.Size(190, 23);
            this.textBoxSyncIpAddress.TabIndex = 1;
            // 
            // labelServerIpAddress
            // 
            this.labelServerIpAddress.Location = new System.Drawing.Point(8, 9);
            this.labelServerIpAddress.Name = "labelServerIpAddress";
            this.labelServerIpAddress.Size = new System.Drawing.Size(151, 20);
            this.labelServerIpAddress.Text = "Server IP address";
            // 
            // tabEmailLog
            // 
            this.tabEmailLog.Controls.Add(this.lblVerifyStatus);
            this.tabEmailLog.Controls.Add(this.btnVerify);
            this.tabEmailLog.Controls.Add(this.txtPassword);
            this.tabEmailLog.Controls.Add(this.labelPassword);
            this.tabEmailLog.Controls.Add(this.txtCustomer);
            this.tabEmailLog.Controls.Add(this.labelCustomer);
            this.tabEmailLog.Controls.Add(this.txtSubject);
            this.tabEmailLog.Controls.Add(this.labelSubject);
            this.tabEmailLog.Controls.Add(this.txtEmails);
            this.tabEmailLog.Controls.Add(this.labelEmails);
            this.tabEmailLog.Location = new System.Drawing.Point(4, 25);
            this.tabEmailLog.Name = "tabEmailLog";
            this.tabEmailLog.Size = new System.Drawing.Size(225, 246);
            this.tabEmailLog.Text = "Email Log";
            // 
            // lblVerifyStatus
            // 
            this.lblVerifyStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblVerifyStatus.Location = new System.Drawing.Point(30, 162);
            this.lblVerifyStatus.Name = "lblVerifyStatus";
            this.lblVerifyStatus.Size = new System.Drawing.Size(151, 20);
            this.lblVerifyStatus.Text = " Verifying, please wait...";
            this.lblVerifyStatus.Visible = false;
            // 
            // btnVerify
            // 
            this.btnVerify.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnVerify.Location = new System.Drawing.Point(150, 139);
            this.btnVerify.Name = "btnVerify";
            this.btnVerify.Size = new System.Drawing.Size(72, 20);
            this.btnVerify.TabIndex = 15;
            this.btnVerify.Text = "Verify";
            this.btnVerify.Click += new System.EventHandler(this.BtnVerifyClick);
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(75, 100);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(147, 23);
            this.txtPassword.TabIndex = 10;
            // 
            // labelPassword
            // 
            this.labelPassword.Location = new System.Drawing.Point(3, 103);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(69, 20);
            this.labelPassword.Text = "Password:";
            // 
            // txtCustomer
            // 
            this.txtCustomer.Location = new System.Drawing.Point(75, 71);
            this.txtCustomer.MaxLength = 50;
            this.txtCustomer.Name = "txtCustomer";
            this.txtCustomer.Size = new System.Drawing.Size(147, 23);
            this.txtCustomer.TabIndex = 5;
            // 
            // labelCustomer
            // 
            this.labelCustomer.Location = new System.Drawing.Point(3, 71);
            this.labelCustomer.Name = "labelCustomer";
            this.labelCustomer.Size = new System.Drawing.Size(69, 20);
            this.labelCustomer.Text = "Customer:";
            // 
            // txtSubject
            // 
            this.txtSubject.Location = new System.Drawing.Point(75, 42);
            this.txtSubject.Name = "txtSubject";
            this.txtSubject.Size = new System.Drawing.Size(147, 23);
            this.txtSubject.TabIndex = 3;
            // 
            // labelSubject
            // 
            this.labelSubject.Location = new System.Drawing.Point(3, 45);
            this.labelSubject.Name = "labelSubject";
            this.labelSubject.Size = new System.Drawing.Size(60, 20);
            this.labelSubject.Text = "Subject:";
            // 
            // txtEmails
            // 
            this.txtEmails.Location = new System.Drawing.Point(75, 13);
            this.txtEmails.Name = "txtEmails";
            this.txtEmails.Size = new System.Drawing.Size(147, 23);
            this.txtEmails.TabIndex = 1;
            // 
            // labelEmails
            // 
            this.labelEmails.Location = new System.Drawing.Point(3, 13);
            this.labelEmails.Name = "labelEmails";
            this.labelEmails.Size = new System.Drawing.Size(60, 20);
            this.labelEmails.Text = "Emails:";
            // 
            // SettingsWindow
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Name = "SettingsWindow";
            this.Size = new System.Drawing.Size(233, 347);
            this.panelControl.ResumeLayout(false);
            this.panelContent.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tabPageGeneral.ResumeLayout(false);
            this.tabPageLog.ResumeLayout(false);
            this.tabPageSecurity.ResumeLayout(false);
            this.tabPageSync.ResumeLayout(false);
            this.tabEmailLog.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Creates the window instance.
        /// </summary>
        /// <param name="serviceLocator">Instance of the application ServiceLocator object.</param>
        /// <param name="next">Next window to display after this window will be closed.</param> 
        public SettingsWindow(IServiceLocator serviceLocator, Windows.Window next)
            : base(serviceLocator, next)
        {
            // Must run first, because every later step reads or removes the controls it creates.
            this.InitializeComponent();

            // The configuration decides which optional features get a visible control or tab.
            IConfiguration config = ConfigurationManager.Open();

            // The check box is hidden rather than removed, so LoadSettings and SaveSettings still
            // read and write AlertListEnabled.
            checkBoxAlertListEnabled.Visible = config.UseAlertListFeature;

            if (!config.UseEMailLogFeature)
            {
                // Tabs are located by reference with IndexOf, so earlier removals that shift
                // positions don't affect which tab is removed.
                int i = this.tabControl.TabPages.IndexOf(this.tabEmailLog);
                this.tabControl.TabPages.RemoveAt(i);
            }

            // Defaults to false, so any failure in reading the license is treated as a non-Plus
            // edition.
            bool isPlus = false;

            try
            {
                // Any exception from the license lookup is swallowed by the empty catch, leaving
                // isPlus false.
                isPlus = LicenseManager.License.Edition == "Plus";
            }
            catch
            {
            }

            // The chained assignment sets both check boxes' visibility to the same edition flag.
            this.checkBoxDisplayAddress.Visible =
                this.checkBoxEnableSecurity.Visible =
                    isPlus;

            if (!isPlus)
            {
                // Without the Plus edition the Security tab is dropped. Its check boxes remain and
                // are still saved with whatever LoadSettings put in them.
                int i = this.tabControl.TabPages.IndexOf(this.tabPageSecurity);
                this.tabControl.TabPages.RemoveAt(i);
            }

            // The Sync tab is removed on every path. The tab is still present at this point, so
            // the index is valid.
            int tabSyncIndex = this.tabControl.TabPages.IndexOf(this.tabPageSync);
            this.tabControl.TabPages.RemoveAt(tabSyncIndex);

            // Replaces the placeholder in the designer text, for example "Open [ProductName] on
            // system startup" becomes the same sentence with ProductInfo.ProductFamily in place of
            // the brackets.
            this.checkBoxOpenOnStartup.Text = this.checkBoxOpenOnStartup.Text.Replace("[ProductName]", ProductInfo.ProductFamily);

            // Each button uses the same image for its enabled and disabled states.
            this.buttonOK.Image = Properties.Resources.apply_32;
            this.buttonOK.DisableImage = Properties.Resources.apply_32; 
            this.buttonOK.Text = "OK";

            this.buttonCancel.Image = Properties.Resources.close_32;
            this.buttonCancel.DisableImage = Properties.Resources.close_32;
            this.buttonCancel.Text = "Cancel";

            // IndexOf returns -1 when the tab is already gone, for example after the removal
            // above, so the guard keeps RemoveAt from being called with -1. With the e-mail log
            // feature on, the tab stays.
            int tabEmailIndex = this.tabControl.TabPages.IndexOf(this.tabEmailLog);
            if (tabEmailIndex >= 0 && !config.UseEMailLogFeature)
            {
                this.tabControl.TabPages.RemoveAt(tabEmailIndex);
            }

            // Runs after the tab removals; setting each Checked value fires the matching
            // CheckStateChanged handler when the value changes, which sets the enabled state of
            // the companion control.
            this.LoadSettings();

            // Selects the first remaining tab, General, which is never removed.
            this.tabControl.SelectedIndex = 0;
        }

        /// <summary>
        /// Gets the instance of the application settings class.
        /// </summary>
        public DalviVia.CE.App.Data.Settings Settings
        {
            // Each access returns the same shared instance, so LoadSettings and SaveSettings read
            // and write one object.
            get { return (DalviVia.CE.App.Data.Settings.Instance); }
        }

        /// <summary>
        /// Loads settings values and display them on the individual controls.
        /// </summary>
        private void LoadSettings()
        {
            this.checkBoxOpenOnStartup.Checked = this.Settings.OpenOnSystemStartup;

            // NumericUpDown throws ArgumentOutOfRangeException when Value is outside
            // Minimum..Maximum, so the stored age must lie in 0..150.
            this.numericUpDownValidAge.Value = this.Settings.ValidAge;
            this.checkBoxVerifyAge.Checked = this.Settings.CanVerifyAge;
            this.checkBoxDisplayAge.Checked = this.Settings.CanDisplayAge;
            this.checkBoxHistoryEnabled.Checked = this.Settings.HistoryEnabled;
            this.checkBoxRawLogEnabled.Checked = this.Settings.RawLogEnabled;

            this.checkBoxMultiScanEnabled.Checked = this.Settings.MultiScanAlertsEnabled;
            // The stored hours must lie in 1..100, or the assignment throws.
            this.numericUpDownMultiScanHours.Value = this.Settings.MultiScanAlertsHours;
            this.checkBoxHideScan.Checked = this.Settings.HideScansEnabled;
            // The stored seconds must lie in 1..100, for the same reason.
            this.numericHideScanSeconds.Value = this.Settings.HideScansSeconds;
            this.checkBoxAlertListEnabled.Checked = this.Settings.AlertListEnabled;

            this.checkBoxDisplayAddress.Checked = this.Settings.DisplayAddress;
            this.checkBoxEnableSecurity.Checked = this.Settings.EnableSecurity;
            this.checkBoxDemographicInfoOnly.Checked = this.Settings.DemographicInfoOnly;

            this.textBoxSyncIpAddress.Text = this.Settings.SyncServerIpAddress;
            // Shown as text so that ValidateSettings can later parse whatever the user typed.
            this.textBoxSyncPort.Text = this.Settings.SyncServerPort.ToString();

            this.txtEmails.Text = this.Settings.Emails;
            this.txtSubject.Text = this.Settings.Subject;
            this.txtCustomer.Text = this.Settings.Customer;
            // The control masks the password with '*', but the value is stored and reloaded as
            // plain text here.
            this.txtPassword.Text = this.Settings.Password;

            this.checkBoxDisplayID.Checked = this.Settings.DisplayAndSaveLicenseId;

            this.checkBoxClearLog.Checked = Settings.ClearLog;
            // The stored day count must lie in 1..100; a value of 0 would throw because Minimum is
            // 1.
            this.numericUpDownClearLog.Value = Settings.ClearLogDays;

            this.hideArrowsCheckBox.Checked = Settings.HideArrows;
        }

        /// <summary>
        /// Saves settings values.
        /// </summary>
        private void SaveSettings()
        {
            // Values are copied field by field into the shared instance; nothing is persisted
            // until Save at the end.
            this.Settings.OpenOnSystemStartup = this.checkBoxOpenOnStartup.Checked;

            // The controls have no decimal places, so the conversion yields the shown whole
            // number, for example 21 becomes 21.
            this.Settings.ValidAge = Convert.ToInt32(this.numericUpDownValidAge.Value);
            this.Settings.CanVerifyAge = this.checkBoxVerifyAge.Checked;
            this.Settings.CanDisplayAge = this.checkBoxDisplayAge.Checked;
            this.Settings.HistoryEnabled = this.checkBoxHistoryEnabled.Checked;
            this.Settings.RawLogEnabled = this.checkBoxRawLogEnabled.Checked;

            this.Settings.MultiScanAlertsEnabled = this.checkBoxMultiScanEnabled.Checked;
            this.Settings.MultiScanAlertsHours = Convert.ToInt32(this.numericUpDownMultiScanHours.Value);
            this.Settings.HideScansEnabled = this.checkBoxHideScan.Checked;
            this.Settings.HideScansSeconds = Convert.ToInt32(this.numericHideScanSeconds.Value);
            this.Settings.AlertListEnabled = this.checkBoxAlertListEnabled.Checked;

            this.Settings.DisplayAddress = this.checkBoxDisplayAddress.Checked;
            this.Settings.EnableSecurity = this.checkBoxEnableSecurity.Checked;
            this.Settings.DemographicInfoOnly = this.checkBoxDemographicInfoOnly.Checked;

            this.Settings.SyncServerIpAddress = this.textBoxSyncIpAddress.Text;
            // Only reached after ValidateSettings succeeded, so the parse gets text already proven
            // to be a positive integer.
            this.Settings.SyncServerPort = int.Parse(this.textBoxSyncPort.Text);

            this.Settings.Emails = this.txtEmails.Text;
            this.Settings.Subject = this.txtSubject.Text;
            this.Settings.Customer = this.txtCustomer.Text;
            this.Settings.Password = this.txtPassword.Text;

            this.Settings.DisplayAndSaveLicenseId = this.checkBoxDisplayID.Checked;
            this.Settings.ClearLog = this.checkBoxClearLog.Checked;
            this.Settings.ClearLogDays = Convert.ToInt32(this.numericUpDownClearLog.Value);

            this.Settings.HideArrows = this.hideArrowsCheckBox.Checked;

            // Persists all assignments above in one call; if it throws, the window stays open
            // because Close in ButtonOkClick is not reached.
            this.Settings.Save();
        }

        /// <summary>
        /// Validates the values entered by user.
        /// </summary>
        /// <returns>True if the settings are valid; otherwise false.</returns>
        private bool ValidateSettings()
        {
            try 
            {
                // int.Parse throws FormatException for text such as "abc" or an empty box, and
                // OverflowException beyond the int range. Zero or a negative number is turned into
                // an exception as well, so every failure ends in one catch. For example, "0" fails
                // and "8080" passes.
                if (int.Parse(this.textBoxSyncPort.Text) <= 0)
                {
                    // force catch block
                    throw new Exception();
                }
            }
            catch
            {
                // The message uses the application title as its caption, and returning false keeps
                // the window open for correction.
                MessageBox.Show("Invalid sync server port!", Windows.Application.Title); 
                return (false);
            }

            // Only the port is checked; every other control restricts its own input range.
            return (true);
        }

        /// <summary>
        /// Handles the CheckStateChange event of the verifyAgeCheckBox control.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Instance of the EventArgs class containing the event data.</param>
        private void CheckBoxVerifyAgeCheckStateChanged(object sender, EventArgs e)
        {
            // Enables the age field only while age verification is on.
            this.numericUpDownValidAge.Enabled = this.checkBoxVerifyAge.Checked;
        }

        /// <summary>
        /// Handles the Click event of the buttonCancel control.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Instance of the EventArgs class containing the event data.</param>
        private void ButtonCancelClick(object sender, EventArgs e)
        {
            // Closes without calling SaveSettings, so edits made in the controls are discarded.
            this.Close();
        }

        /// <summary>
        /// Handles the Click event of the buttonOK control.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Instance of the EventArgs class containing the event data.</param>
        private void ButtonOkClick(object sender, EventArgs e)
        {
            // Order matters: validating first guarantees that int.Parse in SaveSettings does not
            // throw on the port.
            if (this.ValidateSettings())
            {
                this.SaveSettings();
                this.Close();
            }
        }

        /// <summary>
        /// Handles the CheckStateChange event of the checkBoxMultiScanEnabled control.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Instance of the EventArgs class containing the event data.</param>
        private void CheckBoxMultiScanEnabledCheckStateChanged(object sender, EventArgs e)
        {
            // Enables the hour field only while multi scan alerts are on.
            this.numericUpDownMultiScanHours.Enabled = this.checkBoxMultiScanEnabled.Checked;
        }

        /// <summary>
        /// Handles the CheckStateChange event of the checkBoxRawLogEnabled control.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Instance of the EventArgs class containing the event data.</param>
        private void CheckBoxRawLogEnabledCheckStateChanged(object sender, EventArgs e)
        {
            // The folder button is usable only while raw logging is checked.
            buttonOpenRawLogFolder.Enabled = checkBoxRawLogEnabled.Checked;
        }

        /// <summary>
        /// Handles the Click event of the buttonOpenRawLogFolder control.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Instance of the EventArgs class containing the event data.</param>
        private void ButtonOpenRawLogFolderClick(object sender, EventArgs e)
        {
            // The path is passed to explorer.exe as its argument, so Explorer opens that folder.
            string path = Data.Application.GetRawLogPath();
            string error = null;

            try
            {
                // UseShellExecute asks the shell to start the program by name, without a full
                // path.
                ProcessStartInfo processStartInfo = new ProcessStartInfo
                {
                    FileName = "explorer.exe",
                    Arguments = path,
                    UseShellExecute = true
                };

                Process.Start(processStartInfo);
            }
            catch (Win32Exception ex)
            {
                // A Win32Exception adds its error code and native error code to the message.
                error = ex.Message + Environment.NewLine +
                    "Error code: " + ex.ErrorCode + Environment.NewLine +
                    "Native error code: " + ex.NativeErrorCode;
            }
            catch (Exception ex)
            {
                // Any other exception contributes only its message text.
                error = ex.Message;
            }

            // error stays null only when Process.Start returned without throwing.
            if (error != null)
            {
                MessageBox.Show("Cannot open " + path + Environment.NewLine + error,
                    "Link openning error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Handles the Click event of the Verify control.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Instance of the EventArgs class containing the event data.</param>
        private void BtnVerifyClick(object sender, EventArgs e)
        {
            // Disabling the button prevents a second click while the call is in progress.
            this.btnVerify.Enabled = false;
            this.lblVerifyStatus.Visible = true;
            // Lets the disabled button and the status label repaint before the blocking service
            // call freezes the UI thread.
            Windows.Application.DoEvents();
            string rv;

            // Transport security mode requires the endpoint to be reached over HTTPS.
            BasicHttpBinding binding = new BasicHttpBinding(BasicHttpSecurityMode.Transport);
            EndpointAddress endpointAddress = new EndpointAddress("https://mail-service.example/ws/SendeMailService.svc");
            SendEmailServiceClient proxy = new SendEmailServiceClient(binding, endpointAddress);

            try
            {
                // The call is synchronous, and the service's returned string becomes the text
                // shown to the user.
                rv = proxy.VerifySettigns(this.txtCustomer.Text, this.txtPassword.Text);
            }
            catch (Exception)
            {
                // Any failure, such as no network or a TLS or SOAP fault, is collapsed into this
                // one fixed message.
                rv = "There was an error calling web service";
            }

            // Restores the controls on both the success and failure paths before the result is
            // shown.
            this.btnVerify.Enabled = true;
            this.lblVerifyStatus.Visible = false;

            // Shows the result without a caption, whether it is the service's answer or the error
            // text.
            MessageBox.Show(rv);
        }

        /// <summary>
        /// Handles the CheckStateChange event of the checkBoxClearLog control
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Instance of the EventArgs class containing the event data.</param>
        private void checkBoxClearLog_CheckStateChanged(object sender, EventArgs e)
        {
            // Enables the day count only while clearing old records is on.
            this.numericUpDownClearLog.Enabled = checkBoxClearLog.Checked;
        }

        /// <summary>
        /// Handles the CheckStateChange event of the checkBoxHideScan control
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Instance of the EventArgs class containing the event data.</param>
        private void checkBoxHideScan_CheckStateChanged(object sender, EventArgs e)
        {
            // Enables the seconds field only while hiding scans is on.
            this.numericHideScanSeconds.Enabled = checkBoxHideScan.Checked;
        }
    }
}
