// Stand-in for the VIBlend WinForms control library, which no package registry serves.
// vButton is a plain button that keeps the designer's settings.
using System.Drawing;
using System.Windows.Forms;

namespace VIBlend.Utilities
{
    public enum VIBLEND_THEME { OFFICE2010BLACK }
}

namespace VIBlend.WinForms.Controls
{
    public class vButton : Button
    {
        public bool AllowAnimations { get; set; }
        public Color FocusColor { get; set; }
        public Color HighlightTextColor { get; set; }
        public Color PressedTextColor { get; set; }
        public Point ImageAbsolutePosition { get; set; }
        public byte RoundedCornersMask { get; set; }
        public Point TextAbsolutePosition { get; set; }
        public bool UseAbsoluteImagePositioning { get; set; }
        public bool UseAbsoluteTextPositioning { get; set; }
        public VIBlend.Utilities.VIBLEND_THEME VIBlendTheme { get; set; }
    }
}
