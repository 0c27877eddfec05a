using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DalviVia.CE.App.Core;
using DalviVia.CE.App.Data;
using DalviVia.CE.Windows;
using DalviVia.CE.Windows.Controls;
using DalviVia.CE.Windows.Forms;
using DalviVia.CE.Windows.IoC;
using OpenNETCF.Windows.Forms;
using ListBox = OpenNETCF.Windows.Forms.ListBox2;

namespace DalviVia.CE.App.Groups
{
/// <summary>
/// A window for managing groups and their members. The header combo box picks a group, and the list
/// below shows one page of that group's members, at most count rows starting at offset. The header
/// buttons create, rename and delete groups and members, import members from a CSV file, and move
/// between pages of members.
/// </summary>
public class GroupWindow2 : LayoutWindow
{
    /// <summary>
    /// Container created in InitializeComponent and passed to the combo box; Dispose releases it
    /// together with the components it holds.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private ImageButton imageButtonProperties;
    private ImageButton imageButtonDeleteMember;
    private ImageButton imageButtonNewMember;
    private ImageButton imageButtonDeleteGroup;
    private ImageButton imageButtonNewGroup;
    private ComboBox2 comboBoxGroups;
    private ListBox2 listBoxMembers;
    private ImageTextButton buttonCancel;
    private System.Windows.Forms.Panel panelMembers;
    private System.Windows.Forms.ImageList imageListMembers;
    private ImageButton imageButtonGroupProperties;
    private System.Windows.Forms.Panel panelMembersHeader;
    private ImageButton imageButtonImport;
    private System.Windows.Forms.Button navigateEndButton;
    private System.Windows.Forms.Button navigateNextButton;
    private System.Windows.Forms.Button navigatePrevButton;
    private System.Windows.Forms.Button navigateBeginButton;

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the controls and places them in the panelControl, panelHeader and panelContent panels
    /// inherited from the base window. Layout is suspended on every panel until the end, so adding
    /// controls does not trigger repeated layout passes. In the members panel the button header is
    /// docked to the top and the list fills the rest. The image buttons get their pictures and
    /// enabled states later, in InitButtons.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupWindow2));
        this.imageButtonProperties = new ImageButton();
        this.imageButtonDeleteMember = new ImageButton();
        this.imageButtonNewMember = new ImageButton();
        this.imageButtonDeleteGroup = new ImageButton();
        this.imageButtonNewGroup = new ImageButton();
        this.comboBoxGroups = new ComboBox2(this.components);
        this.listBoxMembers = new ListBox2();
        this.imageListMembers = new System.Windows.Forms.ImageList();
        this.buttonCancel = new ImageTextButton();
        this.panelMembers = new System.Windows.Forms.Panel();
        this.panelMembersHeader = new System.Windows.Forms.Panel();
        this.imageButtonImport = new ImageButton();
        this.imageButtonGroupProperties = new ImageButton();
        this.navigateBeginButton = new System.Windows.Forms.Button();
        this.navigatePrevButton = new System.Windows.Forms.Button();
        this.navigateNextButton = new System.Windows.Forms.Button();
        this.navigateEndButton = new System.Windows.Forms.Button();
        this.panelControl.SuspendLayout();
        this.panelHeader.SuspendLayout();
        this.panelContent.SuspendLayout();
        this.panelMembers.SuspendLayout();
        this.panelMembersHeader.SuspendLayout();
        this.SuspendLayout();
        // 
        // panelControl
        // 
        this.panelControl.Controls.Add(this.buttonCancel);
        // 
        // panelHeader
        // 
        this.panelHeader.Controls.Add(this.imageButtonGroupProperties);
        this.panelHeader.Controls.Add(this.comboBoxGroups);
        this.panelHeader.Controls.Add(this.imageButtonDeleteGroup);
        this.panelHeader.Controls.Add(this.imageButtonNewGroup);
        // 
        // panelContent
        // 
        this.panelContent.Controls.Add(this.panelMembers);
        // 
        // imageButtonProperties
        // 
        this.imageButtonProperties.Location = new System.Drawing.Point(46, 1);
        this.imageButtonProperties.Name = "imageButtonProperties";
        this.imageButtonProperties.Size = new System.Drawing.Size(20, 20);
        this.imageButtonProperties.TabIndex = 9;
        this.imageButtonProperties.Text = "imageButton1";
        this.imageButtonProperties.Click += new System.EventHandler(this.imageButtonProperties_Click);
        // 
        // imageButtonDeleteMember
        // 
        this.imageButtonDeleteMember.Location = new System.Drawing.Point(24, 1);
        this.imageButtonDeleteMember.Name = "imageButtonDeleteMember";
        this.imageButtonDeleteMember.Size = new System.Drawing.Size(20, 20);
        this.imageButtonDeleteMember.TabIndex = 8;
        this.imageButtonDeleteMember.Text = "imageButton1";
        this.imageButtonDeleteMember.Click += new System.EventHandler(this.imageButtonDeleteMember_Click);
        // 
        // imageButtonNewMember
        // 
        this.imageButtonNewMember.Location = new System.Drawing.Point(2, 1);
        this.imageButtonNewMember.Name = "imageButtonNewMember";
        this.imageButtonNewMember.Size = new System.Drawing.Size(20, 20);
        this.imageButtonNewMember.TabIndex = 7;
        this.imageButtonNewMember.Text = "imageButton1";
        this.imageButtonNewMember.Click += new System.EventHandler(this.imageButtonNewMember_Click);
        // 
        // imageButtonDeleteGroup
        // 
        this.imageButtonDeleteGroup.Location = new System.Drawing.Point(24, 1);
        this.imageButtonDeleteGroup.Name = "imageButtonDeleteGroup";
        this.imageButtonDeleteGroup.Size = new System.Drawing.Size(20, 20);
        this.imageButtonDeleteGroup.TabIndex = 6;
        this.imageButtonDeleteGroup.Text = "imageButton1";
        this.imageButtonDeleteGroup.Click += new System.EventHandler(this.imageButtonDeleteGroup_Click);
        // 
        // imageButtonNewGroup
        // 
        this.imageButtonNewGroup.Location = new System.Drawing.Point(2, 1);
        this.imageButtonNewGroup.Name = "imageButtonNewGroup";
        this.imageButtonNewGroup.Size = new System.Drawing.Size(20, 20);
        this.imageButtonNewGroup.TabIndex = 5;
        this.imageButtonNewGroup.Text = "imageButton1";
        this.imageButtonNewGroup.Click += new System.EventHandler(this.imageButtonNewGroup_Click);
        // 
        // comboBoxGroups
        // 
        this.comboBoxGroups.Location = new System.Drawing.Point(68, 0);
        this.comboBoxGroups.Name = "comboBoxGroups";
        this.comboBoxGroups.Size = new System.Drawing.Size(149, 22);
        this.comboBoxGroups.TabIndex = 0;
        this.comboBoxGroups.SelectedIndexChanged += new System.EventHandler(this.comboBoxGroups_SelectedIndexChanged);
        // 
        // listBoxMembers
        // 
        this.listBoxMembers.BackgroundImage = null;
        this.listBoxMembers.Dock = System.Windows.Forms.DockStyle.Fill;
        this.listBoxMembers.ImageList = this.imageListMembers;
        this.listBoxMembers.Location = new System.Drawing.Point(0, 22);
        this.listBoxMembers.Name = "listBoxMembers";
        this.listBoxMembers.Size = new System.Drawing.Size(220, 202);
        this.listBoxMembers.TabIndex = 1;
        this.listBoxMembers.WrapText = false;
        this.listBoxMembers.SelectedIndexChanged += new System.EventHandler(this.listBoxMembers_SelectedIndexChanged);
        this.imageListMembers.Images.Clear();
        this.imageListMembers.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
        // 
        // buttonCancel
        // 
        this.buttonCancel.Dock = System.Windows.Forms.DockStyle.Right;
        this.buttonCancel.IsTextUnderImage = false;
        this.buttonCancel.Location = new System.Drawing.Point(120, 0);
        this.buttonCancel.Name = "buttonCancel";
        this.buttonCancel.Size = new System.Drawing.Size(100, 50);
        this.buttonCancel.TabIndex = 2;
        this.buttonCancel.Text = "Close";
        this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
        // 
        // panelMembers
        // 
        this.panelMembers.Controls.Add(this.listBoxMembers);
        this.panelMembers.Controls.Add(this.panelMembersHeader);
        this.panelMembers.Dock = System.Windows.Forms.DockStyle.Fill;
        this.panelMembers.Location = new System.Drawing.Point(0, 0);
        this.panelMembers.Name = "panelMembers";
        this.panelMembers.Size = new System.Drawing.Size(220, 224);
        // 
        // panelMembersHeader
        // 
        this.panelMembersHeader.Controls.Add(this.navigateEndButton);
        this.panelMembersHeader.Controls.Add(this.navigateNextButton);
        this.panelMembersHeader.Controls.Add(this.navigatePrevButton);
        this.panelMembersHeader.Controls.Add(this.navigateBeginButton);
        this.panelMembersHeader.Controls.Add(this.imageButtonNewMember);
        this.panelMembersHeader.Controls.Add(this.imageButtonImport);
        this.panelMembersHeader.Controls.Add(this.imageButtonProperties);
        this.panelMembersHeader.Controls.Add(this.imageButtonDeleteMember);
        this.panelMembersHeader.Dock = System.Windows.Forms.DockStyle.Top;
        this.panelMembersHeader.Location = new System.Drawing.Point(0, 0);
        this.panelMembersHeader.Name = "panelMembersHeader";
        this.panelMembersHeader.Size = new System.Drawing.Size(220, 22);
        // 
        // imageButtonImport
        // 
        this.imageButtonImport.Location = new System.Drawing.Point(72, 1);
        this.imageButtonImport.Name = "imageButtonImport";
        this.imageButtonImport.Size = new System.Drawing.Size(20, 20);
        this.imageButtonImport.TabIndex = 10;
        this.imageButtonImport.Text = "Import";
        this.imageButtonImport.Click += new System.EventHandler(this.imageButtonImport_Click);
        // 
        // imageButtonGroupProperties
        // 
        this.imageButtonGroupProperties.Location = new System.Drawing.Point(46, 1);
        this.imageButtonGroupProperties.Name = "imageButtonGroupProperties";
        this.imageButtonGroupProperties.Size = new System.Drawing.Size(20, 20);
        this.imageButtonGroupProperties.TabIndex = 10;
        this.imageButtonGroupProperties.Text = "imageButton1";
        this.imageButtonGroupProperties.Click += new System.EventHandler(this.imageButtonGroupProperties_Click);
        // 
        // navigateBeginButton
        // 
        this.navigateBeginButton.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
        this.navigateBeginButton.Location = new System.Drawing.Point(98, 1);
        this.navigateBeginButton.Name = "navigateBeginButton";
        this.navigateBeginButton.Size = new System.Drawing.Size(30, 20);
        this.navigateBeginButton.TabIndex = 11;
        this.navigateBeginButton.Text = "|<";
        this.navigateBeginButton.Click += new System.EventHandler(this.navigateBeginButton_Click);
        // 
        // navigatePrevButton
        // 
        this.navigatePrevButton.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
        this.navigatePrevButton.Location = new System.Drawing.Point(128, 1);
        this.navigatePrevButton.Name = "navigatePrevButton";
        this.navigatePrevButton.Size = new System.Drawing.Size(30, 20);
        this.navigatePrevButton.TabIndex = 11;
        this.navigatePrevButton.Text = "<<";
        this.navigatePrevButton.Click += new System.EventHandler(this.navigatePrevButton_Click);
        // 
        // navigateNextButton
        // 
        this.navigateNextButton.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
        this.navigateNextButton.Location = new System.Drawing.Point(158, 1);
        this.navigateNextButton.Name = "navigateNextButton";
        this.navigateNextButton.Size = new System.Drawing.Size(30, 20);
        this.navigateNextButton.TabIndex = 11;
        this.navigateNextButton.Text = ">>";
        this.navigateNextButton.Click += new System.EventHandler(this.navigateNextButton_Click);
        // 
        // navigateEndButton
        // 
        this.navigateEndButton.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
        this.navigateEndButton.Location = new System.Drawing.Point(188, 1);
        this.navigateEndButton.Name = "navigateEndButton";
        this.navigateEndButton.Size = new System.Drawing.Size(30, 20);
        this.navigateEndButton.TabIndex = 11;
        this.navigateEndButton.Text = ">|";
        this.navigateEndButton.Click += new System.EventHandler(this.navigateEndButton_Click);
        // 
        // GroupWindow2
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        this.Name = "GroupWindow2";
        this.panelControl.ResumeLayout(false);
        this.panelHeader.ResumeLayout(false);
        this.panelContent.ResumeLayout(false);
        this.panelMembers.ResumeLayout(false);
        this.panelMembersHeader.ResumeLayout(false);
        this.ResumeLayout(false);
    }

