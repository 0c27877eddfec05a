#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using DalviVia.CE.Reflection;
using DalviVia.CE.Threading;
using DalviVia.CE.Windows.Forms;
using DalviVia.CE.Windows.IoC;
using Assembly = DalviVia.CE.Reflection.Assembly;

#endregion

namespace DalviVia.CE.Windows
{
    /// <summary>
    ///     Provides the basic methods for running a WinForm application.
    /// </summary>
    public class Application : ProductInfo
    {
        /// <summary>
        /// Owned by this instance. AddServices fills it before the main form is created, so
        /// anything resolved while the form is built comes from here.
        /// </summary>
        private readonly ServiceLocator _serviceLocator = new ServiceLocator();

        /// <summary>
        ///     Static constructor, only one instance of an application should be created during its lifetime.
        /// </summary>
        static Application()
        {
            // Current starts out null. The first constructed instance sets it and nothing resets
            // it.
            Current = null;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="DalviVia.CE.Windows.Application" /> class.
        /// </summary>
        public Application()
        {
            // Current is never cleared, so a second construction in the process throws, even after
            // Run has returned.
            if (Current != null)
            {
                throw new InvalidOperationException("Current");
            }

            // Initialize current application.
            Current = this;
        }

        /// <summary>
        ///     Gets the current application. Remarks: Only single application instance should be created in its lifetime.
        /// </summary>
        public static Application Current { get; private set; }

        /// <summary>
        ///     Gets the service locator.
        /// </summary>
        /// <value>The service locator.</value>
        public IServiceLocator ServiceLocator
        {
            get { return _serviceLocator; }
        }

        /// <summary>
        ///     Gets the application icon from the resources of the entry assembly.
        /// </summary>
        /// <returns>Application icon, or null when none is defined.</returns>
        public static Icon Icon
        {
            get
            {
                // There is no icon when the entry assembly lacks the attribute or names no
                // resource.
                AssemblyIconAttribute iconAttribute = Assembly.GetEntryAssemblyAttribute<AssemblyIconAttribute>();
                string resourceName = (iconAttribute != null) ? iconAttribute.ResourceName : null;

                if (string.IsNullOrEmpty(resourceName))
                {
                    return null;
                }

                Stream resource = Assembly.GetEntryAssemblyResourceStream(resourceName);
                // A resource name that matches nothing also gives null rather than an exception.
                return resource != null ? new Icon(resource) : null;
            }
        }

        /// <summary>
        ///     Current's application title, callout from env.GetAppTitle().
        /// </summary>
        /// <returns>Application description title.</returns>
        public static string Title
        {
            get { return ProductName; }
        }

        /// <summary>
        ///     Process next GUI message from message queue.
        /// </summary>
        public static void DoEvents()
        {
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        ///     Handles the application initialization and start up.
        /// </summary>
        /// <exception cref="System.InvalidOperationException"></exception>
        public void Run()
        {
            // The mutex is named after the entry assembly's full name, so only another launch of
            // the same assembly finds it already created.
            string entryAssemblyName = Assembly.GetEntryAssembly().FullName;
            bool createdNew;

            using (NamedMutex appMutex = new NamedMutex(true, entryAssemblyName, out createdNew))
            {
                if (createdNew)
                {
                    // Order matters. Services must be registered before CreateMainForm, because
                    // Application<T> resolves IWindowManager there. BeforeApplicationRun runs
                    // after registration and before any form exists.
                    AddServices(_serviceLocator);
                    BeforeApplicationRun();
                    System.Windows.Forms.Form mainForm = CreateMainForm();
                    System.Windows.Forms.Application.Run(mainForm);

                    // Keeps the mutex referenced until the message loop ends, so the name stays
                    // held for the whole run.
                    GC.KeepAlive(appMutex);
                }
                else
                {
                    // A second copy only reports and returns. It never registers services or
                    // creates a form.
                    System.Windows.Forms.MessageBox.Show(@"Program is already running!",
                        Title,
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Hand,
                        System.Windows.Forms.MessageBoxDefaultButton.Button1);
                }
            }
        }

        protected virtual void AddServices(IServiceRegister serviceRegister) {}

        protected virtual void BeforeApplicationRun() {}

        /// <summary>
        /// Internal, so only subclasses in this assembly can supply a different main form.
        /// </summary>
        internal virtual System.Windows.Forms.Form CreateMainForm()
        {
            return new System.Windows.Forms.Form();
        }
    }

    /// <summary>
    /// Runs with WindowManager's full-screen form as the main form and opens a T in it once the
    /// form is shown.
    /// </summary>
    public class Application<T> : Application where T : Window
    {
        /// <summary>
        ///     Gets the window manager.
        /// </summary>
        /// <value>The window manager.</value>
        protected IWindowManager WindowManager
        {
            // This is resolved again on every read rather than cached.
            get { return ServiceLocator.Resolve<IWindowManager>(); }
        }

        /// <summary>
        ///     Called when [window shown].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void OnFormShown(object sender, EventArgs e)
        {
            Type windowType = typeof (T);
            // T must declare a public constructor taking (IServiceLocator, Window). Otherwise
            // GetConstructor gives null and the Invoke below fails.
            ConstructorInfo constructor = windowType
                .GetConstructor(new[] {typeof (IServiceLocator), typeof (Window)});

            // The first window gets a null parent window.
            var window = (Window) constructor.Invoke(new object[] {ServiceLocator, null});
            window.Show();
        }

        internal override System.Windows.Forms.Form CreateMainForm()
        {
            // If a different IWindowManager is registered, a plain form is used and no T is ever
            // opened.
            var windowManager = WindowManager as WindowManager;

            if (windowManager == null)
            {
                return base.CreateMainForm();
            }

            var form = windowManager.Display;
            // The first window is created only once the message loop has shown the form.
            form.Shown += OnFormShown;

            return form;
        }

        protected override void AddServices(IServiceRegister serviceRegister)
        {
            // An override of AddServices that skips this base call leaves IWindowManager
            // unregistered.
            serviceRegister.Register<IWindowManager>(typeof (WindowManager));
        }
    }

    /// <summary>
    ///     WindowManager the implementation of IWindowManager
    /// </summary>
    internal sealed class WindowManager : IWindowManager
    {
        /// <summary>
        /// Set by CloseApplication so that closing the form there does not ask ApplicationClosing a
        /// second time.
        /// </summary>
        private bool _closing;

        /// <summary>
        ///     Initializes a new instance of the <see cref="WindowManager" /> class.
        /// </summary>
        public WindowManager()
        {
            Display = new MaximizedForm();
            Display.Closing += OnFormClosing;
        }

        /// <summary>
        ///     Display instance.
        /// </summary>
        public Forms.Form Display { get; private set; }

        /// <summary>
        ///     Called when [application closing].
        /// </summary>
        public event CancelEventHandler ApplicationClosing;

        /// <summary>
        ///     Called when [application exiting].
        /// </summary>
        public event EventHandler ApplicationExiting;

        /// <summary>
        ///     Gets the current window.
        /// </summary>
        /// <value>The current window.</value>
        public IWindow CurrentWindow { get; private set; }

        /// <summary>
        ///     Displays the specified window.
        /// </summary>
        /// <param name="window">The window.</param>
        public void Show(IWindow window)
        {
            // A missing display, window or handle is ignored and the current window stays.
            if (Display == null || window == null || window.WindowHandle == null)
            {
                return;
            }

            if (CurrentWindow != null)
            {
                // Only one window is hosted at a time. The previous one is taken off the display
                // but is not disposed here.
                Display.Controls.Remove(CurrentWindow.WindowHandle);
            }

            CurrentWindow = window;
            CurrentWindow.WindowHandle.Dock = System.Windows.Forms.DockStyle.Fill;
            Display.Controls.Add(CurrentWindow.WindowHandle);
            CurrentWindow.WindowHandle.BringToFront();
        }

        /// <summary>
        ///     Called when [form closing].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs" /> instance containing the event data.</param>
        private void OnFormClosing(object sender, CancelEventArgs e)
        {
            // A close that did not start in CloseApplication asks the subscribers, and their
            // Cancel keeps the form open.
            if (!_closing && ApplicationClosing != null)
            {
                var args = new CancelEventArgs(false);
                ApplicationClosing(this, args);
                e.Cancel = args.Cancel;
            }
        }

        /// <summary>
        ///     Closes the application.
        /// </summary>
        public void CloseApplication(bool notifyClosing)
        {
            // With notifyClosing false, or with no subscribers, Display is not closed here.
            // ApplicationExiting is raised and the message loop is ended directly.
            if (notifyClosing && ApplicationClosing != null)
            {
                var args = new CancelEventArgs(false);
                ApplicationClosing(this, args);

                if (args.Cancel)
                {
                    return;
                }

                _closing = true;
                Display.Close();
            }

            if (ApplicationExiting != null)
            {
                ApplicationExiting(this, EventArgs.Empty);
            }

            System.Windows.Forms.Application.Exit();
        }
    }
}
