/*
 * Lays a grey label over the text box as a prompt and hides it once the box holds any text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DalviVia.CE.Windows.Controls
{
    /// <summary>
    /// A text box that shows TextPrompt in grey while it is empty.
    /// </summary>
    public class TextBoxWithPrompt : TextBox
    {
        private readonly Label _prompt;

        public TextBoxWithPrompt()
        {
            _prompt = new Label { ForeColor = Color.Gray, Dock = DockStyle.Fill, BackColor = Color.Transparent };
            // The filled label covers the whole box, so this is what lets a click on the prompt
            // reach the text box.
            _prompt.Click += (sender, e) => Focus();
            Controls.Add(_prompt);
        }

        public string TextPrompt
        {
            get { return _prompt.Text; }
            set { _prompt.Text = value; }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            _prompt.Visible = TextLength == 0;
        }
    }
}
