using System.Windows.Forms;
using DalviVia.CE.Windows.IoC;

namespace DalviVia.CE.Windows
{
    /// <summary>
    /// A window laid out as a header on top, the content filling the middle and the control
    /// buttons at the bottom.
    /// </summary>
    public class LayoutWindow : Window
    {
        protected Panel panelHeader;
        protected Panel panelContent;
        protected Panel panelControl;

        public LayoutWindow(IServiceLocator serviceLocator, Window next)
            : base(serviceLocator, next)
        {
            panelHeader = new Panel { Name = "panelHeader", Dock = DockStyle.Top, Height = 26 };
            panelContent = new Panel { Name = "panelContent", Dock = DockStyle.Fill };
            panelControl = new Panel { Name = "panelControl", Dock = DockStyle.Bottom, Height = 50 };

            Controls.Add(panelContent);
            Controls.Add(panelHeader);
            Controls.Add(panelControl);
        }
    }
}
