/*
 * Exercises the group window against the shared data store. Each test instance creates its own
 * group named with a random tag, opens a group window over a new main window, and selects that
 * group. Tests then press buttons by control name. Dialogs that a click opens are answered by
 * Ui.Answer. Assertions read both the window's controls and the group repository, so each one
 * checks that what is shown and what is stored agree.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DalviVia.CE.App;
using DalviVia.CE.App.Core;
using DalviVia.CE.App.Groups;
using DalviVia.CE.Windows;
using TextEditDialog = DalviVia.CE.Windows.Forms.TextEditDialog;
using OpenNETCF.Windows.Forms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The shared "Data" collection keeps xUnit from running these tests in parallel with the other
    /// window tests that use the same database and settings.
    /// </summary>
    [Collection("Data")]
    public class GroupWindowTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own group name and
        /// licence ids, such as the tag plus "new" or plus "1".
        /// </summary>
        private readonly string _tag = "G" + Guid.NewGuid().ToString("N").Substring(0, 6);
        private readonly IGroupRepository _groups;
        private readonly Window _window;

        public GroupWindowTests()
        {
            Assert.NotNull(DataFolder.Path);
            ((WindowManager)DataFolder.Resolve<IWindowManager>()).Display.Show();
            _groups = DataFolder.Resolve<IGroupRepository>();
            // The group is created before the window is built, so it is already stored when the
            // combo box is set to its name below.
            _groups.CreateGroup(_tag);
            _window = new GroupWindow2(DataFolder.Application.ServiceLocator, new MainWindow(DataFolder.Application.ServiceLocator, null));
            _window.Show();
            Groups.SelectedItem = _tag;
        }

        public void Dispose()
        {
            // Leftover answer timers are disposed first, so none of them clicks a dialog after the
            // window is gone.
            Ui.StopAnswering();
            _window.Dispose();
        }

        private ComboBox2 Groups
        {
            // The control is looked up by name through all nested controls on every access;
            // Ui.Find throws unless exactly one control has that name.
            get { return Ui.Find<ComboBox2>(_window, "comboBoxGroups"); }
        }

        private ListBox2 Members
        {
            get { return Ui.Find<ListBox2>(_window, "listBoxMembers"); }
        }

        private void Click(string name)
        {
            Ui.Click(Ui.Find<Control>(_window, name));
        }

        private static Action<Form> Input(string text)
        {
            return f => ((TextEditDialog)f).InputText = text;
        }

        private static Action<Form> Member(string name, string dlid, string comments = "")
        {
            return f => { var form = (MemberEditForm)f; form.MemberName = name; form.DLID = dlid; form.Comments = comments; };
        }

        [Fact]
        public void GroupsAreCreatedRenamedAndDeletedAndTakenNamesRefused()
        {
            // The answer is queued before the click because the click opens a modal dialog and
            // does not return until the answer closes it.
            Ui.Answer(Input(_tag + "new"), "OK");
            Click("imageButtonNewGroup");
            Assert.Equal(_tag + "new", Groups.SelectedItem);
            Assert.Contains(_tag + "new", _groups.LoadGroupNames());

            // The name is already taken, so three dialogs are answered: the filled name dialog,
            // the message after it, and Cancel on the name dialog that opens again. Single then
            // shows that no second group was stored.
            var answered = Ui.Answer(Input(_tag), "OK", "OK", "Cancel");
            Click("imageButtonNewGroup");
            Assert.Equal(3, answered.Count);
            Assert.Single(_groups.LoadGroupNames().Where(n => n == _tag));

            Ui.Answer(Input(_tag + "renamed"), "OK");
            // Renames the selected group, which is the one just created, so its old name must be
            // gone.
            Click("imageButtonGroupProperties");
            Assert.Contains(_tag + "renamed", _groups.LoadGroupNames());
            Assert.DoesNotContain(_tag + "new", _groups.LoadGroupNames());

            Ui.Answer(Member("One", _tag + "1"), "OK");
            Click("imageButtonNewMember");
            Ui.Answer("No");
            Click("imageButtonDeleteGroup");
            Assert.Contains(_tag + "renamed", _groups.LoadGroupNames());
            Ui.Answer("Yes");
            Click("imageButtonDeleteGroup");
            Assert.DoesNotContain(_tag + "renamed", _groups.LoadGroupNames());
            // Deleting the group also deletes its member's licence record.
            Assert.Null(_groups.LoadByLicenseId(_tag + "1"));
        }

        [Fact]
        public void TheGroupNameDialogOpensCentredOnScreen()
        {
            var bounds = System.Drawing.Rectangle.Empty;
            // Action<Form> is written out because Answer takes params object[], and a bare lambda
            // has no type there.
            Ui.Answer(new Action<Form>(f => bounds = f.Bounds), "Cancel");
            Click("imageButtonNewGroup");
            var screen = Screen.PrimaryScreen;
            // The dialog is centred horizontally on the working area with integer division: a
            // 240-wide area and a 200-wide dialog give X = 20.
            Assert.Equal((screen.WorkingArea.Width - bounds.Width) / 2, bounds.X);
            Assert.True(screen.Bounds.Contains(bounds), bounds.ToString());
        }

        [Fact]
        public void AnEmptiedGroupNameReopensWithTheGroupsOwnName()
        {
            // The emptied name brings up a second name dialog, which is given the group's own
            // name. Only two TextEditDialogs are answered, so no message follows and the trailing
            // OK and Cancel are never used.
            var answered = Ui.Answer(Input(""), "OK", Input(_tag), "OK", "OK", "Cancel");
            Click("imageButtonGroupProperties");
            Assert.Equal(new[] { typeof(TextEditDialog), typeof(TextEditDialog) }, answered);
            Assert.Contains(_tag, _groups.LoadGroupNames());
        }

        [Fact]
        public void MembersAreAddedEditedMovedAndDeleted()
        {
            Ui.Answer(Member("Ann Lee", _tag + "A", "Regular"), "OK");
            Click("imageButtonNewMember");
            Assert.Equal("Ann Lee (DL#" + _tag + "A)", Members.Items[Members.SelectedIndex].ToString());
            Assert.Equal(_tag, _groups.GetGroupNameByLicenceId(_tag + "A"));
            Assert.Equal("Regular", _groups.LoadByLicenseId(_tag + "A").Comments);

            string drawn = null;
            // The first item's text is recorded only when a repaint covers its rectangle, so the
            // check below proves the edited row was redrawn and not only stored.
            Members.Paint += (s, e) => { if (e.ClipRectangle.IntersectsWith(Members.GetItemRectangle(0))) drawn = Members.Items[0].ToString(); };
            Ui.Answer(Member("Ann Smith", _tag + "A"), "OK");
            Click("imageButtonProperties");
            // Runs the pending paint so that the handler above fires before the assertion.
            System.Windows.Forms.Application.DoEvents();
            Assert.Equal("Ann Smith", _groups.LoadByLicenseId(_tag + "A").Name);
            Assert.Equal("Ann Smith (DL#" + _tag + "A)", drawn);

            var other = _tag + "other";
            _groups.CreateGroup(other);
            _groups.NewMemberIntoGroup("Bob", _tag + "B", "", other);
            // Bob already belongs to the other group, so adding his licence here brings up a
            // second dialog; answering Yes moves him into this group.
            var answered = Ui.Answer(Member("Bob Moved", _tag + "B"), "OK", "Yes");
            Click("imageButtonNewMember");
            Assert.Equal(2, answered.Count);
            Assert.Equal(_tag, _groups.GetGroupNameByLicenceId(_tag + "B"));
            Assert.Equal(2, Members.Items.Count);

            Members.SelectedIndex = 0;
            Ui.Answer("Yes");
            Click("imageButtonDeleteMember");
            Assert.Null(_groups.LoadByLicenseId(_tag + "A"));
            Assert.Single(Members.Items.Cast<object>());
        }

        [Fact]
        public void MoreThanAHundredMembersArePaged()
        {
            for (int i = 0; i < 150; i++) _groups.NewMemberIntoGroup("Member " + i.ToString("000"), _tag + i, "", _tag);
            // The members were stored directly in the repository, so clearing and reselecting the
            // group makes the list reload.
            Groups.SelectedItem = null;
            Groups.SelectedItem = _tag;
            Assert.Equal(100, Members.Items.Count);
            Assert.True(Ui.Find<Control>(_window, "navigateNextButton").Enabled);
            Assert.False(Ui.Find<Control>(_window, "navigatePrevButton").Enabled);

            Click("navigateNextButton");
            // The second page starts at Member 050, that is 150 members minus the page size of
            // 100, so it ends on the last member and has no page after it.
            Assert.StartsWith("Member 050", Members.Items[0].ToString());
            Assert.False(Ui.Find<Control>(_window, "navigateNextButton").Enabled);
            Click("navigateBeginButton");
            Assert.StartsWith("Member 000", Members.Items[0].ToString());
        }

        [Fact]
        public void ImportListsTheMembersOfTheFileOrSaysItIsMissing()
        {
            var folder = Path.Combine(DataFolder.Program, "import");
            Directory.CreateDirectory(folder);
            var file = Path.Combine(folder, "import.csv");
            // File.Delete does nothing if the file is absent, so the import always starts from the
            // missing-file case; its message is the one answered dialog.
            File.Delete(file);
            var answered = Ui.Answer("OK");
            Click("imageButtonImport");
            Assert.Single(answered);

            // The middle line has no commas and is left out. Spaces around the fields of the first
            // line are trimmed from its name and comment.
            File.WriteAllLines(file, new[] { "Ann Lee, " + _tag + "1, regular", "skipped line", "Bob Roe," + _tag + "2,door" });
            Click("imageButtonImport");
            Assert.Equal(new[] { "Ann Lee (DL#" + _tag + "1)", "Bob Roe (DL#" + _tag + "2)" }, Members.Items.Cast<object>().Select(i => i.ToString()));
            Assert.Equal("regular", _groups.GetMemberCommentByLicenseId(_tag + "1"));
            Assert.Equal(_tag, _groups.GetGroupNameByLicenceId(_tag + "2"));
        }
    }
}
