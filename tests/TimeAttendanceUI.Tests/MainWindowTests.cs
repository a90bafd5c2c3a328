using System.Windows.Forms;
using TimeAttendanceDAL.Utility.Settings;
using TimeAttendanceUI.Forms.Other;
using Xunit;

namespace TimeAttendanceUI.Tests
{
    /// <summary>
    /// The program's global password: FRMSetPass changes it after the current one, and FrmGetPass (the fiscal-year
    /// window's restore, edit and delete) then opens only on the new one.
    /// </summary>
    public class MainWindowTests
    {
        [Fact]
        public void ANewGlobalPasswordIsTheOneTheProtectedActionsAskFor()
        {
            const string context = "main-window-tests";
            ClsSystem.GetClsSystem(context).GlobalPass = "";
            using (var set = new FRMSetPass(context))
            {
                set.Show();
                set.TXTPas.Text = "";
                set.New1.Text = "abc1";
                set.New2.Text = "abc1";
                set.OK_Button.PerformClick();
                Assert.Equal(DialogResult.OK, set.DialogResult);
            }

            using (var get = new FrmGetPass(context, FrmGetPass.GetPassEnum.ForMain))
            {
                get.Show();
                get.TXTPas.Text = "abc1";
                get.OK_Button.PerformClick();
                Assert.Equal(DialogResult.OK, get.DialogResult);
            }
        }
    }
}
