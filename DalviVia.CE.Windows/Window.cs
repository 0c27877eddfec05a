using System.Windows.Forms;
using DalviVia.CE.Windows.IoC;

namespace DalviVia.CE.Windows
{
    /// <summary>
    /// The base of every window: shown on the registered window manager, and on Close it gives
    /// the display back to the window it was opened from.
    /// </summary>
    public class Window : UserControl, IWindow
    {
        private readonly Window _next;

        public Window(IServiceLocator serviceLocator, Window next)
        {
            ServiceLocator = serviceLocator;
            _next = next;
        }

        public IServiceLocator ServiceLocator { get; private set; }

        public Control WindowHandle
        {
            get { return this; }
        }

        private IWindowManager WindowManager
        {
            get { return ServiceLocator == null ? null : ServiceLocator.Resolve<IWindowManager>(); }
        }

        /// <summary>
        /// Puts the window on the display, then calls OnShown; this happens on every show.
        /// </summary>
        public new void Show()
        {
            var windowManager = WindowManager;
            if (windowManager != null)
            {
                windowManager.Show(this);
            }

            OnShown();
        }

        protected virtual void OnShown()
        {
        }

        /// <summary>
        /// Shows the next window again and disposes this one; the first window, which has no next,
        /// closes the application instead, asking first.
        /// </summary>
        public void Close()
        {
            if (_next != null)
            {
                _next.Show();
                Dispose();
                return;
            }

            var windowManager = WindowManager;
            if (windowManager != null)
            {
                windowManager.CloseApplication(true);
            }
        }
    }
}
