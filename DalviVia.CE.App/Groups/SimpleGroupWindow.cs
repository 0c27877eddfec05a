/*
 * Lets the user put one member into a group picked from a list. The constructor fills the list
 * from the repository resolved through the service locator. SetMember then shows the member's
 * name, DL# and current group and stores the member. Editing the comments box replaces the stored
 * member with a copy that carries the new text. The Add button writes that copy to the repository,
 * either as a new member or as a move of an existing one, and then closes the window.
 */
using System;
using System.Windows.Forms;
using DalviVia.CE.App.Core;
using DalviVia.CE.App.Properties;
using DalviVia.CE.Windows;
using DalviVia.CE.Windows.IoC;

namespace DalviVia.CE.App.Groups
{
    class SimpleGroupWindow : LayoutWindow
    {
        /// <summary>
        /// Resolved again on every read, and null when there is no service locator, in which case
        /// AddMember writes nothing. LoadGroupsList runs from the constructor and calls through it
        /// directly, so a repository must be resolvable by then.
        /// </summary>
        IGroupRepository Repository
        {
            get
            {
                var serviceLocator = ServiceLocator;
                return (serviceLocator != null) ? serviceLocator.Resolve<IGroupRepository>() : null;
            }
        }

        /// <summary>
        /// Null until SetMember accepts a member; after that, UpdateMemberComments keeps replacing
        /// it with fresh copies.
        /// </summary>
        IGroupMember Member { get; set; }

        private System.Windows.Forms.Panel panelExternalMember;
        private System.Windows.Forms.Label labelHint;
        private Windows.Controls.ImageTextButton buttonOK;
        private Windows.Controls.ImageTextButton buttonCancel;
        private System.Windows.Forms.Label labelMemberLicenseId;
        private System.Windows.Forms.Label labelMemberName;
        private Windows.Controls.TextBoxWithPrompt textBoxMemberComments;
        private System.Windows.Forms.ListBox groupsListBox;
        private System.Windows.Forms.Label currentGroupLabel;
    
        public SimpleGroupWindow(IServiceLocator serviceLocator, Windows.Window next)
            : base(serviceLocator, next)
        {
            InitializeComponent();
            InitButtons();
            LoadGroupsList();
        }

        private void InitButtons()
        {
            buttonOK.Image = Resources.apply_32;
            buttonOK.DisableImage = Resources.apply_32;

            buttonCancel.Image = Resources.close_32;
            buttonCancel.DisableImage = Resources.close_32;
        }



        public void SetMember(IGroupMember member)
        {
            // Only the first non-null member is taken: once the panel is visible, later calls
            // change nothing.
            if (member == null || panelExternalMember.Visible)
            {
                return;
            }

            labelMemberName.Text = member.Name;
            labelMemberLicenseId.Text = "DL#" + member.LicenseId;
            textBoxMemberComments.Text = member.Comments;
            currentGroupLabel.Text = string.Format("Current group: {0}", member.GroupName);
            Member = member;
            panelExternalMember.Visible = true;
        }

        public static string ComposeMemberText(string memberName, string memberDLID)
        {
            return string.Format("{0} (DL#{1})", memberName, memberDLID);
        }

        private void LoadGroupsList()
        {
            groupsListBox.Items.Clear();
            // Group names go in as plain items, which is what lets AddMember cast SelectedItem
            // back to string.
            foreach (var group in Repository.LoadGroupNames())
            {
                groupsListBox.Items.Add(group);
            }
        }

        private void ButtonOkClick(object sender, EventArgs e)
        {
            // Refreshes Member from the text box first, so the comments saved match what is on
            // screen.
            UpdateMemberComments();
            AddMember();
            this.Close();
        }

