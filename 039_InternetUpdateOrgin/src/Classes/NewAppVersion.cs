using PacketParser.Entities;
using System.Drawing;

namespace Internet_UpdateOrgin.Classes
{
    /// <summary>A program with a newer version on the server: a row of FrmUpdate's program grid.</summary>
    public class NewAppVersion
    {
        public string Name { get; set; }
        public string Version { get; set; }
        public Image Status { get; set; }
        public string Message { get; set; }
        /// <summary>Ticked in the grid: download this program.</summary>
        public bool DownloadIt { get; set; }
        public WebFileManagement FileData { get; set; }
    }
}
