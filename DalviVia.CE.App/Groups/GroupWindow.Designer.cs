namespace DalviVia.CE.App.Groups
{
	partial class GroupWindow
	{
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupWindow));
			this.treeViewGroups = new System.Windows.Forms.TreeView();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.imageList1 = new System.Windows.Forms.ImageList();
			this.imageButtonNewGroup = new DalviVia.CE.Windows.Controls.ImageButton();
			this.imageButtonDeleteGroup = new DalviVia.CE.Windows.Controls.ImageButton();
			this.imageButtonNewMember = new DalviVia.CE.Windows.Controls.ImageButton();
			this.imageButtonDeleteMember = new DalviVia.CE.Windows.Controls.ImageButton();
			this.imageButtonProperties = new DalviVia.CE.Windows.Controls.ImageButton();
			this.panelExternalMember = new System.Windows.Forms.Panel();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.buttonExternalMember = new DalviVia.CE.Windows.Controls.ImageTextButton();
			this.labelHint = new System.Windows.Forms.Label();
			this.buttonOK = new DalviVia.CE.Windows.Controls.ImageTextButton();
			this.buttonCancel = new DalviVia.CE.Windows.Controls.ImageTextButton();
			this.buttonSync = new System.Windows.Forms.Button();
			this.panelControl.SuspendLayout();
			this.panelHeader.SuspendLayout();
			this.panelContent.SuspendLayout();
			this.panelExternalMember.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelControl
			// 
			this.panelControl.Controls.Add(this.buttonCancel);
			this.panelControl.Controls.Add(this.buttonOK);
			// 
			// panelHeader
			// 
			this.panelHeader.Controls.Add(this.buttonSync);
			this.panelHeader.Controls.Add(this.imageButtonProperties);
			this.panelHeader.Controls.Add(this.imageButtonDeleteMember);
			this.panelHeader.Controls.Add(this.imageButtonNewMember);
			this.panelHeader.Controls.Add(this.imageButtonDeleteGroup);
			this.panelHeader.Controls.Add(this.imageButtonNewGroup);
			// 
			// panelContent
			// 
			this.panelContent.Controls.Add(this.treeViewGroups);
			this.panelContent.Controls.Add(this.panelExternalMember);
			// 
			// treeViewGroups
			// 
			this.treeViewGroups.ContextMenu = this.contextMenu1;
			this.treeViewGroups.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeViewGroups.ImageIndex = 0;
			this.treeViewGroups.ImageList = this.imageList1;
			this.treeViewGroups.Location = new System.Drawing.Point(0, 60);
			this.treeViewGroups.Name = "treeViewGroups";
			this.treeViewGroups.SelectedImageIndex = 0;
			this.treeViewGroups.Size = new System.Drawing.Size(220, 164);
			this.treeViewGroups.TabIndex = 0;
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.Add(this.menuItem1);
			this.contextMenu1.MenuItems.Add(this.menuItem2);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "Test";
			// 
			// menuItem2
			// 
			this.menuItem2.Text = "Test2";
			this.imageList1.Images.Clear();
			this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
			this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
			this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
			// 
			// imageButtonNewGroup
			// 
			this.imageButtonNewGroup.Location = new System.Drawing.Point(2, 1);
			this.imageButtonNewGroup.Name = "imageButtonNewGroup";
			this.imageButtonNewGroup.Size = new System.Drawing.Size(20, 20);
			this.imageButtonNewGroup.TabIndex = 0;
			this.imageButtonNewGroup.Text = "imageButton1";
			this.imageButtonNewGroup.Click += new System.EventHandler(this.ImageButtonNewGroupClick);
			// 
			// imageButtonDeleteGroup
			// 
			this.imageButtonDeleteGroup.Location = new System.Drawing.Point(24, 1);
			this.imageButtonDeleteGroup.Name = "imageButtonDeleteGroup";
			this.imageButtonDeleteGroup.Size = new System.Drawing.Size(20, 20);
			this.imageButtonDeleteGroup.TabIndex = 1;
			this.imageButtonDeleteGroup.Text = "imageButton1";
			this.imageButtonDeleteGroup.Click += new System.EventHandler(this.ImageButtonDeleteGroupClick);
			// 
			// imageButtonNewMember
			// 
			this.imageButtonNewMember.Location = new System.Drawing.Point(46, 1);
			this.imageButtonNewMember.Name = "imageButtonNewMember";
			this.imageButtonNewMember.Size = new System.Drawing.Size(20, 20);
			this.imageButtonNewMember.TabIndex = 2;
			this.imageButtonNewMember.Text = "imageButton1";
			this.imageButtonNewMember.Click += new System.EventHandler(this.ImageButtonNewMemberClick);
			// 
			// imageButtonDeleteMember
			// 
			this.imageButtonDeleteMember.Location = new System.Drawing.Point(68, 1);
			this.imageButtonDeleteMember.Name = "imageButtonDeleteMember";
			this.imageButtonDeleteMember.Size = new System.Drawing.Size(20, 20);
			this.imageButtonDeleteMember.TabIndex = 3;
			this.imageButtonDeleteMember.Text = "imageButton1";
			this.imageButtonDeleteMember.Click += new System.EventHandler(this.ImageButtonDeleteMemberClick);
			// 
			// imageButtonProperties
			// 
			this.imageButtonProperties.Location = new System.Drawing.Point(90, 1);
			this.imageButtonProperties.Name = "imageButtonProperties";
			this.imageButtonProperties.Size = new System.Drawing.Size(20, 20);
			this.imageButtonProperties.TabIndex = 4;
			this.imageButtonProperties.Text = "imageButton1";
			this.imageButtonProperties.Click += new System.EventHandler(this.ImageButtonPropertiesClick);
			// 
			// panelExternalMember
			// 
			this.panelExternalMember.Controls.Add(this.buttonAdd);
			this.panelExternalMember.Controls.Add(this.buttonExternalMember);
			this.panelExternalMember.Controls.Add(this.labelHint);
			this.panelExternalMember.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelExternalMember.Location = new System.Drawing.Point(0, 0);
			this.panelExternalMember.Name = "panelExternalMember";
			this.panelExternalMember.Size = new System.Drawing.Size(220, 60);
			this.panelExternalMember.Visible = false;
			// 
			// buttonAdd
			// 
			this.buttonAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonAdd.Location = new System.Drawing.Point(145, 37);
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.Size = new System.Drawing.Size(72, 20);
			this.buttonAdd.TabIndex = 2;
			this.buttonAdd.Text = "Add";
			this.buttonAdd.Click += new System.EventHandler(this.ButtonAddClick);
			// 
			// buttonExternalMember
			// 
			this.buttonExternalMember.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			            | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonExternalMember.IsTextUnderImage = false;
			this.buttonExternalMember.Location = new System.Drawing.Point(3, 37);
			this.buttonExternalMember.Name = "buttonExternalMember";
			this.buttonExternalMember.Size = new System.Drawing.Size(136, 20);
			this.buttonExternalMember.TabIndex = 1;
			this.buttonExternalMember.Text = "Any text";
			this.buttonExternalMember.Click += new System.EventHandler(this.ButtonExternalMemberClick);
			// 
			// labelHint
			// 
			this.labelHint.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelHint.Location = new System.Drawing.Point(0, 0);
			this.labelHint.Name = "labelHint";
			this.labelHint.Size = new System.Drawing.Size(220, 30);
			this.labelHint.Text = "Please select the group and press Add button";
			// 
			// buttonOK
			// 
			this.buttonOK.Dock = System.Windows.Forms.DockStyle.Left;
			this.buttonOK.IsTextUnderImage = false;
			this.buttonOK.Location = new System.Drawing.Point(0, 0);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(100, 50);
			this.buttonOK.TabIndex = 0;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.ButtonOkClick);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Dock = System.Windows.Forms.DockStyle.Right;
			this.buttonCancel.IsTextUnderImage = false;
			this.buttonCancel.Location = new System.Drawing.Point(120, 0);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(100, 50);
			this.buttonCancel.TabIndex = 1;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.ButtonCancelClick);
			// 
			// buttonSync
			// 
			this.buttonSync.Location = new System.Drawing.Point(145, 0);
			this.buttonSync.Name = "buttonSync";
			this.buttonSync.Size = new System.Drawing.Size(72, 20);
			this.buttonSync.TabIndex = 5;
			this.buttonSync.Text = "Sync";
			this.buttonSync.Click += new System.EventHandler(this.buttonSync_Click);
			// 
			// GroupWindow
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Name = "GroupWindow";
			this.panelControl.ResumeLayout(false);
			this.panelHeader.ResumeLayout(false);
			this.panelContent.ResumeLayout(false);
			this.panelExternalMember.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private System.Windows.Forms.TreeView treeViewGroups;
		private DalviVia.CE.Windows.Controls.ImageButton imageButtonNewGroup;
		private DalviVia.CE.Windows.Controls.ImageButton imageButtonDeleteGroup;
		private System.Windows.Forms.ImageList imageList1;
		private DalviVia.CE.Windows.Controls.ImageButton imageButtonDeleteMember;
		private DalviVia.CE.Windows.Controls.ImageButton imageButtonNewMember;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private DalviVia.CE.Windows.Controls.ImageButton imageButtonProperties;
		private System.Windows.Forms.Panel panelExternalMember;
		private System.Windows.Forms.Label labelHint;
		private System.Windows.Forms.Button buttonAdd;
		private DalviVia.CE.Windows.Controls.ImageTextButton buttonExternalMember;
		private DalviVia.CE.Windows.Controls.ImageTextButton buttonOK;
		private DalviVia.CE.Windows.Controls.ImageTextButton buttonCancel;
		private System.Windows.Forms.Button buttonSync;
	}
}
