/*
 * Extends the image button with a caption drawn after the base layers, either below the image in a
 * strip TextHeight pixels tall or beside it. The two overridden layout methods must agree, since
 * image placement reserves the space that text placement then uses.
 */
using System.Drawing;

namespace DalviVia.CE.Windows.Controls
{
    public class ImageTextButton : ImageButton
    {
        private const int TextHeight = 15;
        private const int ImageMargin = 3;
        public bool IsTextUnderImage { get; set; }
        /// <summary>
        /// Used only when IsTextUnderImage is false, to centre the image instead of placing it
        /// ImageMargin from the left edge.
        /// </summary>
        public bool CenteredImage { get; set; }

        public ImageTextButton()
        {
            IsTextUnderImage = true;
            CenteredImage = false;
        }

        protected override void Draw(Graphics g)
        {
            base.Draw(g);
            DrawText(g);
        }

        private void DrawText(Graphics g)
        {
            if (string.IsNullOrEmpty(Text)) return;
            // Unlike the image, the text is not shifted when the button is pushed.
            var position = CalculateTextLocation(g, Text, CurrentImage);
            using (var brush = new SolidBrush(ForeColor))
                g.DrawString(Text, Font, brush, position.X, position.Y);
        }

        protected override Point CalculateImageLocation(Image image)
        {
            if (IsTextUnderImage)
            {
                // On a 40 pixel tall button with a 16 pixel image, y = (40 - 16 - 15) / 2 = 4,
                // leaving the bottom 15 pixels for the text.
                return new Point((Width - image.Width) / 2, (Height - image.Height - TextHeight) / 2);
            }
            if(CenteredImage)
            {
                return new Point((Width - image.Width) / 2, (Height - image.Height) / 2);
            }
            return new Point(ImageMargin, (Height - image.Height) / 2);
        }

        protected virtual Point CalculateTextLocation(Graphics g, string text, Image image)
        {
            var size = g.MeasureString(text, Font);
            if (IsTextUnderImage)
            {
                return new Point((int)(Width - size.Width) / 2 , Height - TextHeight);
            }
            if (image != null)
            {
                // Text starts one margin past the image: with a 16 pixel image, x = 2 * 3 + 16 =
                // 22. Without an image the text is centred.
                return new Point(2 * ImageMargin + image.Width, (int)(Height - size.Height) / 2);
            }
            return new Point((int)(Width - size.Width) / 2, (int)(Height - size.Height) / 2);
        }
    }
}
