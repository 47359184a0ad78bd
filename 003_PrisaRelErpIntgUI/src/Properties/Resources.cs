using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace PrisaRel.ErpIntg.UI.Properties
{
    /// <summary>
    /// The tick images of the closings grid, drawn here: an empty box (_null) and a ticked box (check). frmMain tells
    /// them apart by Height (check 16, _null 15) and by Flags (check has an alpha channel, _null has none). Each get
    /// makes a new Bitmap.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap check
        {
            get
            {
                var image = Box(16, PixelFormat.Format32bppArgb);
                using var graphics = Graphics.FromImage(image);
                using var pen = new Pen(Color.Green, 2.5f);
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                graphics.DrawLines(pen, new[] { new Point(4, 8), new Point(7, 11), new Point(12, 4) });
                return image;
            }
        }

        internal static Bitmap _null => Box(15, PixelFormat.Format24bppRgb);

        private static Bitmap Box(int height, PixelFormat format)
        {
            var image = new Bitmap(16, height, format);
            using var graphics = Graphics.FromImage(image);
            graphics.Clear(Color.White);
            graphics.DrawRectangle(Pens.Gray, 1, 1, 13, 13);
            return image;
        }
    }
}