    /// <summary>
    /// Resolved anew from the service locator on every read, not cached; it is null when the window
    /// has no service locator.
    /// </summary>
    private IGroupRepository Repository
    {
        get { return ServiceLocator == null ? null : ServiceLocator.Resolve<IGroupRepository>(); }
    }

    
    /// <summary>
    /// Makes group loading run once, on the first OnShown, even if the window is shown again later.
    /// </summary>
    private bool _firstShown = true;
    protected override void OnShown()
    {
        base.OnShown();

        if (_firstShown)
        {
            _firstShown = false;
            OnFirstShown();
        }
    }
    /// <summary>
    /// offset is the index of the first member row on the current page. It is reset to 0 whenever
    /// the combo selection changes, and it changes only through the navigation buttons.
    /// </summary>
    int offset;
    /// <summary>
    /// Page size, used by LoadMembers and by all navigation arithmetic.
    /// </summary>
    int count = 100;
    /// <summary>
    /// Member count of the selected group from MembersAdapter; UpdateButtonState compares it with
    /// offset + count.
    /// </summary>
    private int totalRows;
    private void OnFirstShown()
    {
        LoadGroups();
        
    }
    /// <summary>
    /// InitializeComponent must run before InitButtons, because InitButtons sets images on the
    /// controls it creates.
    /// </summary>
    public GroupWindow2(IServiceLocator serviceLocator, Window next)
        : base(serviceLocator, next)
    {
        InitializeComponent();
        InitButtons();
    }