        private void AddMember()
        {
            var member = Member;
            if (member == null)
            {
                return;
            }

            // Null when no group is selected; it is passed to the repository as is.
            var groupName = (string)groupsListBox.SelectedItem;

            var repository = Repository;
            if (repository == null)
            {
                return;
            }

            // A null ID means the license is not stored yet, so a new member is created in the
            // chosen group; otherwise the existing record is reassigned.
            var memberID = repository.GetMemberID(member.LicenseId);
            if (memberID == null)
            {
                repository.NewMemberIntoGroup(member.Name, member.LicenseId, member.Comments, groupName);
            }
            else
            {
                // Confirmation is asked only when the existing member already has a group, and No
                // is the default button. Declining leaves the record as it was, but the window
                // still closes.
                if (!String.IsNullOrEmpty(repository.GetGroupNameByLicenceId(memberID.Value)))
                {
                    string msg = string.Format("Member with DL#{0} already exists.", member.LicenseId) + Environment.NewLine +
                                 "Would you like to move it to selected group?";
                    var result = MessageBox.Show(msg, "New member", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                    if (result != DialogResult.Yes)
                    {
                        return;
                    }
                }
                repository.SetMemberGroup(groupName, memberID.Value, member.Comments);
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void UpdateMemberComments()
        {
            var member = Member;

            if (member == null)
            {
                return;
            }

            // Copies only license ID, name, comments and time into a new object, so GroupName and
            // any other members are left at GroupMember's defaults.
            Member = new GroupMember()
            {
                LicenseId = member.LicenseId,
                Name = member.Name,
                Comments = textBoxMemberComments.Text,
                Time = member.Time
            };
        }

        /// <summary>
        /// Fires on every edit, keeping Member in step with the box before Add is pressed.
        /// </summary>
        private void textBoxMemberComments_TextChanged(object sender, EventArgs e)
        {
            UpdateMemberComments();
        }

        private void InitializeComponent()
        {
            this.panelExternalMember = new System.Windows.Forms.Panel();
            this.labelHint = new System.Windows.Forms.Label();
            this.buttonOK = new DalviVia.CE.Windows.Controls.ImageTextButton();
            this.buttonCancel = new DalviVia.CE.Windows.Controls.ImageTextButton();
            this.labelMemberName = new System.Windows.Forms.Label();
            this.labelMemberLicenseId = new System.Windows.Forms.Label();
            this.textBoxMemberComments = new DalviVia.CE.Windows.Controls.TextBoxWithPrompt();
            this.groupsListBox = new System.Windows.Forms.ListBox();
            this.currentGroupLabel = new System.Windows.Forms.Label();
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
            this.panelHeader.Controls.Add(this.textBoxMemberComments);
            this.panelHeader.Controls.Add(this.currentGroupLabel);
            this.panelHeader.Controls.Add(this.labelMemberLicenseId);
            this.panelHeader.Controls.Add(this.labelMemberName);
            this.panelHeader.Size = new System.Drawing.Size(220, 110);
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.groupsListBox);
            this.panelContent.Controls.Add(this.panelExternalMember);
            this.panelContent.Location = new System.Drawing.Point(0, 110);
            this.panelContent.Size = new System.Drawing.Size(220, 136);
            // 
            // panelExternalMember
            // 
            this.panelExternalMember.Controls.Add(this.labelHint);
            this.panelExternalMember.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelExternalMember.Location = new System.Drawing.Point(0, 0);
            this.panelExternalMember.Name = "panelExternalMember";
            this.panelExternalMember.Size = new System.Drawing.Size(220, 20);
            this.panelExternalMember.Visible = false;
            // 
            // labelHint
            // 
            this.labelHint.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelHint.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.labelHint.Location = new System.Drawing.Point(0, 0);
            this.labelHint.Name = "labelHint";
            this.labelHint.Size = new System.Drawing.Size(220, 28);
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
            this.buttonOK.Text = "Add";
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
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // labelMemberName
            // 
            this.labelMemberName.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelMemberName.Location = new System.Drawing.Point(0, 0);
            this.labelMemberName.Name = "labelMemberName";
            this.labelMemberName.Size = new System.Drawing.Size(220, 20);
            this.labelMemberName.Text = "label2";
            // 
            // labelMemberLicenseId
            // 
            this.labelMemberLicenseId.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelMemberLicenseId.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.labelMemberLicenseId.Location = new System.Drawing.Point(0, 20);
            this.labelMemberLicenseId.Name = "labelMemberLicenseId";
            this.labelMemberLicenseId.Size = new System.Drawing.Size(220, 16);
            this.labelMemberLicenseId.Text = "label3";
            // 
            // textBoxMemberComments
            // 
            this.textBoxMemberComments.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.textBoxMemberComments.Location = new System.Drawing.Point(0, 56);
            this.textBoxMemberComments.Multiline = true;
            this.textBoxMemberComments.Name = "textBoxMemberComments";
            this.textBoxMemberComments.Size = new System.Drawing.Size(220, 54);
            this.textBoxMemberComments.TabIndex = 5;
            this.textBoxMemberComments.TextPrompt = "Enter comments here";
            this.textBoxMemberComments.TextChanged += new System.EventHandler(this.textBoxMemberComments_TextChanged);
            // 
            // groupsListBox
            // 
            this.groupsListBox.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.groupsListBox.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.groupsListBox.Location = new System.Drawing.Point(0, 20);
            this.groupsListBox.Name = "groupsListBox";
            this.groupsListBox.Size = new System.Drawing.Size(220, 116);
            this.groupsListBox.TabIndex = 2;
            // 
            // currentGroupLabel
            // 
            this.currentGroupLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.currentGroupLabel.Location = new System.Drawing.Point(0, 36);
            this.currentGroupLabel.Name = "currentGroupLabel";
            this.currentGroupLabel.Size = new System.Drawing.Size(220, 20);
            this.currentGroupLabel.Text = "Current group:";
            // 
            // SimpleGroupWindow
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Name = "SimpleGroupWindow";
            this.panelControl.ResumeLayout(false);
            this.panelHeader.ResumeLayout(false);
            this.panelContent.ResumeLayout(false);
            this.panelExternalMember.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
