using System.Windows.Forms;

namespace AccountingUi.Kiosk.DarkMode.UC
{
    /// <summary>
    /// The kiosk screens' footer strip: the accent rule that closes the dark screens at the bottom (the screens
    /// dock it there; nothing is read into it).
    /// </summary>
    public partial class UcKiosk_Footer : UserControl
    {
        public UcKiosk_Footer()
        {
            InitializeComponent();
        }
    }
}
