using System.Drawing;

namespace BovadaHandConverter.Properties
{
    /// <summary>
    /// The program's bitmaps. Its artwork is not in this repository, so each one is a blank
    /// placeholder of the size the program shows it at.
    /// </summary>
    internal static class Resources
    {
        internal static readonly Bitmap open_file_icon = new Bitmap(20, 20);
        internal static readonly Bitmap settings = new Bitmap(16, 16);
        internal static readonly Bitmap update = new Bitmap(16, 16);
        internal static readonly Bitmap video8 = new Bitmap(20, 20);
        internal static readonly Bitmap main_logo = new Bitmap(190, 68);
        internal static readonly Bitmap button_select_small = new Bitmap(50, 50);
        internal static readonly Bitmap button_press = new Bitmap(120, 60);
        internal static readonly Bitmap button_select_ver = new Bitmap(20, 60);
        internal static readonly Bitmap button_select = new Bitmap(120, 60);
        internal static readonly Bitmap button_select_big = new Bitmap(260, 60);
        internal static readonly Bitmap button_normal_vert = new Bitmap(20, 60);
        internal static readonly Bitmap button_normal_small = new Bitmap(50, 50);
        internal static readonly Bitmap button_normal = new Bitmap(120, 60);
        internal static readonly Bitmap button_normal_big = new Bitmap(260, 60);
    }
}
