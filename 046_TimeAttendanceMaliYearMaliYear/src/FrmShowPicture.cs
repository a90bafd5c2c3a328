using FormCustom.Forms;

namespace TimeAttendance.MaliYear.MaliYear
{
    /// <summary>
    /// The picture FrmStart shows when the program does not run as administrator: FormCustom's FrmRunAsAdmin, the
    /// window the accounting program shows in the same case. The start has no context yet.
    /// </summary>
    public class FrmShowPicture : FrmRunAsAdmin
    {
        public FrmShowPicture() : base("")
        {
        }
    }
}
