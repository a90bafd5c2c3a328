/*
 * Reads a date range and a percentage from two user controls and opens a report form with them as
 * a modal dialog. The constructor passes the context guid to both controls, and the button and key
 * handlers use it later. Escape cancels and closes the form, and every other key goes to
 * KeyManagment. Exceptions in either handler are logged, not rethrown.
 */
using AccountingDal.Access.Interfaces;
using AccountingUi.Setting.Key.Key;
using FormCustom;
using PacketParser.Entities;
using System;
using System.Windows.Forms;
using static PacketParser.Entities.WebErrorLog;

namespace AccountingUi.Report.Customers.Reports
{
    public partial class FRMFilterBGeneration : FormCustom.Cache.CacheBaseForm
    {
        public FRMFilterBGeneration(string contextGuid, IMenuAccess menu) :
            base(contextGuid)
        {
            InitializeComponent();
            Access = menu;
            // Both controls must share the form's context before they load.
            UcDate1.ContextGuid = contextGuid;
            UcPercent1.ContextGuid = contextGuid;
        }
        public IMenuAccess Access { get; private set; }
        public void BTNGozaresh_Click(object sender, EventArgs e)
        {
            try
            {
                var frm = new FRMBedehiGeneration(ContextGuid, UcDate1.Date1, UcDate1.Date2,
                    UcPercent1.Percent, Access);
                this.CheckVisibility();
                frm.ShowDialog(this);
                // A form shown with ShowDialog is not disposed when it closes, so it is disposed
                // here.
                frm.Dispose();
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
            }
        }
        public async void FRMFilterBGeneration_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Escape)
                {
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                }
                else
                {
                    KeyManagment km = new KeyManagment(this.ContextGuid, this, 0);
                    // This await sits inside the try, so a failed key action is logged.
                    await km.PressAsync(e);
                }
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
            }
        }
    }
}
