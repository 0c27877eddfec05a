/*
 * A maximized window whose only control is a read-only, multi-line text box that scrolls both
 * ways. The caller puts the error details in through ErrorText.
 */
using System.Windows.Forms;

namespace DalviVia.CE.App
{
    /// <summary>
    /// Shows the text of an exception that nothing handled.
    /// </summary>
    public class UnhandledExceptionForm : Form
    {
        private readonly TextBox _textBox;

        public UnhandledExceptionForm()
        {
            // The caption is the application title with " - Fatal error" appended.
            Text = Windows.Application.Title + " - Fatal error";
            WindowState = FormWindowState.Maximized;
            _textBox = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };
            Controls.Add(_textBox);
        }

        public string ErrorText
        {
            get { return _textBox.Text; }
            set { _textBox.Text = value; }
        }
    }
}
