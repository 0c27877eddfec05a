/*
 * Draws a push-style button that shows an image over a flat background, rendering each paint into
 * an offscreen bitmap and copying that to the screen in one step. Mouse down and up flip a shared
 * pushed flag and invalidate, so the next paint fills the background light gray and shifts the
 * image one pixel down and right. Draw runs the background, image and border layers in that order,
 * and subclasses can extend it or override image placement. The image's top-left pixel colour is
 * treated as transparent.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace DalviVia.CE.Windows.Controls
{
    public class ImageButton : Control
    {
        private bool _pushed;
        /// <summary>
        /// Created at the client size on the first paint and reused by every later paint.
        /// </summary>
        private Bitmap _bmpOffscreen;

        public Image Image { get; set; }
        public Image DisableImage { get; set; }
        public int BorderWidth { get; set; }
        protected Image CurrentImage { get { return Enabled || DisableImage == null ? Image : DisableImage; } }
        
        public ImageButton()
        {
            _pushed = false;
            Size = new Size(21, 21);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            // Repaints so the switch between Image and DisableImage shows at once.
            Invalidate();
            base.OnEnabledChanged(e);
        }
        
        protected override void OnPaint(PaintEventArgs e)
        {
            if (_bmpOffscreen == null)
            {
                _bmpOffscreen = new Bitmap(ClientSize.Width, ClientSize.Height);
            }
            using (var g = Graphics.FromImage(_bmpOffscreen))
                Draw(g);
            e.Graphics.DrawImage(_bmpOffscreen, 0, 0);
            base.OnPaint(e);
        }

        protected virtual void Draw(Graphics g)
        {
            g.Clear(BackColor);
            DrawBackground(g);
            DrawImage(g);
            DrawBorder(g);
        }

        private void DrawBackground(Graphics g)
        {
            Brush brushBack;
            if (!_pushed)
            {
                // When not pushed, the background matches the parent so the button blends in,
                // which needs Parent to be set before painting.
                brushBack = new SolidBrush(Parent.BackColor);
            }
            else
            {
                brushBack = new SolidBrush(Color.LightGray);
            }
            g.FillRectangle(brushBack, ClientRectangle);
            brushBack.Dispose();
        }

        private void DrawImage(Graphics g)
        {
            var image = CurrentImage;
            if (image != null)
            {
                var position = CalculateImageLocation(image);
                var x = position.X;
                var y = position.Y;
                Rectangle destRect;
                if (!_pushed)
                {
                    destRect = new Rectangle(x, y, image.Width, image.Height);
                }
                else
                {
                    // The pushed image moves one pixel right and down, into the spare pixel that
                    // CalculateImageLocation leaves.
                    destRect = new Rectangle(x + 1, y + 1, image.Width, image.Height);
                }

                var attr = new ImageAttributes();
                var key = BackgroundImageColor(image);
                // Using the same colour as lower and upper bound makes only pixels of exactly that
                // colour transparent.
                attr.SetColorKey(key, key);
                g.DrawImage(image, destRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attr);
            }
        }

        private void DrawBorder(Graphics g)
        {
            if (BorderWidth > 0)
            {
                var border = ClientRectangle;
                // Shrinking by BorderWidth keeps the right and bottom edges inside the control, so
                // a 21 by 21 button with BorderWidth 1 gets an outline from 0 to 20. The pen stays
                // one pixel wide whatever BorderWidth is.
                border.Width -= BorderWidth;
                border.Height -= BorderWidth;
                using (var pen = new Pen(Color.Black))
                    g.DrawRectangle(pen, border);
            }
        }

        protected virtual Point CalculateImageLocation(Image image)
        {
            // Centres the image with one pixel spare on the right and bottom for the pushed
            // offset: a 16 pixel image on a 21 pixel button gives (21 - 16 - 1) / 2 = 2.
            return new Point((Width - image.Width - 1) / 2, (Height - image.Height - 1) / 2);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // to avoid bother double drawing after real OnPaint(...)  calling
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            _pushed = true;
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            _pushed = false;
            Invalidate();
        }

        private Color BackgroundImageColor(Image image)
        {
            // Copies the image into a new bitmap on every draw and reads its top-left pixel as the
            // transparent key.
            using (Bitmap bmp = new Bitmap(image))
                return bmp.GetPixel(0, 0);
        }
    }
}
