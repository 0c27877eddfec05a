/*
 * Holds two small dialogs. MemberEditForm stacks three captioned text boxes and exposes their text
 * directly as properties. ProgressForm adds a bar to the bottom of a WaitForm, with State passing
 * through to the wait form's Status.
 */
using System.Windows.Forms;
using DalviVia.CE.Windows.Forms;

namespace DalviVia.CE.App.Groups
{
    /// <summary>
    /// Edits a group member: name, licence number and comments.
    /// </summary>
    public class MemberEditForm : DialogForm
    {
        private readonly TextBox _name;
        private readonly TextBox _dlid;
        private readonly TextBox _comments;

        public MemberEditForm()
        {
            Title = "Member";
            _name = panelContent.AddField("Name", new TextBox());
            _dlid = panelContent.AddField("DL#", new TextBox());
            _comments = panelContent.AddField("Comments", new TextBox { Multiline = true, Height = 60 });
        }

        /// <summary>
        /// These read and write the text boxes directly and keep no copy, so values must be read
        /// before the form's controls are disposed.
        /// </summary>
        public string MemberName { get { return _name.Text; } set { _name.Text = value; } }
        public string DLID { get { return _dlid.Text; } set { _dlid.Text = value; } }
        public string Comments { get { return _comments.Text; } set { _comments.Text = value; } }
    }

    /// <summary>
    /// Shows how far a long task has come.
    /// </summary>
    public class ProgressForm : WaitForm
    {
        private readonly ProgressBar _bar;

        public ProgressForm()
        {
            // Docked to the bottom with a fixed 14-pixel height, below the wait form's own
            // content.
            _bar = new ProgressBar { Dock = DockStyle.Bottom, Height = 14 };
            Controls.Add(_bar);
        }

        public string State
        {
            get { return Status; }
            // Another name for the wait form's Status text.
            set { Status = value; }
        }

        public int PercentCompleted
        {
            get { return _bar.Value; }
            // The bar keeps its default 0 to 100 range, so 50 fills it halfway; a value outside
            // that range makes ProgressBar throw.
            set { _bar.Value = value; }
        }
    }
}
