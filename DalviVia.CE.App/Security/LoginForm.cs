/*
 * A dialog with one user-name box. UserName is read-only and returns the box's text exactly as
 * typed.
 */
using System.Windows.Forms;
using DalviVia.CE.Windows.Forms;

namespace DalviVia.CE.App.Security
{
    /// <summary>
    /// Asks who is signing in.
    /// </summary>
    public class LoginForm : DialogForm
    {
        private readonly TextBox _userName;

        public LoginForm()
        {
            Title = "Login";
            _userName = panelContent.AddField("User name", new TextBox());
        }

        public string UserName
        {
            get { return _userName.Text; }
        }
    }
}
