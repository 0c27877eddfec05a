/*
 * Shows a card holder's picture in a maximized dialog, or a "No picture" label when there is none.
 * Setting ImageFileName loads the image and switches the label. The Camera button sets ShowCamera
 * and closes the dialog, so the caller checks ShowCamera after the dialog returns.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DalviVia.CE.Windows.Forms;

namespace DalviVia.CE.App.Camera
{
    /// <summary>
    /// Shows a card holder's picture, or says there is none; Camera asks for a new one.
    /// </summary>
    public class ImageForm : DialogForm
    {
        private readonly PictureBox _picture;
        private readonly Label _none;

        public ImageForm()
        {
            Title = "Picture";
            WindowState = FormWindowState.Maximized;
            _none = panelContent.AddField(null, new Label { Text = "No picture", Height = 20 });
            var camera = panelContent.AddField(null, new Button { Text = "Camera", Height = 26 });
            // ShowCamera stays false when the dialog is closed any other way.
            camera.Click += (sender, e) => { ShowCamera = true; Close(); };
            _picture = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };
            panelContent.Controls.Add(_picture);
        }

        public bool ShowCamera { get; private set; }

        public string ImageFileName
        {
            set
            {
                // A null, empty or missing path clears the picture and shows the label instead.
                bool exists = !string.IsNullOrEmpty(value) && File.Exists(value);
                // The Bitmap is built from an in-memory copy of the bytes rather than from the
                // path, so the image does not keep the file open.
                _picture.Image = exists ? new Bitmap(new MemoryStream(File.ReadAllBytes(value))) : null;
                _none.Visible = !exists;
            }
        }
    }
}
