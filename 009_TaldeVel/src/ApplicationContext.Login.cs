using System;
using System.Windows.Forms;
using PacketParser.Entities;

namespace TaldeVel
{
    partial class ApplicationContext
    {
        /// <summary>
        /// Opens the login in Program's context; NewLogin_FormClosed swaps in the main window (or
        /// ends the thread) when it closes.
        /// </summary>
        public ApplicationContext(string[] args)
        {
            ContextGuid = Program.ContextGuid;
            ContextGuidVersion5 = $"v5_{Guid.NewGuid()}";
            Application.ThreadException += Application_ThreadException;

            // A failure here reaches the catch in Main, before the message loop starts.
            var frmNewLogin = new AccountingUi.WizardForms.New_Version.frmLogin(ContextGuid, ContextGuidVersion5,
                ENSource.Accounting, 1);
            frmNewLogin.FormClosed += NewLogin_FormClosed;
            frmNewLogin.Show();
        }
    }
}
