using System.Windows.Forms;

namespace AccountingUi.FrmMainPartials.Dashboard
{
    /// <summary>
    /// Picks the dashboard layout for the screen the program runs on: below 1280 pixels wide
    /// the VGA one, below 1920 the HD one, else the full-HD one.
    /// </summary>
    public class ResolutionManager
    {
        public ResolutionManager()
        {
            var bounds = Screen.PrimaryScreen?.Bounds ?? new System.Drawing.Rectangle(0, 0, 0, 0);
            Width = bounds.Width;
            Height = bounds.Height;
            Type = Width <= 0 ? EnResolution.None
                : Width < 1280 ? EnResolution.VGA
                : Width < 1920 ? EnResolution.HD
                : EnResolution.FULLHD;
        }

        public int Width { get; }
        public int Height { get; }
        public EnResolution Type { get; }
    }
}
