/*
 * Provides a borderless dialog base with a blue header holding a title, an optional image button
 * and OK and X buttons, above a content panel that subclasses fill. OK consults the overridable
 * ProcessOKClick before closing with DialogResult.OK, and X closes with Cancel, which is also the
 * starting result. On load, unless in the designer or with AutoShowSIP off, it records SIPEnabled,
 * turns it on and moves the input panel to the bottom of the screen. Closing restores the recorded
 * value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DalviVia.CE.Windows.Controls;
using Microsoft.WindowsCE.Forms;
using DalviVia.CE.Win32.Interop;
using System.Runtime.InteropServices;

namespace DalviVia.CE.Windows.Forms
{
    public class DialogForm : Form
    {
        private System.Windows.Forms.Panel panelHeader;
        protected System.Windows.Forms.Panel panelContent;
        private System.Windows.Forms.Panel panelSeparator1;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Panel panelSeparator2;
        private System.Windows.Forms.Panel panelTitle;
        private DalviVia.CE.Windows.Controls.ImageButton imageButton;
        private System.Windows.Forms.Panel panelImageButton;
        protected System.Windows.Forms.Button buttonOK;
        protected System.Windows.Forms.Button buttonClose;

        #region Custom Event

        /// <summary>
        /// Holds SIPEnabled as it was read at load. It stays false if the load step was skipped,
        /// and closing writes it back either way.
        /// </summary>
        private bool _inputPanelInitialEnabled;

        /// <summary>
        /// Lets subclasses handle taps on the header image button, which stays hidden until
        /// ShowCustomButton is set.
        /// </summary>
        protected event EventHandler CustomButtonClick
        {
            add { this.imageButton.Click += value; }
            remove { this.imageButton.Click -= value; }
        }

        #endregion

        private void InitializeComponent()
        {
            this.panelHeader = new System.Windows.Forms.Panel();
            this.panelTitle = new System.Windows.Forms.Panel();
            this.panelImageButton = new System.Windows.Forms.Panel();
            this.imageButton = new DalviVia.CE.Windows.Controls.ImageButton();
            this.labelTitle = new System.Windows.Forms.Label();
            this.panelSeparator2 = new System.Windows.Forms.Panel();
            this.buttonOK = new System.Windows.Forms.Button();
            this.panelSeparator1 = new System.Windows.Forms.Panel();
            this.buttonClose = new System.Windows.Forms.Button();
            this.panelContent = new System.Windows.Forms.Panel();
            this.panelHeader.SuspendLayout();
            this.panelTitle.SuspendLayout();
            this.panelImageButton.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelHeader
            // 
            this.panelHeader.BackColor = System.Drawing.Color.MediumBlue;
            this.panelHeader.Controls.Add(this.panelTitle);
            this.panelHeader.Controls.Add(this.panelSeparator2);
            this.panelHeader.Controls.Add(this.buttonOK);
            this.panelHeader.Controls.Add(this.panelSeparator1);
            this.panelHeader.Controls.Add(this.buttonClose);
            this.panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelHeader.Location = new System.Drawing.Point(0, 0);
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new System.Drawing.Size(240, 24);
            // 
            // panelTitle
            // 
            this.panelTitle.BackColor = System.Drawing.Color.MediumBlue;
            this.panelTitle.Controls.Add(this.panelImageButton);
            this.panelTitle.Controls.Add(this.labelTitle);
            this.panelTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTitle.Location = new System.Drawing.Point(0, 0);
            this.panelTitle.Name = "panelTitle";
            this.panelTitle.Size = new System.Drawing.Size(174, 24);
            // 
            // panelImageButton
            // 
            this.panelImageButton.Controls.Add(this.imageButton);
            this.panelImageButton.Location = new System.Drawing.Point(142, 0);
            this.panelImageButton.Name = "panelImageButton";
            this.panelImageButton.Size = new System.Drawing.Size(32, 26);
            this.panelImageButton.Visible = false;
            // 
            // imageButton
            // 
            this.imageButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.imageButton.Location = new System.Drawing.Point(0, 0);
            this.imageButton.Name = "imageButton";
            this.imageButton.Size = new System.Drawing.Size(32, 26);
            this.imageButton.TabIndex = 1;
            // 
            // labelTitle
            // 
            this.labelTitle.BackColor = System.Drawing.Color.MediumBlue;
            this.labelTitle.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.labelTitle.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.labelTitle.ForeColor = System.Drawing.Color.White;
            this.labelTitle.Location = new System.Drawing.Point(0, 4);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(174, 20);
            this.labelTitle.Text = "Title";
            // 
            // panelSeparator2
            // 
            this.panelSeparator2.BackColor = System.Drawing.Color.MediumBlue;
            this.panelSeparator2.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelSeparator2.Location = new System.Drawing.Point(174, 0);
            this.panelSeparator2.Name = "panelSeparator2";
            this.panelSeparator2.Size = new System.Drawing.Size(5, 24);
            // 
            // buttonOK
            // 
            this.buttonOK.Dock = System.Windows.Forms.DockStyle.Right;
            this.buttonOK.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.buttonOK.Location = new System.Drawing.Point(179, 0);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(28, 24);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // panelSeparator1
            // 
            this.panelSeparator1.BackColor = System.Drawing.Color.MediumBlue;
            this.panelSeparator1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelSeparator1.Location = new System.Drawing.Point(207, 0);
            this.panelSeparator1.Name = "panelSeparator1";
            this.panelSeparator1.Size = new System.Drawing.Size(5, 24);
            // 
            // buttonClose
            // 
            this.buttonClose.Dock = System.Windows.Forms.DockStyle.Right;
            this.buttonClose.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.buttonClose.Location = new System.Drawing.Point(212, 0);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(28, 24);
            this.buttonClose.TabIndex = 0;
            this.buttonClose.Text = "X";
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // panelContent
            // 
            this.panelContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelContent.Location = new System.Drawing.Point(0, 24);
            this.panelContent.Name = "panelContent";
            this.panelContent.Size = new System.Drawing.Size(240, 176);
            // 
            // DialogForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(240, 200);
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.panelHeader);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DialogForm";
            this.panelHeader.ResumeLayout(false);
            this.panelTitle.ResumeLayout(false);
            this.panelImageButton.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        [DefaultValue("Title")]
        public string Title
        {
            get { return this.labelTitle.Text; }
            set { this.labelTitle.Text = value; }
        }

        [DefaultValue(true)]
        public bool AutoShowSIP { get; set; }

        /// <summary>
        /// In this class it only stores the value; subclasses can override it to drive the input
        /// panel.
        /// </summary>
        protected virtual bool SIPEnabled { get; set; }

        protected bool ShowCustomButton
        {
            get { return this.panelImageButton.Visible; }
            set { this.panelImageButton.Visible = value; }
        }

        protected Image CustomButtonImage
        {
            get { return this.imageButton.Image; }
            set { this.imageButton.Image = value; }
        }

        /// <summary>
        /// Reads design mode from the component's site and returns false when there is none.
        /// OnFormLoad uses it to skip input panel changes in the designer.
        /// </summary>
        private bool DesignMode
        {
            get
            {
                ISite site = this.Site;
                if (site == null) return false;
                return site.DesignMode;
            }
        }

        public DialogForm()
        {
            InitializeComponent();
            this.AutoShowSIP = true;
            // Starting from Cancel means any close that does not go through OK reports Cancel.
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Load += new EventHandler(OnFormLoad);
            this.Closing += new CancelEventHandler(OnFormClosing);
            Paint += new PaintEventHandler(DialogForm_Paint);
        }

        void DialogForm_Paint(object sender, PaintEventArgs e)
        {
        }

        void OnFormLoad(object sender, EventArgs e)
        {
            if (!DesignMode && AutoShowSIP)
            {
                _inputPanelInitialEnabled = SIPEnabled;
                SIPEnabled = true;
                SetSIPLayout();
                // A maximized form is switched to a normal window covering the whole primary
                // screen, and the layout is redone because SetSIPLayout depends on the form
                // height.
                if (this.WindowState == FormWindowState.Maximized)
                {
                    this.WindowState = FormWindowState.Normal;
                    this.Top = 0;
                    this.Left = 0;
                    this.Height = Screen.PrimaryScreen.Bounds.Height;
                    this.Width = Screen.PrimaryScreen.Bounds.Width;
                    SetSIPLayout();
                }
            }
        }

        /// <summary>
        /// Moves the input panel to the left edge with its bottom at the larger of the working area
        /// height and the form height, keeping its width and height. Example: 320 high, SIP top 214
        /// and bottom 294 give top 320 - 294 + 214 = 240 and bottom 320.
        /// </summary>
        private void SetSIPLayout()
        {
            // cbSize must hold the structure size before SipGetInfo fills it in.
            var sipInfo = new SIPINFO() {cbSize = (uint)Marshal.SizeOf(typeof(SIPINFO))};
            if (CoreDllWrapper.SipGetInfo(ref sipInfo))
            {
                Rectangle rect = Screen.PrimaryScreen.WorkingArea;
                // Right becomes the width before left is zeroed, and top is computed from the old
                // bottom before bottom is overwritten, so these steps must keep this order.
                sipInfo.rcSipRect.right -= sipInfo.rcSipRect.left;
                sipInfo.rcSipRect.left = 0;
                sipInfo.rcSipRect.top = Math.Max(rect.Height, this.Height) - sipInfo.rcSipRect.bottom + sipInfo.rcSipRect.top;
                sipInfo.rcSipRect.bottom = Math.Max(rect.Height, this.Height);
                CoreDllWrapper.SipSetInfo(ref sipInfo);
            }
        }

        private void OnFormClosing(object sender, CancelEventArgs e)
        {
            SIPEnabled = _inputPanelInitialEnabled;
        }

        protected virtual bool ProcessOKClick()
        {
            return true;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // A false result keeps the form open with its DialogResult unchanged.
            if (!ProcessOKClick()) return;
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }
    }
}
