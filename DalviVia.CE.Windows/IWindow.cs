/*
 * Contract for a window that can be shown, closed and exposes its control.
 */
using System.Windows.Forms;

namespace DalviVia.CE.Windows
{
    public interface IWindow
    {
        Control WindowHandle { get; }
        void Show();
        void Close();
    }
}
