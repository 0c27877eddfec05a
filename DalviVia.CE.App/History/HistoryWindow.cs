/*
 * Shows the scan history as a paged grid of FetchingCount rows, read from HistoryRepository
 * through an optional search filter. The user can page through it, filter it, clear it, export it
 * to CSV, and edit a row's comments, group or picture. The paging buttons and the filter change
 * _position, and then UpdateGrid fetches that page and the total count and resets the navigation
 * controls. Each context-menu action reads the selected row again by fetching a one-row table at
 * _position plus the grid's current row index. Export reads the rows one at a time through the
 * repository's GetRow and appends them to a CSV file named from the current time.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using DalviVia.CE.App.Camera;
using DalviVia.CE.App.Configuration;
using DalviVia.CE.App.Core;
using DalviVia.CE.App.Data;
using DalviVia.CE.App.Groups;
using DalviVia.CE.App.Scan;
using DalviVia.CE.App.Properties;
using DalviVia.CE.Data;
using DalviVia.CE.Windows;
using DalviVia.CE.Windows.Forms;
using Image = System.Drawing.Image;
using Color = System.Drawing.Color;

namespace DalviVia.CE.App.History
{
	internal class HistoryWindow : LayoutWindow
	{
		#region Imports

		/// <summary>
		/// Sequential layout keeps the field order the native gesture call expects. On a 32-bit
		/// device the five fields total 20 bytes, which is the value dataGridHistory_MouseDown puts
		/// in cbSize.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct SHRGINFO
		{
			public int cbSize;
			public IntPtr hwndClient;
			public int ptDownx;
			public int ptDowny;
			public int dwFlags;
		}

		/// <summary>
		/// dataGridHistory_MouseDown compares this call's result with 1000 to decide whether the
		/// next mouse-up opens the grid's context menu.
		/// </summary>
		[DllImport("aygshell.dll")]
		private static extern int SHRecognizeGesture(ref SHRGINFO shrg);
	
		#endregion

		/// <summary>
		/// Rows per page. It is also the divisor GetFetchPosition uses to turn row counts into page
		/// numbers for labelPosition.
		/// </summary>
		private const int FetchingCount = 20;

		#region Designer Generated

		private DataGrid dataGridHistory;

		private BindingSource bindingSourceHistory;
		private IContainer components;
		private DataGridTableStyle styleHistory;
		private DataGridTextBoxColumn colID;
		private DataGridTextBoxColumn colScanTime;
		private DataGridTextBoxColumn colExpirationTime;
		private DataGridTextBoxColumn colFullName;
		private DataGridTextBoxColumn colBirthDate;
		private DataGridTextBoxColumn colAge;
		private DataGridTextBoxColumn colState;
		private DataGridTextBoxColumn colPostalCode;
		private DataGridTextBoxColumn colCity;
		private DataGridTextBoxColumn colAddress;
		private DataGridTextBoxColumn colGender;
		private Button buttonSelectPeriod;
		private Button buttonExport;
		private DalviVia.CE.Windows.Controls.ImageTextButton buttonClear;
		private DalviVia.CE.Windows.Controls.ImageTextButton buttonClose;
		private DataGridTextBoxColumn colGroupName;
		private DataGridTextBoxColumn colDateAssigned;
		private DataGridTextBoxColumn colGroupComment;
		private DataGridTextBoxColumn colPhone;
		private DataGridTextBoxColumn colEmail;
		private DataGridTextBoxColumn colComments;

		private Panel panelNavigate;
		private Label labelPosition;
		private Button buttonLast;
		private Button buttonNext;
		private Button buttonPrev;
		private Button buttonFirst;
		private ContextMenu contextMenuGrid;
		private MenuItem menuItemGroup;
		private MenuItem menuItemComments;
		private MenuItem menuItemPicture;
		private DataGridTextBoxColumn colFile;
		private DataGridTextBoxColumn colSingFile;
		private Button buttonSearch;

		#endregion

		#region DesignerGenerated

		/// <summary>
		/// Builds the grid and its column styles, each mapped to a History table column, plus the
		/// header buttons and the navigation panel, which starts hidden. colFile and colSingFile
		/// have width 0, so the picture and signature file names stay in the bound data without
		/// being shown.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.bindingSourceHistory = new System.Windows.Forms.BindingSource(this.components);
			this.dataGridHistory = new System.Windows.Forms.DataGrid();
			this.contextMenuGrid = new System.Windows.Forms.ContextMenu();
			this.menuItemGroup = new System.Windows.Forms.MenuItem();
			this.menuItemComments = new System.Windows.Forms.MenuItem();
			this.menuItemPicture = new System.Windows.Forms.MenuItem();
			this.styleHistory = new System.Windows.Forms.DataGridTableStyle();
			this.colID = new System.Windows.Forms.DataGridTextBoxColumn();
			this.colScanTime = new System.Windows.Forms.DataGridTextBoxColumn();
			this.colExpirationTime = new System.Windows.Forms.DataGridTextBoxColumn();
			this.colFullName = new System.Windows.Forms.DataGridTextBoxColumn();
			this.colBirthDate = new System.Windows.Forms.DataGridTextBoxColumn();
			this.colAge = new System.Windows.Forms.DataGridTextBoxColumn();
			this.colState = new System.Windows.Forms.DataGridTextBoxColumn();
			this.colPostalCode = new System.Windows.Forms.DataGridTextBoxColumn();
			this.colCity = new System.Windows.Forms.DataGridTextBoxColumn();
			this.colAddress = new System.Windows.Forms.DataGridTextBoxColumn();
			this.colGender = new System.Windows.Forms.DataGridTextBoxColumn();
			this.colGroupName = new System.Windows.Forms.DataGridTextBoxColumn();
			this.colDateAssigned = new System.Windows.Forms.DataGridTextBoxColumn();
			this.colGroupComment = new System.Windows.Forms.DataGridTextBoxColumn();
			this.colPhone = new System.Windows.Forms.DataGridTextBoxColumn();
			this.colEmail = new System.Windows.Forms.DataGridTextBoxColumn();
			this.colComments = new System.Windows.Forms.DataGridTextBoxColumn();
			this.colFile = new System.Windows.Forms.DataGridTextBoxColumn();
			this.colSingFile = new System.Windows.Forms.DataGridTextBoxColumn();
			this.buttonSelectPeriod = new System.Windows.Forms.Button();
			this.buttonExport = new System.Windows.Forms.Button();
			this.buttonClear = new DalviVia.CE.Windows.Controls.ImageTextButton();
			this.buttonClose = new DalviVia.CE.Windows.Controls.ImageTextButton();
			this.panelNavigate = new System.Windows.Forms.Panel();
			this.labelPosition = new System.Windows.Forms.Label();
			this.buttonNext = new System.Windows.Forms.Button();
			this.buttonLast = new System.Windows.Forms.Button();
			this.buttonPrev = new System.Windows.Forms.Button();
			this.buttonFirst = new System.Windows.Forms.Button();
			this.buttonSearch = new System.Windows.Forms.Button();
			this.panelControl.SuspendLayout();
			this.panelHeader.SuspendLayout();
			this.panelContent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.bindingSourceHistory)).BeginInit();
			this.panelNavigate.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelControl
			// 
			this.panelControl.Controls.Add(this.buttonClose);
			this.panelControl.Controls.Add(this.buttonClear);
			this.panelControl.Location = new System.Drawing.Point(0, 235);
			this.panelControl.Size = new System.Drawing.Size(256, 50);
			// 
			// panelHeader
			// 
			this.panelHeader.Controls.Add(this.buttonSearch);
			this.panelHeader.Controls.Add(this.buttonExport);
			this.panelHeader.Controls.Add(this.buttonSelectPeriod);
			this.panelHeader.Size = new System.Drawing.Size(256, 31);
			// 
			// panelContent
			// 
			this.panelContent.Controls.Add(this.dataGridHistory);
			this.panelContent.Controls.Add(this.panelNavigate);
			this.panelContent.Location = new System.Drawing.Point(0, 31);
			this.panelContent.Size = new System.Drawing.Size(256, 204);
			// 
			// bindingSourceHistory
			// 
			this.bindingSourceHistory.DataSource = typeof(HistoryDataSet.HistoryDataTable);
			// 
			// dataGridHistory
			// 
			this.dataGridHistory.BackgroundColor = System.Drawing.Color.FromArgb(128, 128, 128);
			this.dataGridHistory.ContextMenu = this.contextMenuGrid;
			this.dataGridHistory.DataSource = this.bindingSourceHistory;
			this.dataGridHistory.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGridHistory.Location = new System.Drawing.Point(0, 22);
			this.dataGridHistory.Name = "dataGridHistory";
			this.dataGridHistory.RowHeadersVisible = false;
			this.dataGridHistory.Size = new System.Drawing.Size(256, 182);
			this.dataGridHistory.TabIndex = 1;
			this.dataGridHistory.TableStyles.Add(this.styleHistory);
			this.dataGridHistory.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dataGridHistory_MouseUp);
			this.dataGridHistory.CurrentCellChanged += new System.EventHandler(this.dataGridHistory_CurrentCellChanged);
			this.dataGridHistory.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGridHistory_MouseDown);
			this.dataGridHistory.Click += new System.EventHandler(this.dataGridHistory_Click);
			// 
			// contextMenuGrid
			// 
			this.contextMenuGrid.MenuItems.Add(this.menuItemGroup);
			this.contextMenuGrid.MenuItems.Add(this.menuItemComments);
		    this.contextMenuGrid.MenuItems.Add(this.menuItemPicture);
			// 
			// menuItemGroup
			// 
			this.menuItemGroup.Text = "Group";
			this.menuItemGroup.Click += new System.EventHandler(this.menuItemGroup_Click);
			// 
			// menuItemComments
			// 
			this.menuItemComments.Text = "Comments";
			this.menuItemComments.Click += new System.EventHandler(this.menuItemComments_Click);
			// 
			// menuItemPicture
			// 
			this.menuItemPicture.Text = "Picture";
			this.menuItemPicture.Click += new System.EventHandler(this.menuItemPicture_Click);
			// 
			// styleHistory
			// 
			this.styleHistory.GridColumnStyles.Add(this.colID);
			this.styleHistory.GridColumnStyles.Add(this.colScanTime);
			this.styleHistory.GridColumnStyles.Add(this.colExpirationTime);
			this.styleHistory.GridColumnStyles.Add(this.colFullName);
			this.styleHistory.GridColumnStyles.Add(this.colBirthDate);
			this.styleHistory.GridColumnStyles.Add(this.colAge);
			this.styleHistory.GridColumnStyles.Add(this.colState);
			this.styleHistory.GridColumnStyles.Add(this.colPostalCode);
			this.styleHistory.GridColumnStyles.Add(this.colCity);
			this.styleHistory.GridColumnStyles.Add(this.colAddress);
			this.styleHistory.GridColumnStyles.Add(this.colGender);
            this.styleHistory.GridColumnStyles.Add(this.colGroupName);
            this.styleHistory.GridColumnStyles.Add(this.colDateAssigned);
            this.styleHistory.GridColumnStyles.Add(this.colGroupComment);
            this.styleHistory.GridColumnStyles.Add(this.colPhone);
            this.styleHistory.GridColumnStyles.Add(this.colEmail);
            this.styleHistory.GridColumnStyles.Add(this.colComments);
			this.styleHistory.GridColumnStyles.Add(this.colFile);
			this.styleHistory.GridColumnStyles.Add(this.colSingFile);
			this.styleHistory.MappingName = "History";
			// 
			// colID
			// 
			this.colID.Format = "";
			this.colID.FormatInfo = null;
			this.colID.HeaderText = "ID";
			this.colID.MappingName = "Number";
			this.colID.Width = 70;
			// 
			// colScanTime
			// 
			this.colScanTime.Format = "MM/dd/yyyy H:mm";
			this.colScanTime.FormatInfo = null;
			this.colScanTime.HeaderText = "Scan Time";
			this.colScanTime.MappingName = "Time";
			this.colScanTime.Width = 100;
			// 
			// colExpirationTime
			// 
			this.colExpirationTime.Format = "MM/dd/yyyy";
			this.colExpirationTime.FormatInfo = null;
			this.colExpirationTime.HeaderText = "Expiration Time";
			this.colExpirationTime.MappingName = "ExpirationDate";
			this.colExpirationTime.Width = 70;
			// 
			// colFullName
			// 
			this.colFullName.Format = "";
			this.colFullName.FormatInfo = null;
			this.colFullName.HeaderText = "Full Name";
			this.colFullName.MappingName = "FullName";
			this.colFullName.Width = 70;
			// 
			// colBirthDate
			// 
			this.colBirthDate.Format = "MM/dd/yyyy";
			this.colBirthDate.FormatInfo = null;
			this.colBirthDate.HeaderText = "Birth Date";
			this.colBirthDate.MappingName = "BirthDate";
			this.colBirthDate.Width = 70;
			// 
			// colAge
			// 
			this.colAge.Format = "";
			this.colAge.FormatInfo = null;
			this.colAge.HeaderText = "Age";
			this.colAge.MappingName = "Age";
			this.colAge.Width = 30;
			// 
			// colState
			// 
			this.colState.Format = "";
			this.colState.FormatInfo = null;
			this.colState.HeaderText = "State";
			this.colState.MappingName = "JurisdictionCode";
			// 
			// colPostalCode
			// 
			this.colPostalCode.Format = "";
			this.colPostalCode.FormatInfo = null;
			this.colPostalCode.HeaderText = "Postal Code";
			this.colPostalCode.MappingName = "PostalCode";
			this.colPostalCode.Width = 70;
			// 
			// colCity
			// 
			this.colCity.Format = "";
			this.colCity.FormatInfo = null;
			this.colCity.HeaderText = "City";
			this.colCity.MappingName = "City";
			// 
			// colAddress
			// 
			this.colAddress.Format = "";
			this.colAddress.FormatInfo = null;
			this.colAddress.HeaderText = "Address";
			this.colAddress.MappingName = "Address";
			this.colAddress.Width = 70;
			// 
			// colGender
			// 
			this.colGender.Format = "";
			this.colGender.FormatInfo = null;
			this.colGender.HeaderText = "Gender";
			this.colGender.MappingName = "Gender";
			// 
			// colGroupName
			// 
			this.colGroupName.Format = "";
			this.colGroupName.FormatInfo = null;
			this.colGroupName.HeaderText = "Group Name";
			this.colGroupName.MappingName = "GroupName";
			this.colGroupName.NullText = "";
			this.colGroupName.Width = 100;
			// 
			// colDateAssigned
			// 
			this.colDateAssigned.Format = "";
			this.colDateAssigned.FormatInfo = null;
			this.colDateAssigned.HeaderText = "Date Assigned";
			this.colDateAssigned.MappingName = "DateAssigned";
			this.colDateAssigned.NullText = "";
			this.colDateAssigned.Width = 100;
			// 
			// colGroupComment
			// 
			this.colGroupComment.Format = "";
			this.colGroupComment.FormatInfo = null;
			this.colGroupComment.HeaderText = "Group Comment";
			this.colGroupComment.MappingName = "GroupComment";
			this.colGroupComment.NullText = "";
			this.colGroupComment.Width = 80;
			// 
			// colPhone
			// 
			this.colPhone.Format = "";
			this.colPhone.FormatInfo = null;
			this.colPhone.HeaderText = "Phone #";
			this.colPhone.MappingName = "Phone";
			this.colPhone.NullText = "";
			this.colPhone.Width = 80;
			// 
			// colEmail
			// 
			this.colEmail.Format = "";
			this.colEmail.FormatInfo = null;
			this.colEmail.HeaderText = "E-mail";
			this.colEmail.MappingName = "Email";
			this.colEmail.NullText = "";
			this.colEmail.Width = 80;
			// 
			// colComments
			// 
			this.colComments.Format = "";
			this.colComments.FormatInfo = null;
			this.colComments.HeaderText = "Comments";
			this.colComments.MappingName = "Comments";
			this.colComments.NullText = "";
			this.colComments.Width = 80;
			// 
			// colFile
			// 
			this.colFile.Format = "";
			this.colFile.FormatInfo = null;
			this.colFile.HeaderText = "PictureFileName";
			this.colFile.MappingName = "PictureFileName";
			this.colFile.NullText = "";
			this.colFile.Width = 0;
			// 
			// colSingFile
			// 
			this.colSingFile.Format = "";
			this.colSingFile.FormatInfo = null;
			this.colSingFile.HeaderText = "SignatureFileName";
			this.colSingFile.MappingName = "SignatureFileName";
			this.colSingFile.NullText = "";
			this.colSingFile.Width = 0;
			// 
			// buttonSelectPeriod
			// 
			this.buttonSelectPeriod.Location = new System.Drawing.Point(0, 0);
			this.buttonSelectPeriod.Name = "buttonSelectPeriod";
			this.buttonSelectPeriod.Size = new System.Drawing.Size(95, 31);
			this.buttonSelectPeriod.TabIndex = 0;
			this.buttonSelectPeriod.Text = "Select Period";
			this.buttonSelectPeriod.Click += new System.EventHandler(this.buttonSelectPeriod_Click);
			// 
			// buttonExport
			// 
			this.buttonExport.Location = new System.Drawing.Point(95, 0);
			this.buttonExport.Name = "buttonExport";
			this.buttonExport.Size = new System.Drawing.Size(70, 31);
			this.buttonExport.TabIndex = 1;
			this.buttonExport.Text = "Export";
			this.buttonExport.Click += new System.EventHandler(this.buttonExport_Click);
			// 
			// buttonClear
			// 
			this.buttonClear.Dock = System.Windows.Forms.DockStyle.Left;
			this.buttonClear.IsTextUnderImage = false;
			this.buttonClear.Location = new System.Drawing.Point(0, 0);
			this.buttonClear.Name = "buttonClear";
			this.buttonClear.Size = new System.Drawing.Size(100, 50);
			this.buttonClear.TabIndex = 0;
			this.buttonClear.Text = "Clear";
			this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
			// 
			// buttonClose
			// 
			this.buttonClose.Dock = System.Windows.Forms.DockStyle.Right;
			this.buttonClose.IsTextUnderImage = false;
			this.buttonClose.Location = new System.Drawing.Point(156, 0);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(100, 50);
			this.buttonClose.TabIndex = 1;
			this.buttonClose.Text = "Close";
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// panelNavigate
			// 
			this.panelNavigate.Controls.Add(this.labelPosition);
			this.panelNavigate.Controls.Add(this.buttonNext);
			this.panelNavigate.Controls.Add(this.buttonLast);
			this.panelNavigate.Controls.Add(this.buttonPrev);
			this.panelNavigate.Controls.Add(this.buttonFirst);
			this.panelNavigate.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelNavigate.Location = new System.Drawing.Point(0, 0);
			this.panelNavigate.Name = "panelNavigate";
			this.panelNavigate.Size = new System.Drawing.Size(256, 22);
			this.panelNavigate.Visible = false;
			// 
			// labelPosition
			// 
			this.labelPosition.BackColor = System.Drawing.SystemColors.Window;
			this.labelPosition.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelPosition.Location = new System.Drawing.Point(80, 0);
			this.labelPosition.Name = "labelPosition";
			this.labelPosition.Size = new System.Drawing.Size(96, 22);
			this.labelPosition.Text = "0/0";
			this.labelPosition.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// buttonNext
			// 
			this.buttonNext.Dock = System.Windows.Forms.DockStyle.Right;
			this.buttonNext.Enabled = false;
			this.buttonNext.Location = new System.Drawing.Point(176, 0);
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.Size = new System.Drawing.Size(40, 22);
			this.buttonNext.TabIndex = 2;
			this.buttonNext.Text = ">";
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
			// 
			// buttonLast
			// 
			this.buttonLast.Dock = System.Windows.Forms.DockStyle.Right;
			this.buttonLast.Enabled = false;
			this.buttonLast.Location = new System.Drawing.Point(216, 0);
			this.buttonLast.Name = "buttonLast";
			this.buttonLast.Size = new System.Drawing.Size(40, 22);
			this.buttonLast.TabIndex = 3;
			this.buttonLast.Text = ">>";
			this.buttonLast.Click += new System.EventHandler(this.buttonLast_Click);
			// 
			// buttonPrev
			// 
			this.buttonPrev.Dock = System.Windows.Forms.DockStyle.Left;
			this.buttonPrev.Enabled = false;
			this.buttonPrev.Location = new System.Drawing.Point(40, 0);
			this.buttonPrev.Name = "buttonPrev";
			this.buttonPrev.Size = new System.Drawing.Size(40, 22);
			this.buttonPrev.TabIndex = 1;
			this.buttonPrev.Text = "<";
			this.buttonPrev.Click += new System.EventHandler(this.buttonPrev_Click);
			// 
			// buttonFirst
			// 
			this.buttonFirst.Dock = System.Windows.Forms.DockStyle.Left;
			this.buttonFirst.Enabled = false;
			this.buttonFirst.Location = new System.Drawing.Point(0, 0);
			this.buttonFirst.Name = "buttonFirst";
			this.buttonFirst.Size = new System.Drawing.Size(40, 22);
			this.buttonFirst.TabIndex = 0;
			this.buttonFirst.Text = "<<";
			this.buttonFirst.Click += new System.EventHandler(this.buttonFirst_Click);
			// 
			// buttonSearch
			// 
			this.buttonSearch.Location = new System.Drawing.Point(165, 0);
			this.buttonSearch.Name = "buttonSearch";
			this.buttonSearch.Size = new System.Drawing.Size(70, 31);
			this.buttonSearch.TabIndex = 2;
			this.buttonSearch.Text = "Filter";
			this.buttonSearch.Click += new System.EventHandler(this.buttonSearch_Click);
			// 
			// HistoryWindow
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "HistoryWindow";
			this.Size = new System.Drawing.Size(256, 285);
			this.panelControl.ResumeLayout(false);
			this.panelHeader.ResumeLayout(false);
			this.panelContent.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.bindingSourceHistory)).EndInit();
			this.panelNavigate.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion DesignerGenerated

		/// <summary>
		/// Supplies MaxExportStringsNum, the batch size Export uses between file writes.
		/// </summary>
		public DalviVia.CE.App.Data.Settings Settings
		{
			get { return DalviVia.CE.App.Data.Settings.Instance; }
		}

		/// <summary>
		/// Filter text passed to every count, page fetch and export read; an empty string means no
		/// filter. buttonSearch_Click switches it on and off.
		/// </summary>
		private string SearchString { get; set; }

		public HistoryRepository HistoryRepository
		{
			get { return HistoryRepository.Instance; }
		}

		/// <summary>
		/// Resolved on every access and null when there is no service locator. buttonClear_Click
		/// uses the null case to do nothing.
		/// </summary>
		public ICardRepository Repository
		{
			get { return ServiceLocator != null ? ServiceLocator.Resolve<ICardRepository>() : null; }
		}

		/// <summary>
		/// Hides the phone, e-mail and comments columns by setting their widths to 0 when the
		/// comments feature is off. It also disables the Picture menu item unless the license
		/// edition is "Plus". SearchString starts empty so the first fetch in OnShown is
		/// unfiltered.
		/// </summary>
		public HistoryWindow(DalviVia.CE.Windows.IoC.IServiceLocator serviceLocator, DalviVia.CE.Windows.Window next)
			: base(serviceLocator, next)
		{
			InitializeComponent();

			buttonClear.Image = Resources.clear_32;
            buttonClear.DisableImage = Resources.clear_32;
		    buttonClear.Text = "Clear";

			buttonClose.Image = Resources.close_32;
		    buttonClose.DisableImage = Resources.close_32;
		    buttonClose.Text = "Close";

            IConfiguration configuration = ConfigurationManager.Open();
            if (!configuration.UseScanCommentsFeature)
            {
                colPhone.Width = 0;
                colEmail.Width = 0;
                colComments.Width = 0;
            }

            if (LicenseManager.License.Edition != "Plus")
            {
                menuItemPicture.Enabled = false;
            }

		    ShowContextMenu = false;
		    SearchString = string.Empty;

		}

		/// <summary>
		/// Every time the window is shown it goes back to the first page and reloads.
		/// </summary>
		protected override void OnShown()
		{
			base.OnShown();

			_position = 0;
			_count = 0;
			UpdateGrid();
		}

		/// <summary>
		/// Disables the window and calls DoEvents so the wait form paints before the fetch blocks.
		/// The finally block refreshes navigation from the last known _count even if the fetch
		/// throws. Example: with _count 45 and _position 20, endPosition is 39, the label reads
		/// "2/3", and every button is enabled because 20 &gt; 0 and 20 &lt; 45 - 20.
		/// </summary>
		private void UpdateGrid()
		{
			Enabled = false;

			WaitForm wait = new WaitForm
			{
                Status = "Fetching ..."
			};
			wait.Show();
			DalviVia.CE.Windows.Application.DoEvents();

			try
			{
                dataGridHistory.DataSource = GetViewDataTable();
                _count = GetCount();
            }
			finally
		    {
                panelNavigate.Visible = _count > FetchingCount;
			    int endPosition = _position + FetchingCount - 1;
			    labelPosition.Text = string.Format("{0}/{1}", GetFetchPosition(endPosition), GetFetchPosition(_count));
			    buttonFirst.Enabled = _position > 0;
			    buttonPrev.Enabled = _position > 0;
			    buttonNext.Enabled = _position < _count - FetchingCount;
			    buttonLast.Enabled = _position < _count - FetchingCount;

                wait.Close();
				Enabled = true;
			}
		}

		/// <summary>
		/// Ceiling division by FetchingCount: 40 gives 2, 41 gives 3, and 0 gives 0.
		/// </summary>
		private int GetFetchPosition(int position)
		{
			int fetchPosition = position/FetchingCount;
			int mod = position%FetchingCount;
			if (mod > 0)
				fetchPosition++;
			return fetchPosition;
		}

		private void buttonClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// The confirmation defaults to No. After the repository is cleared, the scan provider's
		/// iterator is reset and the grid reloads.
		/// </summary>
		private void buttonClear_Click(object sender, EventArgs e)
		{
		    if (Repository == null)
		    {
		        return;
		    }

			if (MessageBox.Show("Are you sure you want to clear all history?",
				"Clear history",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
			{
			    return;
			}

			Repository.Clear();
		    IScanIterator it = ServiceLocator.Resolve<Core.Providers.IScanProvider>();
		    if (it != null) it.Reset();
		    UpdateGrid();
		}

		private void buttonSelectPeriod_Click(object sender, EventArgs e)
		{
			// Opens the period picker with this window passed as its next window.
			SelectPeriodWindow window = new SelectPeriodWindow(ServiceLocator, this);
			window.Show();
		}

		private void buttonExport_Click(object sender, EventArgs e)
		{
			Export();
		}

		/// <summary>
		/// Disables the window and shows progress in the wait form. Any failure, including a
		/// rethrown fetch error, ends in the catch block, which logs it and shows the failure
		/// message. The finally block always closes the wait form and re-enables the window.
		/// </summary>
		private void Export()
		{
			Enabled = false;

            WaitForm wait = new WaitForm();
            wait.Status = "Export ...";
            wait.Show();
			DalviVia.CE.Windows.Application.DoEvents();
			try
			{
                HistoryRepository repo = HistoryRepository;
                if (repo == null)
                {
                    return;
                }

                // The export walks rows one at a time through GetRow with the current filter. It
                // stops early if GetRow returns null, and a fetch error ends it with the failure
                // message.
                int count = repo.HistoryAdapter.Count(SearchString);
                // A zero or negative count reports an empty history and creates no file.
                if (count <= 0)
                {
                    MessageWindow.Show(this, "History is empty");
                    return;
                }

                int processed = 0;
                DateTime now = DateTime.Now;
                // The name comes from the current local time down to the second and is placed in
                // the application's export folder.
                string filename = string.Format("{0:yyMMdd-HHmmss}.csv", now);
                filename = Path.Combine(DalviVia.CE.App.Data.Application.GetExportPath(), filename);
                StringBuilder sb = new StringBuilder();

                // The header is written into the first batch, ahead of the first row.
                sb.Append(new HistoryDataSet.HistoryDataTable().GetExportHeaderString());

				while (processed < count)
				{
					HistoryDataSet.HistoryRow row;

					try
					{
					    row = repo.GetRow(SearchString);
                        if (row == null) break;
					}
					catch (Exception ex)
					{
						Log.Error("History table fetching was failed.", ex);
						// Rethrown so the outer catch stops the export and shows the failure
						// message.
						throw;
					}

                    // Each row gets the same ApplySecurity treatment that the grid's page tables
                    // get before display.
                    row.ApplySecurity();
				    sb.AppendLine(row.GetExportString());

                    // processed is tested before it is incremented, so the first flush happens
                    // right after the first row (header plus one row). After that it flushes every
                    // MaxExportStringsNum rows: with 100, after rows 1, 101, 201 and so on. A
                    // value of 0 makes the modulo throw, which ends in the failure message.
                    if (processed % Settings.MaxExportStringsNum == 0)
                    {
                        FlushExportString(filename, sb.ToString());
                        sb = new StringBuilder();
                    }

                    processed++;
                    // Progress is capped at 100 percent and shown with one decimal place.
                    double percent = processed * 100d / count;
                    if (percent > 100) percent = 100;
                    wait.Status = "Export " + percent.ToString("0.0")+"%";
					DalviVia.CE.Windows.Application.DoEvents();
				}

                // Writes the rows left over since the last batch flush.
                if (sb.Length > 0)
                {
                    FlushExportString(filename, sb.ToString());
                }

                MessageWindow.Show(this, "History was exported successfully to" + Environment.NewLine + filename);
			}
			catch (Exception ex)
			{
                MessageWindow.Show(this, "Export was failed." + Environment.NewLine + "For more information see application log.");
                Log.Error("Export to CSV was failed.", ex);
			}
			finally
			{
				wait.Close();
				Enabled = true;
			}
		}


        /// <summary>
        /// AppendText creates the file if it is missing and appends otherwise, so each batch opens,
        /// writes and closes the file on its own.
        /// </summary>
        private static void FlushExportString(string filename, string exportString)
        {
            using (StreamWriter writer = File.AppendText(filename))
            {
                writer.AutoFlush = false;
                writer.Write(exportString);
                writer.Flush();
                writer.Close();
            }
        }

		/// <summary>
		/// Fetches the current page at _position.
		/// </summary>
		private DataTable GetViewDataTable()
		{
			return GetViewDataTable(_position, FetchingCount);
		}

		private int GetCount()
		{
			// Uses the same filter as the page fetch, so the page count matches the rows shown.
			int count = HistoryRepository.HistoryAdapter.Count(SearchString);
			return count;
		}

		/// <summary>
		/// Fetch errors are logged and swallowed, and the method then returns null. UpdateGrid
		/// binds that null to the grid, and the row actions treat it as nothing selected.
		/// </summary>
		private DataTable GetViewDataTable(int position, int fetchingCount)
		{
		    HistoryDataSet.HistoryDataTable table = null;
			try
			{
                HistoryRepository repo = HistoryRepository;
                if (repo != null)
                {
                    table = repo.Get(position, fetchingCount, SearchString);
                }
			}
			catch (Exception ex)
			{
				Log.Error("History table fetching was failed.", ex);
			}
            if (table == null) return null;
            table.ApplySecurity();
            return table;
		}

		/// <summary>
		/// Zero-based index of the first row on the current page.
		/// </summary>
		private int _position;
		/// <summary>
		/// Total number of rows matching the filter, as of the last UpdateGrid.
		/// </summary>
		private int _count;

		private void buttonFirst_Click(object sender, EventArgs e)
		{
			_position = 0;
			UpdateGrid();
		}

		private void buttonPrev_Click(object sender, EventArgs e)
		{
			// Clamped at 0 so going back from a partial offset lands on the first row.
			_position -= FetchingCount;
			if (_position < 0) _position = 0;
			UpdateGrid();
		}

		private void buttonLast_Click(object sender, EventArgs e)
		{
			// Aligns the last page to a full page: with _count 45 the position becomes 25, and the
			// label reads "3/3".
			_position = _count - FetchingCount;
			if (_position < 0) _position = 0;
			UpdateGrid();
		}

		private void buttonNext_Click(object sender, EventArgs e)
		{
			_position += FetchingCount;
			// Steps back if the move passed the end. With _count 40 and _position 20, 40 >= 40, so
			// the position stays at 20.
			if (_position >= _count) _position -= FetchingCount;
			UpdateGrid();
		}

        /// <summary>
        /// Re-reads the selected row to get its Number and Time, then loads the full records whose
        /// time lies between that same time on both bounds. The Comments of the first match are
        /// edited in a maximized dialog, saved through the adapter, and the grid reloads.
        /// </summary>
        private void menuItemComments_Click(object sender, EventArgs e)
        {
            try
            {
                int rowIndex = dataGridHistory.CurrentRowIndex;
                // Row indexes above FetchingCount are ignored.
                if (rowIndex < 0 || rowIndex > FetchingCount) return;
                DataTable table = GetViewDataTable(_position + rowIndex, 1);
                if ((table == null) || (table.Rows.Count < 1)) return;
                using (SimpleCommentForm commentForm = new SimpleCommentForm())
                {
                    DateTime dateTime = Convert.ToDateTime(table.Rows[0]["Time"]);
                    var rows = HistoryRepository.HistoryAdapter.GetLastDataByNumberAndTimeConstraints(
                        Convert.ToString(table.Rows[0]["Number"]), dateTime, dateTime);
                    commentForm.Comments = rows[0].IsCommentsNull() ? null : rows[0].Comments;
                    commentForm.WindowState = FormWindowState.Maximized;
                    var dialogResult = commentForm.ShowDialog();
                    if (dialogResult == DialogResult.OK)
                    {
                        rows[0].Comments = commentForm.Comments;
                        if (Repository != null) HistoryRepository.HistoryAdapter.Update(rows[0]);
                        UpdateGrid();
                   }
                }

            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Builds a group member from the selected row's number, name and group, stamped with the
        /// current time, and hands it to the group window.
        /// </summary>
        private void menuItemGroup_Click(object sender, EventArgs e)
        {
            try
            {
                int rowIndex = dataGridHistory.CurrentRowIndex;
                if (rowIndex < 0 || rowIndex > _count) return;
                DataTable table = GetViewDataTable(_position + rowIndex, 1);
                if ((table == null) || (table.Rows.Count < 1)) return;

                GroupMember member = new GroupMember
                {
                    LicenseId = Convert.ToString(table.Rows[0]["Number"]),
                    Name = Convert.ToString(table.Rows[0]["FullName"]),
                    Time = DateTime.Now,
                    GroupName = Convert.ToString(table.Rows[0]["GroupName"])
                };
                SimpleGroupWindow group = new SimpleGroupWindow(ServiceLocator, this);
                group.SetMember(member);
                group.Show();
            }
            catch
            {
                throw;
            }
        }

        private void dataGridHistory_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Set by MouseDown when the gesture is recognized and cleared by MouseUp, which then shows
        /// the menu. It starts false in the constructor.
        /// </summary>
        private bool ShowContextMenu { get; set; }

        /// <summary>
        /// Passes the touch point and the grid's handle to the native gesture call. A result of
        /// 1000 arms the context menu for the next mouse-up.
        /// </summary>
        private void dataGridHistory_MouseDown(object sender, MouseEventArgs e)
        {
            Control ctrl = sender as Control;
            DataGrid.HitTestInfo ht = dataGridHistory.HitTest(e.X, e.Y);
            SHRGINFO shrginfo = new SHRGINFO
                                    {
                                        cbSize = 20,
                                        hwndClient = ctrl.Handle,
                                        dwFlags = 0x3,
                                        ptDownx = e.X,
                                        ptDowny = e.Y
                                    };

            int result = SHRecognizeGesture(ref shrginfo);
            if (result == 1000)
            {
                ShowContextMenu = true;
            }
        }

        /// <summary>
        /// Before showing the menu it enables Picture only when the selected row has a picture file
        /// name; any error while checking disables Picture.
        /// </summary>
        private void dataGridHistory_MouseUp(object sender, MouseEventArgs e)
        {
            if(ShowContextMenu)
            {
                ShowContextMenu = false;
                Point p = new Point(e.X, e.Y);
                
                try
                {
                    int rowIndex = dataGridHistory.CurrentRowIndex;
                    if (rowIndex < 0 || rowIndex > _count) return;
                    DataTable table = GetViewDataTable(_position + rowIndex, 1);
                    if ((table == null) || (table.Rows.Count < 1)) return;

                    
                    // A DBNull value makes this cast throw, which lands in the catch and disables
                    // the Picture item.
                    string pictureFileName = (string)table.Rows[0]["PictureFileName"];

                    if (string.IsNullOrEmpty(pictureFileName))
                    {
                        menuItemPicture.Enabled = false;
                    }
                    else
                    {
                        menuItemPicture.Enabled = true;
                    }


                }
                catch
                {
                    menuItemPicture.Enabled = false;
                }


                contextMenuGrid.Show(dataGridHistory, p);
            }
            
        }

        private void dataGridHistory_CurrentCellChanged(object sender, EventArgs e)
        {


        }

        /// <summary>
        /// Opens the picture viewer for the selected row, passing null when the row has no file
        /// name. Errors are logged and reported instead of being rethrown.
        /// </summary>
        private void menuItemPicture_Click(object sender, EventArgs e)
        {
            try
            {
                using(ImageForm imageForm = new ImageForm())
                {
                    int rowIndex = dataGridHistory.CurrentRowIndex;
                    if (rowIndex < 0 || rowIndex > _count) return;
                    DataTable table = GetViewDataTable(_position + rowIndex, 1);
                    if ((table == null) || (table.Rows.Count < 1)) return;
                    string pictureFileName = (string)table.Rows[0]["PictureFileName"];

                    if (!string.IsNullOrEmpty(pictureFileName))
                    {
                        imageForm.ImageFileName = pictureFileName;
                    }
                    else
                    {
                        imageForm.ImageFileName = null;
                    }

                    imageForm.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                Log.Error("Picture opening was failed.", ex);
                MessageWindow.Show(this, "Picture opening was failed." + Environment.NewLine + "For more information see application log.");
            }
        }

        /// <summary>
        /// Works as a toggle. While a filter is active, a click removes it and reloads. Otherwise
        /// the search dialog opens, and OK applies its text, changes the button label, and returns
        /// to the first page. Cancel leaves the label as "Filter".
        /// </summary>
        private void buttonSearch_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(SearchString))
            {
                buttonSearch.Text = "Filter";
                SearchString = string.Empty;
                UpdateGrid();
                return;
            }
            using (SearchForm sf = new SearchForm(SearchString))
            if (sf.ShowDialog() == DialogResult.OK)
            {
                buttonSearch.Text = "Clear filter";
                SearchString = sf.SearchText;
                _position = 0;
                UpdateGrid();
                return;
            }
            buttonSearch.Text = "Filter";
        }

    }
}