    /// <summary>
    /// Sets images and initial states. Of the group and member buttons only New Group starts
    /// enabled, until a selection makes EnableButtons run. Navigation starts on the first page
    /// (begin/prev off, next/end on) until UpdateButtonState recalculates from totalRows.
    /// </summary>
    private void InitButtons()
    {
        imageButtonNewGroup.Image = Properties.Resources.NewFolderHS;
        imageButtonNewGroup.DisableImage = Properties.Resources.NewFolderHS_disable;
        imageButtonNewGroup.Enabled = true;

        imageButtonDeleteGroup.Image = Properties.Resources.DeleteFolderHS;
        imageButtonDeleteGroup.DisableImage = Properties.Resources.DeleteFolderHS_disable;
        imageButtonDeleteGroup.Enabled = false;

        imageButtonGroupProperties.Image = Properties.Resources.Properties;
        imageButtonGroupProperties.DisableImage = Properties.Resources.Properties_disable;
        imageButtonGroupProperties.Enabled = false;

        imageButtonNewMember.Image = Properties.Resources.user_new;
        imageButtonNewMember.DisableImage = Properties.Resources.user_new_disable;
        imageButtonNewMember.Enabled = false;

        imageButtonDeleteMember.Image = Properties.Resources.user_delete;
        imageButtonDeleteMember.DisableImage = Properties.Resources.user_delete_disable;
        imageButtonDeleteMember.Enabled = false;

        imageButtonProperties.Image = Properties.Resources.Properties;
        imageButtonProperties.DisableImage = Properties.Resources.Properties_disable;
        imageButtonProperties.Enabled = false;

        buttonCancel.Image = Properties.Resources.close_32;
        buttonCancel.DisableImage = Properties.Resources.close_32;
        buttonCancel.Text = "Close";

        imageButtonImport.Image = Properties.Resources.Webcontrol_ImportCatalogPart;
        imageButtonImport.DisableImage = Properties.Resources.Webcontrol_ImportCatalogPart;
        imageButtonImport.Text = "Import";
        navigateBeginButton.Enabled = false;
        navigatePrevButton.Enabled = false;
        navigateEndButton.Enabled = true;
        navigateNextButton.Enabled = true;

    }

