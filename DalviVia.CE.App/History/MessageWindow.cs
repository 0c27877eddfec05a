using System.Windows.Forms;

namespace DalviVia.CE.App.History
{
    /// <summary>
    /// The history window's message box.
    /// </summary>
    internal static class MessageWindow
    {
        public static void Show(IWin32Window owner, string text)
        {
            MessageBox.Show(owner, text, Windows.Application.Title);
        }
    }
}
