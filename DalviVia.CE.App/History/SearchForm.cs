using System.Windows.Forms;
using DalviVia.CE.Windows.Forms;

namespace DalviVia.CE.App.History
{
    /// <summary>
    /// Asks for the text that the history rows are filtered by.
    /// </summary>
    public class SearchForm : DialogForm
    {
        private readonly TextBox _text;

        public SearchForm(string searchText)
        {
            Title = "Filter";
            _text = panelContent.AddField("Name, ID, state, city, address, postal code or comments containing", new TextBox { Text = searchText });
        }

        public string SearchText
        {
            get { return _text.Text; }
        }
    }

    /// <summary>
    /// Edits the comments of a history row.
    /// </summary>
    public class SimpleCommentForm : DialogForm
    {
        private readonly TextBox _comments;

        public SimpleCommentForm()
        {
            Title = "Comments";
            _comments = panelContent.AddField("Comments", new TextBox { Multiline = true, Height = 80 });
        }

        public string Comments
        {
            get { return _comments.Text; }
            set { _comments.Text = value; }
        }
    }
}