    /// <summary>
    /// Non-null only while an outermost DoWaitingAction is running; nested calls reuse it and do
    /// not open a second form.
    /// </summary>
    private WaitForm _waitForm;

    private void DoLoadWaitingAction(Action runner)
    {
        DoWaitingAction("Loading ...", runner, "Groups loading was failed");
    }

    /// <summary>
    /// Only the outermost call, when _waitForm is null, disables the window and shows the wait
    /// form; nested calls just run the runner. An exception from runner is shown to the user and
    /// logged, not rethrown, so the caller carries on. The finally block restores the window only
    /// when this call created the form.
    /// </summary>
    private void DoWaitingAction(string statusText, Action runner, string errorText)
    {
        var showWait = _waitForm == null;
        if (showWait)
        {
            Enabled = false;
            _waitForm = new WaitForm { Status = statusText };
            _waitForm.Show();
            // Pumps messages so the wait form paints before runner blocks the UI thread.
            Windows.Application.DoEvents();
        }

        try
        {
            try
            {
                runner();
            }
            catch (Exception ex)
            {
                MessageBox.Show(errorText, ProductInfo.ProductName);
                Log.Error(errorText, ex);
            }
        }
        finally
        {
            if (showWait)
            {
                _waitForm.Close();
                _waitForm = null;
                Enabled = true;
            }
        }
    }

    private void LoadGroups()
    {
        LoadGroups(null);
    }

    /// <summary>
    /// While _groupSelecting is true, OnSelectedGroupChanged ignores combo events, so a batch of
    /// combo edits causes one refresh at EndGroupSelect.
    /// </summary>
    private bool _groupSelecting = false;
    /// <summary>
    /// The combo item last handled by OnSelectedGroupChanged; EndGroupSelect compares the current
    /// item against it to tell whether the batch changed the selection.
    /// </summary>
    private object _selectedGroup;

    private void BeginGroupSelect()
    {
        _groupSelecting = true;
    }

    private void EndGroupSelect()
    {
        EndGroupSelect(true);
    }

    /// <summary>
    /// The comparison is by reference on object. After a rename the combo holds a new string
    /// object, so it differs from _selectedGroup and the state refreshes. Passing false skips
    /// reloading the members.
    /// </summary>
    private void EndGroupSelect(bool reloadMembers)
    {
        _groupSelecting = false;
        if (comboBoxGroups.SelectedItem != _selectedGroup)
        {
            OnSelectedGroupChanged(reloadMembers);
        }
    }

    /// <summary>
    /// Appends the repository's group names to the combo, then selects the given group or, with
    /// none given, the first one. Combo events are suppressed meanwhile, and EndGroupSelect makes a
    /// single refresh for the final selection.
    /// </summary>
    private void LoadGroups(string selectedGroup)
    {
        BeginGroupSelect();

        try
        {
            var groups = Repository.LoadGroupNames().ToList();
            groups.ForEach(group => comboBoxGroups.Items.Add(group));
            // Does nothing if no item is selected yet; the refresh from EndGroupSelect computes
            // the count again for the chosen group.
            GetMembersCount();

            if (!String.IsNullOrEmpty(selectedGroup))
                comboBoxGroups.SelectedItem = selectedGroup;
            else if (groups.Count > 0)
                comboBoxGroups.SelectedIndex = 0;
        }
        finally
        {
            EndGroupSelect();
        }
    }

    /// <summary>
    /// Reloads the page of rows offset..offset+count-1 for the group named by the combo's Text. The
    /// list is cleared first, so a null group leaves it empty. BeginUpdate and EndUpdate avoid a
    /// repaint per item, and the finally block runs EndUpdate even when the repository throws;
    /// DoWaitingAction then reports the error.
    /// </summary>
    private void LoadMembers()
    {
        listBoxMembers.BeginUpdate();

        try
        {
            listBoxMembers.Items.Clear();

            var groupName = this.comboBoxGroups.Text;
            var group = Repository.LoadByGroupName(groupName,offset,count);
            var members = group == null ? null : group.Members.ToList();
            if (members != null)
                members.ForEach(member => listBoxMembers.Items.Add(new MemberListItem(member)));
        }
        finally
        {
            listBoxMembers.EndUpdate();
        }
    }
    
