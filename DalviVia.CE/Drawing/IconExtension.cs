/*
 * Renders an Icon onto a new bitmap of the same size, with a transparent background and the icon
 * drawn at the origin. A null icon or any drawing error gives null, and the caller owns the
 * returned bitmap.
 */
using System;
using System.Drawing;

namespace DalviVia.CE.Drawing
{
    public static class IconExtension
    {
        public static Bitmap ToBitmap(this Icon icon)
        {
            if (icon == null)
            {
                return null;
            }

            try
            {
                Bitmap bitmap = new Bitmap(icon.Width, icon.Height);
                Graphics graphics = Graphics.FromImage(bitmap);
                graphics.Clear(Color.Transparent);
                graphics.DrawIcon(icon, 0, 0);
                graphics.Dispose();
                return bitmap;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
