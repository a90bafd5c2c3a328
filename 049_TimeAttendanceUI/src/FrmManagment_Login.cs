using System.Windows.Forms;
using TimeAttendanceUI.Forms.Other;

namespace TimeAttendanceUI
{
    /// <summary>
    /// The gate of the special-management tools (the main window's "مدیریت ویژه" button opens it): the program's global
    /// password, asked as FrmGetPass asks it, then the device-tools window FRMManagment.
    /// </summary>
    public class FrmManagment_Login : FrmGetPass
    {
        public FrmManagment_Login(string contextGuid) : base(contextGuid, GetPassEnum.ForMain)
        {
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (DialogResult == DialogResult.OK)
                new FRMManagment(ContextGuid).Show(Owner);
        }
    }
}