    /// <summary>
    /// Stores the group first, then adds and selects it inside a selection batch. The combo handler
    /// still runs during the batch and resets offset to 0; the member reload waits until
    /// EndGroupSelect.
    /// </summary>
    private void CreateGroup(string groupName)
    {
        if (String.IsNullOrEmpty(groupName))
            return;

        Repository.CreateGroup(groupName);

        BeginGroupSelect();
        try
        {
            comboBoxGroups.Items.Add(groupName);
            comboBoxGroups.SelectedItem = groupName;
        }
        finally
        {
            EndGroupSelect();
        }
    }

    /// <summary>
    /// Deletes by license id the members held in the list, which is the loaded page, then deletes
    /// the group and removes it from the combo.
    /// </summary>
    private void DeleteGroup()
    {
        var groupName = comboBoxGroups.Text;
        if (String.IsNullOrEmpty(groupName))
            return;

        foreach (MemberListItem item in listBoxMembers.Items)
        {
            var member = item.Member;
            if (member != null)
                Repository.DeleteMember(member.LicenseId);
        }
        Repository.DeleteGroup(groupName);

        BeginGroupSelect();
        try
        {
            var selectedIndex = comboBoxGroups.SelectedIndex;
            comboBoxGroups.Items.Remove(groupName);
            // fix selected index if its index >= count after remove operation
            // wa need this because of Compact Framework Combo Box does not change SelectedIndex automatically
            for (; selectedIndex >= comboBoxGroups.Items.Count; selectedIndex--) ;
            // Worked example: with three groups and index 2 deleted, the count becomes 2 and the
            // loop steps the index down to 1; deleting the only group leaves count 0 and index -1,
            // meaning no selection.
            comboBoxGroups.SelectedIndex = selectedIndex;
        }
        finally
        {
            EndGroupSelect();
        }
    }

    private void imageButtonNewGroup_Click(object sender, EventArgs e)
    {
        var groupName = ShowNewGroupDialog();
        if (String.IsNullOrEmpty(groupName))
            return;

        CreateGroup(groupName);
    }

    /// <summary>
    /// Asks for confirmation only when the list has members, defaulting to No; a group with an
    /// empty list is deleted without asking. The count shown is the list count, i.e. the loaded
    /// page.
    /// </summary>
    private void imageButtonDeleteGroup_Click(object sender, EventArgs e)
    {
        var groupName = comboBoxGroups.Text;
        if (String.IsNullOrEmpty(groupName))
            return;

        var membersCount = listBoxMembers.Items.Count;
        if (membersCount > 0)
        {
            var message = String.Format("Are you sure you want to delete the group \"{0}\" ({1} member(s)) ?", groupName, membersCount);
            var caption = "Delete group";
            var confirmResult = MessageBox.Show(message,
                                                caption, 
                                                MessageBoxButtons.YesNo, 
                                                MessageBoxIcon.Question, 
                                                MessageBoxDefaultButton.Button2);
            if (confirmResult != DialogResult.Yes)
                return;
        }

        DoWaitingAction("Deleting ...", DeleteGroup, "Group deleting was failed.");
    }

    /// <summary>
    /// Renames the selected group. The dialog returns null on cancel or an unchanged name. The
    /// repository is updated first, then the combo item is replaced in place. EndGroupSelect(false)
    /// refreshes the count and buttons without reloading members, since the group's contents have
    /// not changed.
    /// </summary>
    private void imageButtonGroupProperties_Click(object sender, EventArgs e)
    {
        var groupName = comboBoxGroups.Text;
        if (String.IsNullOrEmpty(groupName))
            return;

        var newGroupName = ShowGroupPropertiesDialog(groupName);
        if (String.IsNullOrEmpty(newGroupName))
            return;

        Repository.UpdateGroupName(groupName, newGroupName);

        BeginGroupSelect();
        try
        {
            var index = comboBoxGroups.SelectedIndex;
            comboBoxGroups.Items[index] = newGroupName;
            // Setting Text as well keeps the displayed name in step; other handlers read Text as
            // the current group name.
            comboBoxGroups.Text = newGroupName;
        }
        finally
        {
            EndGroupSelect(false);
        }
    }

    /// <summary>
    /// The dialog creates the member record, or moves an existing one, before the repository links
    /// it to the group. The new item is appended, scrolled into view and selected, which runs
    /// EnableButtons through SelectedIndexChanged.
    /// </summary>
    private void imageButtonNewMember_Click(object sender, EventArgs e)
    {
        var groupName = comboBoxGroups.Text;
        if (String.IsNullOrEmpty(groupName))
            return;

        var member = ShowNewMemberDialog();
        if (member == null)
            return;

        Repository.AddMemberToGroup(groupName, member.LicenseId);

        var item = listBoxMembers.Items.Add(new MemberListItem(member));
        var index = listBoxMembers.Items.IndexOf(item);
        listBoxMembers.EnsureVisible(index);
        listBoxMembers.SelectedIndex = index;
    }

