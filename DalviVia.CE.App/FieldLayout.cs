using System.Windows.Forms;

namespace DalviVia.CE.App
{
    /// <summary>
    /// Lays out the program's dialogs: captions and fields stacked from the top.
    /// </summary>
    internal static class FieldLayout
    {
        /// <summary>
        /// Puts the caption (when there is one) and the field under the controls added before.
        /// </summary>
        public static T AddField<T>(this Control parent, string caption, T field) where T : Control
        {
            if (caption != null)
            {
                Stack(parent, new Label { Text = caption, Height = 18 });
            }
            Stack(parent, field);
            return field;
        }

        private static void Stack(Control parent, Control control)
        {
            control.Dock = DockStyle.Top;
            parent.Controls.Add(control);
            control.BringToFront();
        }
    }
}
