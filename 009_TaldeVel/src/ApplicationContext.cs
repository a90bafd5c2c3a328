/*
 * Runs the application's message loop from a login form through to a main window. When the login
 * form closes, its result decides the next step. A Cancel result ends the thread. Otherwise the
 * login's ContextGuid is stored, and either the hotel main form or the general main form is opened
 * with that guid, the product version and the login's CurrentMaliYear object. Closing that main
 * form ends the thread, so Application.Run in Program returns.
 */
using PacketParser;
using PacketParser.Entities;
using System;
using System.Threading;
using System.Windows.Forms;


namespace TaldeVel
{
    partial class ApplicationContext : System.Windows.Forms.ApplicationContext
    {
        /// <summary>
        /// Set from the login form only when it closes without Cancel, then handed to whichever
        /// main form is built.
        /// </summary>
        public string ContextGuid;
        public string ContextGuidVersion5;

        private void NewLogin_FormClosed(System.Object sender, FormClosedEventArgs e)//Main Form with User Load
        {
            try
            {
                AccountingUi.WizardForms.New_Version.frmLogin frmNewLogin = (AccountingUi.WizardForms.New_Version.frmLogin)sender;

                // Read before the form is disposed. A null CurrentMaliYear falls back to
                // ENSource.None, which takes the general main-form branch below.
                var source = frmNewLogin.CurrentMaliYear?.TypeApp ?? ENSource.None;

                // Detached first, so the handler no longer stays attached to the form that is
                // disposed a few lines later.
                frmNewLogin.FormClosed -= NewLogin_FormClosed;

                // ExitThread ends the message loop, so Application.Run in Program.Main returns and
                // startup finishes.
                if (frmNewLogin.DialogResult == DialogResult.Cancel)
                {
                    ExitThread();
                    return;
                }

                ContextGuid = frmNewLogin.ContextGuid;
                // Copied to a local before Dispose, because the main form constructor below still
                // needs it.
                var mali = frmNewLogin.CurrentMaliYear;
                frmNewLogin.Dispose();


                // Only Hotel opens the hotel main form. None and every other source use the
                // general main form.
                if (source == ENSource.Hotel)
                {
                    var frmMain = new AccountingUi.Hotel.frmHotelMain(ContextGuid, Application.ProductVersion, mali);
                    // Closing the main form is what ends the application.
                    frmMain.FormClosed += this.FrmMain_FormClosed1;

                    frmMain.Show();
                }
                else
                {
                    var frmMain = new AccountingUi.FrmMainPartials.FRMMain(ContextGuid,
                        Application.ProductVersion, mali, true);

                    frmMain.FormClosed += this.FrmMain_FormClosed1;

                    frmMain.Show();
                }


            }
            catch (System.Exception ex)
            {
                // A failure while switching forms is logged and the loop is ended, so the process
                // does not stay running with no window open.
                Serilog.Log.Error(ex, "");
                ExitThread();
            }
        }

        private void FrmMain_FormClosed1(object sender, FormClosedEventArgs e)
        {
            ((System.Windows.Forms.Form)sender!).FormClosed -= FrmMain_FormClosed1;

            ExitThread();
        }

        static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            try
            {
                Serilog.Log.Error(e.Exception, "Thread exception occured Sender is: " +
                    PacketParser.Json.ToStringJson(sender));
            }
            catch
            {

            }
        }

        private void FrmMain_FormClosed(System.Object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            ExitThread();
        }
    }
}