    /// <summary>
    /// Asks for confirmation (default No), deletes the member by license id, removes its item, then
    /// selects the neighbouring item.
    /// </summary>
    private void imageButtonDeleteMember_Click(object sender, EventArgs e)
    {
        var memberItem = GetSelectedMemberItem();
        if (memberItem == null)
            return;

        var message = String.Format("Are you sure you want to delete the member \"{0}\" ?", memberItem.Text);
        var caption = "Delete member";
        var confirmResult = MessageBox.Show(message,
                                            caption,
                                            MessageBoxButtons.YesNo,
                                            MessageBoxIcon.Question,
                                            MessageBoxDefaultButton.Button2);
        if (confirmResult != DialogResult.Yes)
            return;

        var member = memberItem.Member;
        Repository.DeleteMember(member.LicenseId);

        // The index is captured before Remove, because it is used to pick the neighbour. For
        // example, with 5 items and index 4 removed, the loop below moves it to 3; removing the
        // only item gives -1.
        var selectedIndex = listBoxMembers.SelectedIndex;
        listBoxMembers.Items.Remove(memberItem);

        // fix selected index if its index >= count after remove operation
        for (; selectedIndex >= listBoxMembers.Items.Count; selectedIndex--) ;

        listBoxMembers.EnsureVisible(selectedIndex);
        listBoxMembers.SelectedIndex = selectedIndex;
    }

    /// <summary>
    /// On OK the updated member from the repository replaces both the item's text and its Member.
    /// </summary>
    private void imageButtonProperties_Click(object sender, EventArgs e)
    {
        var memberItem = GetSelectedMemberItem();
        if (memberItem == null)
            return;

        var member = memberItem.Member;
        var newMember = ShowMemberPropertiesDialog(member);
        if (newMember != null)
            memberItem.Update(newMember);
    }

    /// <summary>
    /// The range check rejects -1 and any index beyond the list; the as cast returns null for an
    /// item that is not a MemberListItem.
    /// </summary>
    private MemberListItem GetSelectedMemberItem()
    {
        var index = listBoxMembers.SelectedIndex;
        if (index < 0 || index >= listBoxMembers.Items.Count)
            return null;

        return listBoxMembers.Items[index] as MemberListItem;
    }

    private void buttonCancel_Click(object sender, EventArgs e)
    {
        Close();
    }

    /// <summary>
    /// Resets offset before anything else so a newly chosen group opens on its first page; this
    /// runs even during a selection batch, when the call below returns at once.
    /// </summary>
    private void comboBoxGroups_SelectedIndexChanged(object sender, EventArgs e)
    {
        offset = 0;
        OnSelectedGroupChanged();
    }

    private void OnSelectedGroupChanged()
    {
        OnSelectedGroupChanged(true);
    }

    /// <summary>
    /// Ignored during a batch. Otherwise it records the selection, refreshes totalRows and the
    /// navigation buttons, reloads the page if asked, and updates the other buttons. Each
    /// DoLoadWaitingAction opens its own wait form unless one is already open.
    /// </summary>
    private void OnSelectedGroupChanged(bool reloadMembers)
    {
        if (_groupSelecting)
            return;

        _selectedGroup = comboBoxGroups.SelectedItem;

        DoLoadWaitingAction(GetMembersCount);
  
        
        if(reloadMembers)
            DoLoadWaitingAction(LoadMembers);
        EnableButtons();
    }
    
    /// <summary>
    /// Reads the count through MembersAdapter directly rather than the Repository. With no
    /// selection, totalRows and the navigation buttons keep their previous state.
    /// </summary>
    private void GetMembersCount() 
    {
        var group = comboBoxGroups.SelectedItem == null ? null : comboBoxGroups.SelectedItem.ToString();
        if (group != null)
        {
            totalRows = DalviVia.CE.App.Data.Database.MembersAdapter.GetMembersCount(group);
            UpdateButtonState();
        }
    }

    private void listBoxMembers_SelectedIndexChanged(object sender, EventArgs e)
    {
        EnableButtons();
    }

    /// <summary>
    /// New Group is always enabled; the group buttons and New Member need a selected group, and
    /// Delete Member and Properties need a selected list item.
    /// </summary>
    private void EnableButtons()
    {
        var hasGroup = comboBoxGroups.SelectedIndex >= 0;
        imageButtonNewGroup.Enabled = true;
        imageButtonDeleteGroup.Enabled = hasGroup;
        imageButtonGroupProperties.Enabled = hasGroup;

        var hasMember = listBoxMembers.SelectedIndex >= 0;
        imageButtonNewMember.Enabled = hasGroup;
        imageButtonDeleteMember.Enabled = hasMember;
        imageButtonProperties.Enabled = hasMember;
    }

    /// <summary>
    /// Checks only the names loaded into the combo; string equality there is case-sensitive.
    /// </summary>
    private bool ContainsGroup(string groupName)
    {
        return comboBoxGroups.Items.Contains(groupName);
    }

    /// <summary>
    /// Worked example: if "New Group" and "New Group (1)" exist, the loop tries "New Group (1)" and
    /// then returns "New Group (2)".
    /// </summary>
    private string CreateNewGroupName()
    {
        var groupName = "New Group";
        var format = groupName + " ({0})";

        var i = 0;
        while(ContainsGroup(groupName))
        {
            i++;
            groupName = String.Format(format, i);
        }
        return groupName;
    }

    /// <summary>
    /// Prompts again recursively on an empty or duplicate name, each time with a freshly generated
    /// default; it returns null only when the dialog is cancelled.
    /// </summary>
    private string ShowNewGroupDialog()
    {
        var groupName = CreateNewGroupName();

        var title = "Create group";
        var hint = "Please enter group name";
        using (var dlg = new TextEditDialog())
        {
            dlg.Text = title;
            dlg.Hint = hint;
            dlg.InputText = groupName;

            if (dlg.ShowDialog() != DialogResult.OK)
                return null;

            groupName = dlg.InputText;
        }
        if (String.IsNullOrEmpty(groupName))
            return ShowNewGroupDialog();

        if (ContainsGroup(groupName))
        {
            var message = String.Format("Group \"{0}\" already exists", groupName);
            MessageBox.Show(message, title);
            return ShowNewGroupDialog();
        }

        return groupName;
    }

