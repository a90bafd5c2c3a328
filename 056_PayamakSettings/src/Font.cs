/*
 * The program-wide display font is built once from four settings rows (name, size, italic, bold)
 * and kept in a public static field. The first read assembles the font, and later reads return
 * that cached object until the setter replaces it. The setter also saves the four values back
 * through ReadSettings. When no font name is stored, the default is 8-point bold Tahoma.
 */
using System.Drawing;
using PacketParser.Entities;

namespace PayamakSettings
{
    public class Font
    {
        /// <summary>FontProgram read off the UI thread (its first read goes to the settings table).</summary>
        public static System.Threading.Tasks.Task<System.Drawing.Font> GetFontProgramAsync(System.Threading.CancellationToken token = default) => System.Threading.Tasks.Task.Run(() => FontProgram, token);
        /// <summary>
        /// Null means the font has not been built. It stays null if construction throws, so each
        /// read tries again and may return null.
        /// </summary>
        public static System.Drawing.Font _FontProgram = null;
        private static string _Name = "";
        private static string _Size = "";
        private static string _Italic = "";
        private static string _Bold = "";

        public static System.Drawing.Font FontProgram
        {
            get
            {
                try
                {
                    if (_FontProgram == null)
                    {
                        var fontName = DalnenorSettings.ReadSettings.GetValue("FontName");
                        float fontSize = 0;
                        // TryParse leaves 0 for a missing or bad size. With a stored name, that 0
                        // reaches the Font constructor, which rejects a non-positive size, so the
                        // getter logs and returns null.
                        float.TryParse(DalnenorSettings.ReadSettings.GetValue("FontSize"), out fontSize);
                        var italic = false;
                        bool.TryParse(DalnenorSettings.ReadSettings.GetValue("FontItalic"), out italic);
                        var bold = false;
                        bool.TryParse(DalnenorSettings.ReadSettings.GetValue("FontBold"), out bold);
                        
                        // Only an empty name triggers the defaults, and then all four values are
                        // replaced, including any stored size.
                        if (fontName == null || string.IsNullOrEmpty(fontName))
                        {
                            fontName = "Tahoma";
                            fontSize = 8;
                            italic = false;
                            bold = true;
                        }
                        // Example: bold true and italic false give FontStyle.Bold; both true give
                        // Bold | Italic.
                        var fs = System.Drawing.FontStyle.Regular;
                        if (bold) fs = fs | FontStyle.Bold;
                        if (italic) fs = fs | FontStyle.Italic;
                        _FontProgram = new System.Drawing.Font(new FontFamily(fontName), fontSize, fs);
                    }
                }
                catch (System.Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return _FontProgram;
            }
            set
            {
                try
                {
                    // The field is set first, so the reads of FontProgram below return the new
                    // font directly. Passing null instead makes the first read rebuild the font
                    // from the stored rows, and those values are then saved again.
                    _FontProgram = value;
                    DalnenorSettings.ReadSettings.SetValue("FontName", FontProgram.Name);
                    DalnenorSettings.ReadSettings.SetValue("FontSize", FontProgram.Size.ToString());
                    DalnenorSettings.ReadSettings.SetValue("FontItalic", FontProgram.Italic.ToString());
                    DalnenorSettings.ReadSettings.SetValue("FontBold", FontProgram.Bold.ToString());
                }
                catch (System.Exception ex)
                {

                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            }
        }

    

        // The forms the settings window (PayamakUi's FrmSetting) reads and writes these values in.
        public static System.Threading.Tasks.Task SetFontProgramAsync(System.Drawing.Font value) => System.Threading.Tasks.Task.Run(() => FontProgram = value);
    }
}
