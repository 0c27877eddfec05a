/*
 * Loads groups and their members from a repository resolved through the service locator, shows
 * them as a two-level tree, and writes the whole tree back when OK is pressed. Top-level nodes are
 * GroupTreeNode and their children are MemberTreeNode; several methods cast on that shape without
 * checking. The dialog helpers edit or create nodes and return null on cancel, while they and the
 * delete handlers set hasChanges, which Cancel reads before closing. A member offered through
 * AddExternalMember is shown in a panel and added to the selected group with Add. The sync handler
 * saves the tree, synchronizes the database groups, then reloads the tree while a progress form
 * shows the stages.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DalviVia.CE.App.Core;
using DalviVia.CE.App.Data;
using DalviVia.CE.App.Properties;
using DalviVia.CE.Windows;
using DalviVia.CE.Windows.Forms;
using DalviVia.CE.Windows.IoC;
using Application = DalviVia.CE.Windows.Application;

namespace DalviVia.CE.App.Groups
{
	internal partial class GroupWindow : LayoutWindow
	{
		/// <summary>
		/// Set by the group and member dialogs and by deletions; only ButtonCancelClick reads it,
		/// and nothing here resets it.
		/// </summary>
		private bool hasChanges;
		/// <summary>
		/// Set only while buttonSync_Click runs its using block, so that OnSessionProgress, called
		/// by the sync session, can update the form.
		/// </summary>
		private ProgressForm _progressForm;

		/// <summary>
		/// Resolved on every access and null when there is no locator; LoadTree and SaveTree call
		/// it directly, so they need a locator that resolves a repository.
		/// </summary>
		private IGroupRepository Repository
		{
			get
			{
				var locator = ServiceLocator;
				return locator == null ? null : locator.Resolve<IGroupRepository>();
			}
		}

		/// <summary>
		/// Replaced by a new GroupMember each time the external member is edited or added, so later
		/// edits start from the latest values.
		/// </summary>
		private IGroupMember ExternalMember { get; set; }

		/// <summary>
		/// InitializeComponent must run first because InitButtons and the event wiring use the
		/// controls it creates; the tree is filled last, once its handlers are attached.
		/// </summary>
		public GroupWindow(IServiceLocator serviceLocator, Window next)
			: base(serviceLocator, next)
		{
			InitializeComponent();
			buttonSync.Visible = false;
			InitButtons();
			treeViewGroups.AfterExpand += TreeViewGroupsAfterExpand;
			treeViewGroups.AfterCollapse += TreeViewGroupsAfterCollapse;
			treeViewGroups.AfterSelect += TreeViewGroupsAfterSelect;
			LoadTree();
		}

		/// <summary>
		/// Only New group and the external member button start enabled; the others wait until
		/// TreeViewGroupsAfterSelect enables them for the selected node.
		/// </summary>
		private void InitButtons()
		{
			imageButtonNewGroup.Image = Resources.NewFolderHS;
			imageButtonNewGroup.DisableImage = Resources.NewFolderHS_disable;
			imageButtonNewGroup.Enabled = true;

			imageButtonDeleteGroup.Image = Resources.DeleteFolderHS;
			imageButtonDeleteGroup.DisableImage = Resources.DeleteFolderHS_disable;
			imageButtonDeleteGroup.Enabled = false;

			imageButtonNewMember.Image = Resources.user_new;
			imageButtonNewMember.DisableImage = Resources.user_new_disable;
			imageButtonNewMember.Enabled = false;

			imageButtonDeleteMember.Image = Resources.user_delete;
			imageButtonDeleteMember.DisableImage = Resources.user_delete_disable;
			imageButtonDeleteMember.Enabled = false;

			imageButtonProperties.Image = Resources.Properties;
			imageButtonProperties.DisableImage = Resources.Properties_disable;
			imageButtonProperties.Enabled = false;

			buttonExternalMember.Image = Resources.user;
			buttonExternalMember.DisableImage = Resources.user_disable;
			buttonExternalMember.IsTextUnderImage = false;
			buttonExternalMember.Enabled = true;
			
			buttonOK.Image = Resources.apply_32;
			buttonOK.DisableImage = Resources.apply_32;
			buttonOK.Text = "OK";

			buttonCancel.Image = Resources.close_32;
			buttonCancel.DisableImage = Resources.close_32;
			buttonCancel.Text = "Cancel";
		}

		public void AddExternalMember(IGroupMember member)
		{
			// A null member is ignored, and so is any call while the panel is already shown, so
			// the first member offered stays; nothing in this class hides the panel again.
			if (member == null || panelExternalMember.Visible) return;
			buttonExternalMember.Text = MemberTreeNode.ComposeText(member.Name, member.LicenseId);
			ExternalMember = member;
			panelExternalMember.Visible = true;
		}

		/// <summary>
		/// The group name is kept apart from Text so that lookups and saving use it rather than the
		/// displayed label.
		/// </summary>
		private class GroupTreeNode : TreeNode
		{
			public string GroupName { get; set; }

			public static GroupTreeNode Create(string groupName)
			{
				return new GroupTreeNode
					{
						Text = groupName,
						ImageIndex = 0,
						SelectedImageIndex = 0,
						GroupName = groupName
					};
			}
		}

		/// <summary>
		/// Members use image 2; groups use images 0 and 1, which ProcessToggle swaps.
		/// </summary>
		private class MemberTreeNode : TreeNode
		{
			public string MemberName { get; set; }
			public string DLID { get; set; }
			public string Comments { get; set; }
			public DateTime? Time { get; set; }

			public static MemberTreeNode Create(string memberName, string memberDLID, string comments, DateTime? time)
			{
				var res = new MemberTreeNode
					{
						ImageIndex = 2,
						SelectedImageIndex = 2,
						MemberName = memberName,
						DLID = memberDLID,
						Comments = comments,
						Time = time
					};
				res.Text = ComposeText(memberName, memberDLID);
				return res;
			}

			/// <summary>
			/// For example, name "Ann" and DL# "123" give "Ann (DL#123)".
			/// </summary>
			public static string ComposeText(string memberName, string memberDLID)
			{
				return String.Format("{0} (DL#{1})", memberName, memberDLID);
			}
		}

		/// <summary>
		/// Only group nodes change image; members keep image 2.
		/// </summary>
		private void ProcessToggle(TreeNode node)
		{
			if (node == null || !(node is GroupTreeNode)) return;
			// Adding one modulo 2 flips between images 0 and 1: a group created at 0 shows 1 after
			// expanding and 0 again after collapsing, as long as the events alternate.
			node.ImageIndex = (node.ImageIndex + 1) % 2;
			node.SelectedImageIndex = (node.SelectedImageIndex + 1) % 2;
		}

		/// <summary>
		/// excludeNode lets a renamed group keep its own name without counting as a duplicate; the
		/// string comparison is ordinal and case-sensitive, so "Team" and "team" are different
		/// groups.
		/// </summary>
		private bool ContainsGroup(String groupName, GroupTreeNode excludeNode)
		{
			for (var i = 0; i < treeViewGroups.Nodes.Count; i++)
				{
					var group = (GroupTreeNode) treeViewGroups.Nodes[i];
					if (group != excludeNode && group.GroupName == groupName) return true;
				}
			return false;
		}

		/// <summary>
		/// A lazy iterator over every group's children, yielding each member with the same DL#
		/// except excludeNode; callers copy it to a list before removing nodes, because removing
		/// inside this index loop would shift the remaining children and skip some.
		/// </summary>
		private IEnumerable<MemberTreeNode> ContainsMember(String memberDLID, MemberTreeNode excludeNode)
		{
			foreach (TreeNode groupNode in treeViewGroups.Nodes)
				for (var i = 0; i < groupNode.Nodes.Count; i++)
				{
					var node = (MemberTreeNode) groupNode.Nodes[i];
					if (node != excludeNode && node.DLID == memberDLID) yield return node;
				}
		}

		/// <summary>
		/// If "New Group" and "New Group (1)" both exist, the loop tries (1), then (2), and returns
		/// "New Group (2)".
		/// </summary>
		private String CreateGroupName()
		{
			String templateGroupName = "New Group";
			String templateGroupNameNum = templateGroupName + " ({0})";
			int num = 0;
			while (ContainsGroup(templateGroupName, null))
				{
					num++;
					templateGroupName = String.Format(templateGroupNameNum, num);
				}
			return templateGroupName;
		}

		/// <summary>
		/// Returns null on cancel; for a new group the caller adds the returned node, while an
		/// existing node is changed in place and returned.
		/// </summary>
		private GroupTreeNode ShowGroupDialog(GroupTreeNode node, String caption, String text)
		{
			var groupName = node != null ? node.GroupName : CreateGroupName();
			using (var dialog = new TextEditDialog())
			{
				dialog.Text = caption;
				dialog.Hint = text;
				dialog.InputText = groupName;
				if (dialog.ShowDialog() != DialogResult.OK) return null;
				groupName = dialog.InputText;
			}
			// An empty or duplicate name reopens the dialog by recursion, which starts again from
			// the node's stored name or a fresh default, so the rejected text is not shown again.
			if (String.IsNullOrEmpty(groupName)) return ShowGroupDialog(node, caption, text);
			if (ContainsGroup(groupName, node))
			{
				var msg = String.Format("Group \"{0}\" already exists", groupName);
				MessageBox.Show(msg, caption);
				return ShowGroupDialog(node, caption, text);
			}
			if (node == null) node = GroupTreeNode.Create(groupName); else
			{
				node.Text = groupName;
				node.GroupName = groupName;
			}
			hasChanges = true;
			return node;
		}

		private MemberTreeNode ShowMemberDialog(MemberTreeNode node, String caption, GroupTreeNode groupNode)
		{
			return ShowMemberDialog(node, caption, groupNode, true);
		}

		/// <summary>
		/// With showDialog false the editor is skipped and only the duplicate DL# check runs on the
		/// node as given.
		/// </summary>
		private MemberTreeNode ShowMemberDialog(MemberTreeNode node, String caption, GroupTreeNode groupNode, bool showDialog)
		{
			if (node == null)
				node = MemberTreeNode.Create("Member Name", string.Empty, string.Empty, DateTime.Now);
			// Snapshot of the node's values so they can be restored if the user cancels the retry
			// below.
			string memberName = node.MemberName, dlid = node.DLID, comments = node.Comments;
			if (showDialog)
			{
				var dialog = new MemberEditForm
				{
					Text = caption,
					MemberName = node.MemberName,
					DLID = node.DLID,
					Comments = node.Comments
				};
				try
				{
					if (dialog.ShowDialog() != DialogResult.OK) return null;
					node.MemberName = dialog.MemberName;
					node.DLID = dialog.DLID;
					node.Comments = dialog.Comments;
					node.Text = MemberTreeNode.ComposeText(node.MemberName, node.DLID);
				}
				finally
				{
					if (dialog != null) dialog.Dispose();
				}
			}

			// The node itself is excluded, so re-saving a member with its own DL# does not match
			// it; an empty DL# matches every other member whose DL# is also empty.
			var sameMembers = ContainsMember(node.DLID, node).ToList();
			if (sameMembers.Count > 0)
				{
					var msg = String.Format("Member with DL#{0} already exists.", node.DLID) +
					          Environment.NewLine +
					          "Would you like to move it to selected group?";
					var res = MessageBox.Show(msg, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
					if (res == DialogResult.No)
					{
						// With a dialog the user gets another try at a different DL#; without one
						// the whole add is abandoned. Cancelling the retry gives the node back its
						// values from before this dialog.
						if (!showDialog) return null;
						var edited = ShowMemberDialog(node, caption, groupNode);
						if (edited == null)
						{
							node.MemberName = memberName;
							node.DLID = dlid;
							node.Comments = comments;
							node.Text = MemberTreeNode.ComposeText(memberName, dlid);
						}
						return edited;
					}
					// Answering Yes removes every other member with this DL# from any group, so
					// after the caller adds or keeps the node only one member carries that DL#.
					sameMembers.ForEach(mn => mn.Remove());
				}
			hasChanges = true;
			return node;
		}

		private bool ShowGroupDeleteDialog(GroupTreeNode node)
		{
			// An empty group is deleted without asking.
			if (node.Nodes.Count == 0) return true;
			var msg = String.Format("Are you sure you want to delete the group \"{0}\" ({1} element(s)) ?", node.Text, node.Nodes.Count);
			var caption = "Delete group";
			var res = MessageBox.Show(msg, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
			return res == DialogResult.Yes;
		}

		private bool ShowMemberDeleteDialog(MemberTreeNode node)
		{
			var msg = String.Format("Are you sure you want to delete the member \"{0}\" ?", node.Text);
			var caption = "Delete member";
			var res = MessageBox.Show(msg, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
			return res == DialogResult.Yes;
		}

		private void ShowGroupProperties(GroupTreeNode node)
		{
			ShowGroupDialog(node, "Group properties", "Group name");
		}

		private void ShowMemberProperties(MemberTreeNode node)
		{
			// In this two-level tree a member's parent is always a group node.
			var groupNode = (GroupTreeNode) node.Parent;
			ShowMemberDialog(node, "Member properties", groupNode);
		}

		/// <summary>
		/// Rebuilds the tree from scratch; it leaves hasChanges and the button states as they were.
		/// </summary>
		private void LoadTree()
		{
			treeViewGroups.Nodes.Clear();
			foreach (var group in Repository.Load())
			{
				var groupNode = GroupTreeNode.Create(group.Name);
				foreach (var member in group.Members)
				{
					var memberNode = MemberTreeNode.Create(member.Name, member.LicenseId, member.Comments, member.Time);
					groupNode.Nodes.Add(memberNode);
				}
				treeViewGroups.Nodes.Add(groupNode);
			}
		}

		/// <summary>
		/// Builds new Group and GroupMember objects in tree order, keeping each member's Time, and
		/// hands the full list to the repository in one Save call.
		/// </summary>
		private void SaveTree()
		{
			var groups = new List<IGroup>();
			foreach (var node in treeViewGroups.Nodes)
			{
				var groupNode = (GroupTreeNode) node;
				var group = new Group
				{
					Name = groupNode.GroupName
				};
				var members = new List<IGroupMember>();
				foreach (var child in groupNode.Nodes)
				{
					var memberNode = (MemberTreeNode) child;
					var member = new GroupMember
					{
						Name = memberNode.MemberName,
						LicenseId = memberNode.DLID,
						Comments = memberNode.Comments,
						Time = memberNode.Time
					};
					members.Add(member);
				}
				group.Members = members;
				groups.Add(group);
			}
			Repository.Save(groups);
		}

		#region Event handlers of controls

		private void ButtonCancelClick(object sender, EventArgs e)
		{
			// Confirmation is asked only when something was edited; otherwise the window closes at
			// once.
			if (hasChanges)
			{
				var msg = "Are you sure to lost all changes?";
				var caption = "Group editor";
				var res = MessageBox.Show(msg, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
				if (res == DialogResult.No) return;
			}
			Close();
		}

		private void ButtonOkClick(object sender, EventArgs e)
		{
			// Saves even when nothing was changed.
			SaveTree();
			Close();
		}

		private void TreeViewGroupsAfterSelect(object sender, TreeViewEventArgs e)
		{
			var node = e.Node;
			imageButtonNewGroup.Enabled = true;
			// New member is enabled for any selection because its handler maps a selected member
			// to that member's group.
			imageButtonDeleteGroup.Enabled = node != null && node is GroupTreeNode;
			imageButtonNewMember.Enabled = node != null;
			imageButtonDeleteMember.Enabled = node != null && node is MemberTreeNode;
			imageButtonProperties.Enabled = node != null;
		}

		private void TreeViewGroupsAfterCollapse(object sender, TreeViewEventArgs e)
		{
			ProcessToggle(e.Node);
		}

		private void TreeViewGroupsAfterExpand(object sender, TreeViewEventArgs e)
		{
			ProcessToggle(e.Node);
		}

		private void ImageButtonNewGroupClick(object sender, EventArgs e)
		{
			var node = ShowGroupDialog(null, "Create group", "Please enter group name");
			if (node == null) return;
			treeViewGroups.Nodes.Add(node);
			node.EnsureVisible();
			treeViewGroups.SelectedNode = node;
		}

		private void ImageButtonDeleteGroupClick(object sender, EventArgs e)
		{
			var node = treeViewGroups.SelectedNode;
			if (node == null || !(node is GroupTreeNode)) return;
			if (!ShowGroupDeleteDialog((GroupTreeNode) node)) return;
			node.Remove();
			hasChanges = true;
		}

		private void ImageButtonNewMemberClick(object sender, EventArgs e)
		{
			var groupNode = treeViewGroups.SelectedNode;
			if (groupNode == null) return;
			// A selected member is replaced by its parent group, so the new member becomes a
			// sibling.
			if (!(groupNode is GroupTreeNode)) groupNode = groupNode.Parent;
			// The new node is not in the tree yet, so the duplicate check sees only existing
			// members.
			var memberNode = ShowMemberDialog(null, "New member", (GroupTreeNode) groupNode);
			if (memberNode == null) return;
			groupNode.Nodes.Add(memberNode);
			memberNode.EnsureVisible();
			treeViewGroups.SelectedNode = memberNode;
		}

		private void ImageButtonDeleteMemberClick(object sender, EventArgs e)
		{
			var node = treeViewGroups.SelectedNode;
			if (node == null || !(node is MemberTreeNode)) return;
			if (!ShowMemberDeleteDialog((MemberTreeNode)node)) return;
			node.Remove();
			hasChanges = true;
		}

		private void ImageButtonPropertiesClick(object sender, EventArgs e)
		{
			var node = treeViewGroups.SelectedNode;
			if (node == null) return;
			if (node is GroupTreeNode)
			{
				ShowGroupProperties((GroupTreeNode) node);
				return;
			}
			if (node is MemberTreeNode)
			{
				ShowMemberProperties((MemberTreeNode) node);
				return;
			}
		}

		/// <summary>
		/// The external member is copied into a new node and opened in the editor first; the panel
		/// stays visible, so the same member can be added again, which then triggers the duplicate
		/// DL# prompt.
		/// </summary>
		private void ButtonAddClick(object sender, EventArgs e)
		{
			var member = ExternalMember;
			if (member == null) return;
			var node = treeViewGroups.SelectedNode;
			if (node == null) return;
			if (!(node is GroupTreeNode)) node = node.Parent;

			bool showDialog = true;
			var newMember = MemberTreeNode.Create(member.Name, member.LicenseId, member.Comments, member.Time);
			newMember = ShowMemberDialog(newMember, "New member", (GroupTreeNode)node, showDialog);
			if (newMember == null) return;
			// The edited values become the new external member, so the next Add or edit starts
			// from them.
			ExternalMember = new GroupMember
				                 {
					                 Name = newMember.MemberName,
					                 LicenseId = newMember.DLID,
					                 Comments = newMember.Comments,
					                 Time = newMember.Time
				                 };
			buttonExternalMember.Text = MemberTreeNode.ComposeText(newMember.MemberName, newMember.DLID);
			node.Nodes.Add(newMember);
			newMember.EnsureVisible();
			treeViewGroups.SelectedNode = newMember;
		}

		private void ButtonExternalMemberClick(object sender, EventArgs e)
		{
			var member = ExternalMember;
			if (member == null) return;
			using (var dialog = new MemberEditForm
			                        {
			                                Text = "Member properties",
			                                MemberName = member.Name,
			                                DLID = member.LicenseId,
			                                Comments = member.Comments
			                        })
			{
				if (dialog.ShowDialog() != DialogResult.OK) return;
				// The edit form has no time field, so Time is carried over from the previous
				// member.
				ExternalMember = new GroupMember
				                 	{
				                 			Name = dialog.MemberName,
				                 			LicenseId = dialog.DLID,
				                 			Comments = dialog.Comments,
											Time = member.Time
				                 	};
				buttonExternalMember.Text = MemberTreeNode.ComposeText(dialog.MemberName, dialog.DLID);
			}
		}
		#endregion

		private void buttonSync_Click(object sender, EventArgs e)
		{
			if (Settings.Instance.SyncServerIpAddress == "0.0.0.0")
			{
				var text = "Please, set synchronization options in Settings page.";
				MessageBox.Show(text, Application.Title);
				return;
			}

			// The window is disabled for the whole run; the outer finally re-enables it, restores
			// the cursor and unsubscribes the progress handler even when sync fails.
			Enabled = false;
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				try
				{
					// Subscribed before the progress form exists; OnSessionProgress returns early
					// while _progressForm is null.
					Database.Groups.SessionProgress += OnSessionProgress;
					Microsoft.Synchronization.Data.SyncStatistics syncStat = null;
					using (_progressForm = new ProgressForm())
					{
						_progressForm.State = "Changes saving...";
						_progressForm.Show();
						// Local edits are saved first so the sync can upload them, and the tree is
						// reloaded afterwards so downloaded changes appear.
						SaveTree();
						syncStat = Database.Groups.Synchronize();
						Log.Info("Groups sync completed for " + (syncStat.SyncCompleteTime - syncStat.SyncStartTime).TotalSeconds +
								" sec. Changes downloaded: " + syncStat.TotalChangesDownloaded +
								". Changes uploaded: " + syncStat.TotalChangesUploaded);
						_progressForm.State = "Changes loading...";
						LoadTree();
					}
					// Shown after the using block has disposed the progress form.
					MessageBox.Show("Changes downloaded: " + syncStat.TotalChangesDownloaded.ToString() + "\r\n" 
									+ "Changes uploaded: " + syncStat.TotalChangesUploaded.ToString());
				}
				catch (Exception ex)
				{
					// Any failure in saving, syncing or reloading lands here; the tree may already
					// be saved but not reloaded.
					const string text = "Synchronization was failed.";
					MessageBox.Show(text, Application.Title);
					Log.Error("Groups synchronization was failed.", ex);
				}
			}
			finally
			{
				Database.Groups.SessionProgress -= OnSessionProgress;
				Cursor.Current = Cursors.Default;
				Enabled = true;
			}
		}
		/// <summary>
		/// Copies the sync stage and percentage to the progress form; DoEvents lets the form
		/// repaint while sync runs on this thread, and any exception from updating it is discarded
		/// so the sync itself goes on.
		/// </summary>
		private void OnSessionProgress(object sender, Microsoft.Synchronization.SessionProgressEventArgs e)
		{
			if (_progressForm == null) return;
			try
			{
				_progressForm.State = e.SyncStage.ToString();
				_progressForm.PercentCompleted = e.PercentCompleted;
				Application.DoEvents();
			}
			catch
			{
			}
		}
	}
}