    /// <summary>
    /// Returns null on cancel or when the name is unchanged (case-sensitive). An empty or taken
    /// name opens the dialog again, prefilled with the original name.
    /// </summary>
    private string ShowGroupPropertiesDialog(string groupName)
    {
        var oldGroupName = groupName;
        var title = "Group properties";
        var hint = "Group name";
        using (var dlg = new TextEditDialog())
        {
            dlg.Text = title;
            dlg.Hint = hint;
            dlg.InputText = groupName;

            if (dlg.ShowDialog() != DialogResult.OK)
                return null;

            groupName = dlg.InputText;
        }
        if (String.IsNullOrEmpty(groupName))
            return ShowGroupPropertiesDialog(oldGroupName);

        if (groupName.Equals(oldGroupName))
            return null;

        if (ContainsGroup(groupName))
        {
            var message = String.Format("Group \"{0}\" already exists", groupName);
            MessageBox.Show(message, title);
            return ShowGroupPropertiesDialog(oldGroupName);
        }

        return groupName;
    }

    private bool ContainsMember(string memberLicenseId)
    {
        return Repository.ContainsMember(memberLicenseId);
    }

    /// <summary>
    /// Prefilled with a default name and an empty license and comments. If the license already
    /// exists, the user is asked to move that member: No reopens a blank dialog, discarding the
    /// input, and Yes deletes the existing record. The member is then created and read back by
    /// license id so the stored record is returned.
    /// </summary>
    private IGroupMember ShowNewMemberDialog() 
    {
        var title = "New Member";
        var memberName = "Member Name";
        var memberDLID = String.Empty;
        var memberComments = String.Empty;

        using (var dlg = new MemberEditForm { Text = title, MemberName = memberName, DLID =  memberDLID, Comments = memberComments})
        {
            if (dlg.ShowDialog() != DialogResult.OK)
                return null;
                
            memberName = dlg.MemberName;
            memberDLID = dlg.DLID;
            memberComments = dlg.Comments;
        }

        // Short-circuit evaluation shows the move prompt only when the license already exists.
        if (ContainsMember(memberDLID) && ShowRemoveMemberDialog(memberDLID) == DialogResult.No)
        {
            return ShowNewMemberDialog();

        }
        Repository.CreateMember(memberName, memberDLID, memberComments);
        return Repository.LoadByLicenseId(memberDLID);
    }

    /// <summary>
    /// Any answer other than No deletes the existing member from the repository and removes its
    /// items from the list. The items are collected first and removed afterwards, because removing
    /// them while the foreach walks Items would break the enumeration.
    /// </summary>
    private DialogResult ShowRemoveMemberDialog(string licenseId)
    {
        var message = String.Format("Member with DL#{0} already exists.", licenseId) + System.Environment.NewLine + "Would you like to move it to selected group?";
        var caption = "Remove Member";
        var confirmResult = MessageBox.Show(message,
                                            caption,
                                            MessageBoxButtons.YesNo,
                                            MessageBoxIcon.Question,
                                            MessageBoxDefaultButton.Button2);

        if (confirmResult != DialogResult.No)
        {
            Repository.DeleteMember(licenseId);
            var items = new List<ListItem>();
            foreach (var x in listBoxMembers.Items)
            {
                var memberListItem = x as MemberListItem;
                if (memberListItem.Member.LicenseId == licenseId)
                    items.Add(memberListItem);
            }

            items.ForEach(item => listBoxMembers.Items.Remove(item));
        }
        return confirmResult;
    }

    /// <summary>
    /// Prefilled with the member's values; cancel returns null. A changed license that already
    /// belongs to another member prompts a move, and No reopens the dialog with the original
    /// values. The update keeps the member's Time and Id.
    /// </summary>
    private IGroupMember ShowMemberPropertiesDialog(IGroupMember member) 
    {
        var title = "Member properties";
        var memberName = member.Name;
        var memberLicense = member.LicenseId;
        var memberComments = member.Comments; 

        using (var dlg = new MemberEditForm { Text = title, MemberName = memberName, DLID = memberLicense, Comments = memberComments})
        {
            if (dlg.ShowDialog() != DialogResult.OK)
                return null;

            memberName = dlg.MemberName;
            memberLicense = dlg.DLID;
            memberComments = dlg.Comments;
        }
        if (!memberLicense.Equals(member.LicenseId) && ContainsMember(memberLicense) )
        {
            if (ShowRemoveMemberDialog(memberLicense) == DialogResult.No)
            {
                return ShowMemberPropertiesDialog(member);
            }
        }
        member = Repository.UpdateMember(memberLicense, memberName,  memberComments, member.Time, member.Id);
        return member;
    }

