using System;
using System.Windows.Forms;
using JallaLio.AssistanceClasses;
using PacketParser.Entities;
using Serilog;

namespace FormCustom.BackUp.Forms
{
    /// <summary>
    /// Chooses the SQL Server that holds the fiscal-year databases: the connection-string dialog
    /// opened on the stored server string (JallaLio's Settings.ServerConnectionsString); OK stores
    /// the new string there, so the wizards and fiscal-year lists read it next.
    /// </summary>
    public class FRMSetSqlEngine : FrmSetConnectionString
    {
        public FRMSetSqlEngine(string contextGuid)
            : base(contextGuid, ENSource.Accounting, Settings.ServerConnectionsString)
        {
            Text = "انتخاب سرور SQL";
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            try
            {
                if (DialogResult == DialogResult.OK && !string.IsNullOrEmpty(ConnectionString))
                    Settings.ServerConnectionsString = ConnectionString;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            base.OnFormClosed(e);
        }
    }
}
