using System.Windows.Forms;

namespace AccountingUi.SanadUi
{
    /// <summary>
    /// The hot keys of the voucher editor's buttons (UcSanadNew). Keys.None leaves a button
    /// without one, and its text as designed.
    /// </summary>
    public sealed class SanadHotKeys
    {
        public Keys Addhotkey { get; set; }
        public Keys Deletehotkey { get; set; }
        public Keys Clearallhotkey { get; set; }
        public Keys Downhotkey { get; set; }
        public Keys Uphotkey { get; set; }
        public Keys Savehotkey { get; set; }
        public Keys Descriptionhotkey { get; set; }
        public Keys Sourcehotkey { get; set; }
        public Keys Printhotkey { get; set; }
        public Keys CopyHotKey { get; set; }
        public Keys PasteHotKey { get; set; }
    }

    public static class ConfigInitializeHelper
    {
        /// <summary>
        /// The editor's hot keys: the ones its context menu already shows (Alt+Delete deletes
        /// the row, Ctrl+Up moves it up); the other buttons get none.
        /// </summary>
        public static SanadHotKeys GetHotKey()
        {
            return new SanadHotKeys
            {
                Deletehotkey = Keys.Alt | Keys.Delete,
                Uphotkey = Keys.Control | Keys.Up,
            };
        }
    }
}