    /// <summary>
    /// Reads import\import.csv from the startup folder, one member per line as
    /// name,license,comments with fields trimmed, adding each to the group named in the combo. A
    /// progress dialog shows the percentage read, and afterwards the count and the current page are
    /// refreshed.
    /// </summary>
    private void imageButtonImport_Click(object sender, EventArgs e)
    {
       string path = System.IO.Path.Combine(DalviVia.CE.Environment.GetStartupPath(), "import\\import.csv");
       if (!System.IO.File.Exists(path))
       {
           System.Windows.Forms.MessageBox.Show(@"File ""import\import.csv"" not found", @"Error");
           return;
        }
       FileStream fs = null;
       try
       {
           fs = System.IO.File.OpenRead(path);
       }
       catch
       {
           System.Windows.Forms.MessageBox.Show(@"File ""import\import.csv"" cannot be opened", @"Error");
           return;
       }
       StreamReader streamReader = new StreamReader(fs);
       var dialog = new LoadGroupDialog();
       long loadedBytes = 0;
       long length = fs.Length;

       var template = "Loading Records {0}%";
       dialog.LoadingText = String.Format(template, 0);
       dialog.Show();
       dialog.Refresh();
       // The clear runs before any line is read and only for a non-empty file; an empty file
       // leaves the stored members as they were.
       if (length > 0)
           Database.MembersAdapter.Clear();
       while (!streamReader.EndOfStream)
       {
           try
           {
               var line = streamReader.ReadLine();
               // Progress counts the bytes of each line under Encoding.Default, without its line
               // ending. For example, after lines totalling 250 bytes of a 1000-byte file it shows
               // 25%.
               loadedBytes += Encoding.Default.GetByteCount(line);
               var progress = (int)(((double)loadedBytes / (double)length) * 100.0);
               dialog.LoadingText = String.Format(template, progress);
               dialog.Refresh();
               // Splits on every comma, with no quoting. For example, "Ann, D1 , hi" gives three
               // trimmed fields, while a comment containing a comma gives four fields and the line
               // is skipped.
               var spl = line.Split(new[] { ',' });
               var splited = spl.Select(x => x.Trim()).ToArray();

               if(splited.Count() !=3)
                    continue;
               var name = splited[0];
               var license = splited[1];
               var comments = splited[2];

               // Members are added to the selected group. Exceptions on a line are swallowed, and
               // the import moves on to the next line.
               Repository.NewMemberIntoGroup(name, license, comments, comboBoxGroups.Text);
           }
           catch
           {
           }
       }
       dialog.Close();
       if(fs!=null)
       {
           fs.Close();
           fs.Dispose();
       }
       // Each refresh runs under its own wait form, since no wait action is open here.
       DoLoadWaitingAction(GetMembersCount);
       DoLoadWaitingAction(LoadMembers);
    }

    private void navigateBeginButton_Click(object sender, EventArgs e)
    {
        offset = 0;
        UpdateButtonState();
        DoLoadWaitingAction(LoadMembers);
        EnableButtons();
    }

    /// <summary>
    /// Worked example with totalRows 250 and count 100: at offset 0, begin/prev are off and
    /// next/end on (100 &lt; 250); at offset 150, begin/prev are on and next/end off, since 250
    /// &lt; 250 is false.
    /// </summary>
    private void UpdateButtonState()
    {
        if (offset > 0)
        {
            navigateBeginButton.Enabled = true;
            navigatePrevButton.Enabled = true;
        }
        else
        {
            navigateBeginButton.Enabled = false;
            navigatePrevButton.Enabled = false;
            
        }
        if (offset + count < totalRows)
        {
            navigateEndButton.Enabled = true;
            navigateNextButton.Enabled = true;
        }
        else
        {
            navigateEndButton.Enabled = false;
            navigateNextButton.Enabled = false;
        }
        
    }

    private void navigatePrevButton_Click(object sender, EventArgs e)
    {
        // Example: offset 150 becomes 50, and 50 becomes 0 because of the clamp.
        offset = Math.Max(0, offset - count);
        UpdateButtonState();
        DoLoadWaitingAction(LoadMembers);
        EnableButtons();
    }

    private void navigateNextButton_Click(object sender, EventArgs e)
    {
        // Capped at the start of the last full page. With totalRows 250, offset 100 becomes
        // min(200, 150) = 150, so the last page shows rows 150–249.
        offset = Math.Min(offset + count, totalRows - count);
        UpdateButtonState();
        DoLoadWaitingAction(LoadMembers);
        EnableButtons();
    }

    private void navigateEndButton_Click(object sender, EventArgs e)
    {
        // Example: with 250 rows, offset becomes 150; with fewer than count rows it is 0.
        offset = Math.Max(0, totalRows - count);
        UpdateButtonState();
        DoLoadWaitingAction(LoadMembers);
        EnableButtons();
    }

    /// <summary>
    /// List item that carries its member; the displayed text is the member's ToString().
    /// </summary>
    private class MemberListItem : ListItem
    {
        public IGroupMember Member { get; private set; }

        public MemberListItem(IGroupMember member)
            : base(member.ToString())
        {
            Member = member;
        }

        public MemberListItem(IGroupMember member, int imageIndex)
            : base(member.ToString(), imageIndex)
        {
            Member = member;
        }

        /// <summary>
        /// Replaces the text and the member together so the display matches the stored record after
        /// an edit.
        /// </summary>
        public void Update(IGroupMember member)
        {
            Text = member.ToString();
            Member = member;
        }
    }

    }
}
