using System;
using System.Drawing;

namespace DalviVia.CE.Drawing
{
    /// <summary>
    /// Draws an icon onto a new bitmap the same size.
    /// </summary>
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
                Graphics graph = Graphics.FromImage(bitmap);
                // Clearing to transparent keeps areas the icon leaves undrawn from showing
                // garbage.
                graph.Clear(Color.Transparent);
                graph.DrawIcon(icon, 0, 0);
                graph.Dispose();
                return bitmap;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
