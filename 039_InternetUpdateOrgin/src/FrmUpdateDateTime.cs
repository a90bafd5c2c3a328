/*
 * Asks the user whether the system date and time should be set automatically and records the
 * answer in the NextUdateStatus registry value through Classes.Utilities. The stored choice is
 * Always, Never, or JustThisTime, and JustThisTime also stores a date one day ahead in
 * NextUdateDateTime. Each button handler saves its choice and then closes the form through
 * CloseFrm. If saving throws, the exception is logged and the form stays open.
 */
using PacketParser.Entities;
using System;
using System.Windows.Forms;

namespace Internet_UpdateOrgin
{
    public partial class FrmUpdateDateTime : Form
    {
        public FrmUpdateDateTime()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Closes the form from any thread: off the UI thread it re-invokes itself through Invoke.
        /// IsDisposed is checked both before and after the switch because the form may be disposed
        /// in between. Any exception, for instance from Invoke on a disposed handle, is ignored.
        /// </summary>
        void CloseFrm()
        {
            try
            {
                if (IsDisposed)
                    return;
                if (InvokeRequired)
                    Invoke(new MethodInvoker(CloseFrm));
                else
                {
                    if (IsDisposed)
                        return;
                    Close();
                }
            }
            catch (Exception)
            {

            }
        }

        private void FrmMain_Load(object sender, EventArgs e)
        {


        }


        private void BtnAlways_Click(object sender, EventArgs e)
        {
            // The monitor scope named after the handler is disposed when the click finishes,
            // whether the save succeeded or was logged.
            using (var perfLog = new JaegerMonitor(nameof(BtnAlways_Click)))
            {
                try
                {
                    Classes.Utilities.SaveNextUpdateTime(@"HKEY_CURRENT_USER\Software\Telvebex", "NextUdateStatus", Internet_UpdateOrgin.UpdateDateTimeStatus.Always);
                    CloseFrm();
                }
                catch (Exception ex)
                {

                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            }
        }

        private void BtnJustThisTime_Click(object sender, EventArgs e)
        {
            using (var perfLog = new JaegerMonitor(nameof(BtnJustThisTime_Click)))
            {
                try
                {
                    Classes.Utilities.SaveNextUpdateTime(@"HKEY_CURRENT_USER\Software\Telvebex", "NextUdateStatus", Internet_UpdateOrgin.UpdateDateTimeStatus.JustThisTime);
                    // Stored as now plus one day; for example, a click at 10:00 stores 10:00 on
                    // the following day.
                    Classes.Utilities.SetDate(@"HKEY_CURRENT_USER\Software\Telvebex", "NextUdateDateTime", DateTime.Now.AddDays(1));
                    CloseFrm();
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            }
        }

        private void BtnNever_Click(object sender, EventArgs e)
        {
            using (var perfLog = new JaegerMonitor(nameof(BtnNever_Click)))
            {
                try
                {
                    Classes.Utilities.SaveNextUpdateTime(@"HKEY_CURRENT_USER\Software\Telvebex", "NextUdateStatus", Internet_UpdateOrgin.UpdateDateTimeStatus.Never);
                    CloseFrm();
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            }
        }
    }
}
