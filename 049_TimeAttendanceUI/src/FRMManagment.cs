/*
 * Maintenance buttons on the management form run one-off database and device tasks. Three handlers
 * each open a new SQL connection from the context's connection string, run one stored procedure
 * with a long timeout, and show a success notification. Two handlers open device-connection forms.
 * Each handler catches its own exceptions, so an error is logged and the form stays open. The only
 * value the handlers share is the ContextGuid passed to the base form.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Resources;
using System.Windows.Forms;
using FormCustom;
using FormCustom.Forms;
using PacketParser;
using PacketParser.Entities;
using TimeAttendanceDAL.Utility.FarsiMessageBox;
using TimeAttendanceUI.Properties;
using TimeAttendanceDAL.Utility;
using SBXPCSampleCSharp;
using System.IO;

namespace TimeAttendanceUI
{
    public partial class FRMManagment : BaseForm
    {
        /// <summary>
        /// The context GUID is handed to BaseForm before the controls are built. The handlers later
        /// read it back through ContextGuid to get the connection string.
        /// </summary>
        public FRMManagment(string contextGuid) : base(contextGuid)
        {
            InitializeComponent();
        }

        private async void BtnCalcEnteghalToNextDate_Click(object sender, EventArgs e)
        {
            try
            {
                // A default CancellationToken can never be cancelled, so the open and execute
                // calls run until they finish or hit the 10000-second command timeout.
                var token = new System.Threading.CancellationToken();
                using (var cn = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                using (var cmd = new SqlCommand("[SP_LogoNPersonel_Update_MoveToNextDate]", cn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandTimeout = 10000;
                    await cn.OpenAsync(token);
                    await cmd.ExecuteNonQueryAsync(token);
                    cn.Close();
                }

                // The notification appears only after the procedure returns without throwing; an
                // exception skips it and goes to the log instead.
                Utility.MessageBoxShowByNotif(true, NotificationEnum.Success,
                    $"[{"ساعتهای انتقال به روز بعد بروزرسانی شد."}]");
            }
            catch (Exception ex)
            {
                // The handler is async void and nothing awaits it, so any exception must be caught
                // here.
                ex.StartLog();
            }
        }

        private async void BtnDeleteRepeatedDatas_Click(object sender, EventArgs e)
        {
            try
            {
                var token = new System.Threading.CancellationToken();
                using (var cn = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                using (var cmd = new SqlCommand("[SP_LogONPersonel_delete_repeatedTaradods]", cn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // CommandTimeout is in seconds, so this procedure may run for up to 30000
                    // seconds before the command gives up.
                    cmd.CommandTimeout = 30000;
                    await cn.OpenAsync(token);
                    await cmd.ExecuteNonQueryAsync(token);
                    cn.Close();
                }

                Utility.MessageBoxShowByNotif(true, NotificationEnum.Success,
                    $"[{"تردد های تکراری که یک شخص در طول یک دقیقه انجام داده حذف شد."}]");
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }

        private void BtnEbioDevices_Click(object sender, EventArgs e)
        {
            try
            {
                // The file is looked for next to the executable. If it is missing, it is written
                // from the embedded resource bytes; an existing file is kept as it is.
                string databaseFile = Path.Combine(System.Windows.Forms.Application.StartupPath, "datEnrollDat.mdb");
                if (!File.Exists(databaseFile))
                {
                    File.WriteAllBytes(databaseFile, Resources.datEnrollDat);
                }
                {
                    // The form is shown modeless with this form as its owner, so each click opens
                    // another window.
                    FrmConnectDevice frmConnectDevice = new FrmConnectDevice();
                    frmConnectDevice.Show(this);
                }
            }
            catch (Exception ex)
            {
                // Unlike the SQL handlers, this one shows the error to the user as well as logging
                // it.
                Utility.MessageBoxShowError(ex.Message, this.ContextGuid);
                ex.StartLog();
            }
        }

        private void BtnSybenixDevices_Click(object sender, EventArgs e)
        {
            try
            {
                {
                    FKAttendDllCSSample.FrmCheckDeviceSybenix frm = new FKAttendDllCSSample.FrmCheckDeviceSybenix();
                    frm.Show(this);
                }
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }

        private async void BtnResetAccessLeverUserId1_Click(object sender, EventArgs e)
        {
            try
            {
                var token = new System.Threading.CancellationToken();

                // Answering No returns before any connection is opened. Only Yes goes on to reset
                // permissions.
                if (FMessageBox.Show("آیا مطمئن هستید که میخواهید دسترسی کاربران را ریست کنید؟", "هشدار", FMessageBox.FMessageBoxButtons.YesNo,
                        FMessageBox.FMessageBoxIcon.Error) == DialogResult.No)
                {
                    return;
                }

                using (var cn = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                using (var cmd = new SqlCommand("[sp_Reset_UserPermission]", cn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandTimeout = 30000;
                    await cn.OpenAsync(token);
                    await cmd.ExecuteNonQueryAsync(token);
                    cn.Close();
                }

                Utility.MessageBoxShowByNotif(true, NotificationEnum.Success,
                    $"دسترسی تمام کاربران ریست شد .\r\n رمز پیش فرض یک عدد کاراکتر فضای خالی می باشد");

            }
            catch (Exception ex)
            {
                // Errors here go straight to Serilog with an empty message rather than through
                // StartLog, and no error dialog is shown.
                Serilog.Log.Error(ex, "");
            }
        }
    }
}
