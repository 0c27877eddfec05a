namespace DalviVia.CE.App.About
{
	partial class AboutWindow
	{
		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pictureBoxIcon = new System.Windows.Forms.PictureBox();
			this.labelProductName = new System.Windows.Forms.Label();
			this.labelVersionLabel = new System.Windows.Forms.Label();
			this.labelLicenseInformation = new System.Windows.Forms.Label();
			this.labelLicenseStatusLabel = new System.Windows.Forms.Label();
			this.labelLicenseKeyLabel = new System.Windows.Forms.Label();
			this.labelSupportInformation = new System.Windows.Forms.Label();
			this.labelSupportWebLabel = new System.Windows.Forms.Label();
			this.labelSupportEmailLabel = new System.Windows.Forms.Label();
			this.labelSupportTelLabel = new System.Windows.Forms.Label();
			this.linkLabelSupportWeb = new System.Windows.Forms.LinkLabel();
			this.linkLabelSupportEmail = new System.Windows.Forms.LinkLabel();
			this.labelSupportTel = new System.Windows.Forms.Label();
			this.labelCopyright = new System.Windows.Forms.Label();
			this.labelLicenseKey = new System.Windows.Forms.Label();
			this.labelLicenseStatus = new System.Windows.Forms.Label();
			this.labelVersion = new System.Windows.Forms.Label();
			this.buttonOK = new DalviVia.CE.Windows.Controls.ImageTextButton();
			this.panelLeft = new System.Windows.Forms.Panel();
			this.panelRight = new System.Windows.Forms.Panel();
			this.panelControl.SuspendLayout();
			this.panelContent.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelControl
			// 
			this.panelControl.Controls.Add(this.buttonOK);
			this.panelControl.Controls.Add(this.panelRight);
			this.panelControl.Controls.Add(this.panelLeft);
			// 
			// panelHeader
			// 
			this.panelHeader.Visible = false;
			// 
			// panelContent
			// 
			this.panelContent.Controls.Add(this.labelLicenseKey);
			this.panelContent.Controls.Add(this.labelLicenseStatus);
			this.panelContent.Controls.Add(this.labelVersion);
			this.panelContent.Controls.Add(this.pictureBoxIcon);
			this.panelContent.Controls.Add(this.labelCopyright);
			this.panelContent.Controls.Add(this.labelSupportInformation);
			this.panelContent.Controls.Add(this.labelVersionLabel);
			this.panelContent.Controls.Add(this.labelProductName);
			this.panelContent.Controls.Add(this.labelSupportTel);
			this.panelContent.Controls.Add(this.labelLicenseStatusLabel);
			this.panelContent.Controls.Add(this.linkLabelSupportEmail);
			this.panelContent.Controls.Add(this.labelLicenseKeyLabel);
			this.panelContent.Controls.Add(this.labelSupportWebLabel);
			this.panelContent.Controls.Add(this.linkLabelSupportWeb);
			this.panelContent.Controls.Add(this.labelLicenseInformation);
			this.panelContent.Controls.Add(this.labelSupportTelLabel);
			this.panelContent.Controls.Add(this.labelSupportEmailLabel);
			// 
			// pictureBoxIcon
			// 
			this.pictureBoxIcon.Location = new System.Drawing.Point(3, 3);
			this.pictureBoxIcon.Name = "pictureBoxIcon";
			this.pictureBoxIcon.Size = new System.Drawing.Size(32, 32);
			this.pictureBoxIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			// 
			// labelProductName
			// 
			this.labelProductName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.labelProductName.Location = new System.Drawing.Point(41, 3);
			this.labelProductName.Name = "labelProductName";
			this.labelProductName.Size = new System.Drawing.Size(176, 15);
			this.labelProductName.Text = "Product Name";
			// 
			// labelVersionLabel
			// 
			this.labelVersionLabel.Location = new System.Drawing.Point(41, 20);
			this.labelVersionLabel.Name = "labelVersionLabel";
			this.labelVersionLabel.Size = new System.Drawing.Size(50, 15);
			this.labelVersionLabel.Text = "Version";
			// 
			// labelLicenseInformation
			// 
			this.labelLicenseInformation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.labelLicenseInformation.Location = new System.Drawing.Point(3, 42);
			this.labelLicenseInformation.Name = "labelLicenseInformation";
			this.labelLicenseInformation.Size = new System.Drawing.Size(214, 20);
			this.labelLicenseInformation.Text = "License information";
			// 
			// labelLicenseStatusLabel
			// 
			this.labelLicenseStatusLabel.Location = new System.Drawing.Point(17, 62);
			this.labelLicenseStatusLabel.Name = "labelLicenseStatusLabel";
			this.labelLicenseStatusLabel.Size = new System.Drawing.Size(48, 20);
			this.labelLicenseStatusLabel.Text = "Status:";
			// 
			// labelLicenseKeyLabel
			// 
			this.labelLicenseKeyLabel.Location = new System.Drawing.Point(17, 82);
			this.labelLicenseKeyLabel.Name = "labelLicenseKeyLabel";
			this.labelLicenseKeyLabel.Size = new System.Drawing.Size(32, 20);
			this.labelLicenseKeyLabel.Text = "Key:";
			// 
			// labelSupportInformation
			// 
			this.labelSupportInformation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.labelSupportInformation.Location = new System.Drawing.Point(3, 106);
			this.labelSupportInformation.Name = "labelSupportInformation";
			this.labelSupportInformation.Size = new System.Drawing.Size(214, 20);
			this.labelSupportInformation.Text = "Support information";
			// 
			// labelSupportWebLabel
			// 
			this.labelSupportWebLabel.Location = new System.Drawing.Point(17, 126);
			this.labelSupportWebLabel.Name = "labelSupportWebLabel";
			this.labelSupportWebLabel.Size = new System.Drawing.Size(37, 20);
			this.labelSupportWebLabel.Text = "Web:";
			// 
			// labelSupportEmailLabel
			// 
			this.labelSupportEmailLabel.Location = new System.Drawing.Point(17, 146);
			this.labelSupportEmailLabel.Name = "labelSupportEmailLabel";
			this.labelSupportEmailLabel.Size = new System.Drawing.Size(47, 20);
			this.labelSupportEmailLabel.Text = "E-Mail:";
			// 
			// labelSupportTelLabel
			// 
			this.labelSupportTelLabel.Location = new System.Drawing.Point(17, 166);
			this.labelSupportTelLabel.Name = "labelSupportTelLabel";
			this.labelSupportTelLabel.Size = new System.Drawing.Size(28, 20);
			this.labelSupportTelLabel.Text = "Tel:";
			// 
			// linkLabelSupportWeb
			// 
			this.linkLabelSupportWeb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.linkLabelSupportWeb.Location = new System.Drawing.Point(54, 126);
			this.linkLabelSupportWeb.Name = "linkLabelSupportWeb";
			this.linkLabelSupportWeb.Size = new System.Drawing.Size(163, 20);
			this.linkLabelSupportWeb.TabIndex = 11;
			this.linkLabelSupportWeb.Text = "www.company.com/support";
			this.linkLabelSupportWeb.Click += new System.EventHandler(this.linkLabelSupportWeb_Click);
			// 
			// linkLabelSupportEmail
			// 
			this.linkLabelSupportEmail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.linkLabelSupportEmail.Location = new System.Drawing.Point(64, 146);
			this.linkLabelSupportEmail.Name = "linkLabelSupportEmail";
			this.linkLabelSupportEmail.Size = new System.Drawing.Size(153, 20);
			this.linkLabelSupportEmail.TabIndex = 12;
			this.linkLabelSupportEmail.Text = "support@company.com";
			this.linkLabelSupportEmail.Click += new System.EventHandler(this.linkLabelSupportEmail_Click);
			// 
			// labelSupportTel
			// 
			this.labelSupportTel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.labelSupportTel.Location = new System.Drawing.Point(45, 166);
			this.labelSupportTel.Name = "labelSupportTel";
			this.labelSupportTel.Size = new System.Drawing.Size(172, 20);
			this.labelSupportTel.Text = "1 800 000 0000";
			// 
			// labelCopyright
			// 
			this.labelCopyright.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.labelCopyright.Location = new System.Drawing.Point(0, 204);
			this.labelCopyright.Name = "labelCopyright";
			this.labelCopyright.Size = new System.Drawing.Size(220, 20);
			this.labelCopyright.Text = "Copyright information";
			this.labelCopyright.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// labelLicenseKey
			// 
			this.labelLicenseKey.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.labelLicenseKey.Location = new System.Drawing.Point(49, 82);
			this.labelLicenseKey.Name = "labelLicenseKey";
			this.labelLicenseKey.Size = new System.Drawing.Size(168, 20);
			this.labelLicenseKey.Text = "Not available";
			// 
			// labelLicenseStatus
			// 
			this.labelLicenseStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.labelLicenseStatus.Location = new System.Drawing.Point(65, 62);
			this.labelLicenseStatus.Name = "labelLicenseStatus";
			this.labelLicenseStatus.Size = new System.Drawing.Size(152, 20);
			this.labelLicenseStatus.Text = "Unregistered";
			// 
			// labelVersion
			// 
			this.labelVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.labelVersion.Location = new System.Drawing.Point(91, 20);
			this.labelVersion.Name = "labelVersion";
			this.labelVersion.Size = new System.Drawing.Size(126, 15);
			this.labelVersion.Text = "1.0.0.0";
			// 
			// buttonOK
			// 
			this.buttonOK.Dock = System.Windows.Forms.DockStyle.Fill;
			this.buttonOK.IsTextUnderImage = false;
			this.buttonOK.Location = new System.Drawing.Point(70, 0);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(80, 50);
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// panelLeft
			// 
			this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.panelLeft.Location = new System.Drawing.Point(0, 0);
			this.panelLeft.Name = "panelLeft";
			this.panelLeft.Size = new System.Drawing.Size(70, 50);
			// 
			// panelRight
			// 
			this.panelRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelRight.Location = new System.Drawing.Point(150, 0);
			this.panelRight.Name = "panelRight";
			this.panelRight.Size = new System.Drawing.Size(70, 50);
			// 
			// AboutWindow
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Name = "AboutWindow";
			this.panelControl.ResumeLayout(false);
			this.panelContent.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
