using System;
using System.Windows.Forms;
using DalviVia.CE.App.About;
using DalviVia.CE.App.Groups;
using DalviVia.CE.App.History;
using DalviVia.CE.App.Scan;
using DalviVia.CE.Windows;
using DalviVia.CE.Windows.IoC;

namespace DalviVia.CE.App
{
    /// <summary>
    /// The first window: the main menu. Each window it opens comes back to it on closing; Exit
    /// closes the application, which asks first.
    /// </summary>
    public class MainWindow : LayoutWindow
    {
        public MainWindow(IServiceLocator serviceLocator, Window next)
            : base(serviceLocator, next)
        {
            panelHeader.Visible = false;
            panelControl.Visible = false;

            AddButton("Exit", (sender, e) => Close());
            AddButton("About", (sender, e) => new AboutWindow(ServiceLocator, this).Show());
            AddButton("Settings", (sender, e) => new SettingsWindow(ServiceLocator, this).Show());
            AddButton("Groups", (sender, e) => new GroupWindow2(ServiceLocator, this).Show());
            AddButton("History", (sender, e) => new HistoryWindow(ServiceLocator, this).Show());
            AddButton("Scan", (sender, e) => new ScanWindow(ServiceLocator, this).Show());
        }

        /// <summary>
        /// Each button goes above the ones added before it.
        /// </summary>
        private void AddButton(string text, EventHandler click)
        {
            var button = new Button { Text = text, Dock = DockStyle.Top, Height = 40 };
            button.Click += click;
            panelContent.Controls.Add(button);
        }
    }
}
