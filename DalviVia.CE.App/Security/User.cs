using System;

namespace DalviVia.CE.App.Security
{
    /// <summary>
    /// The user signed in for a protected action; a user is in the role named the same.
    /// </summary>
    public sealed class User
    {
        private User(string name)
        {
            Name = name ?? string.Empty;
        }

        public static User Current { get; private set; }

        public string Name { get; private set; }

        public static void SetCurrent(string name)
        {
            Current = new User(name);
        }

        public bool IsInRole(string role)
        {
            return string.Equals(Name, role, StringComparison.OrdinalIgnoreCase);
        }
    }

    public static class MessageBox
    {
        public static void ShowAccessDenied()
        {
            System.Windows.Forms.MessageBox.Show("Access denied.", Windows.Application.Title, System.Windows.Forms.MessageBoxButtons.OK,
                System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
        }
    }
}
