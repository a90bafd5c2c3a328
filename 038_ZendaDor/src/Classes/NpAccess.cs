using System.Drawing;

namespace ZendaDor.Classes
{
    /// <summary>A row of FrmCheckAccess's check list: the check, its result icon and message, and whether it passed.</summary>
    public class NpAccess
    {
        public Image Icon { get; set; }
        public string Name { get; set; }
        public string Message { get; set; }
        public bool Status { get; set; }
    }
}
