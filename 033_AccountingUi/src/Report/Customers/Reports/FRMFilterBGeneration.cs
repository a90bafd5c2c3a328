/*
 * Collects a date range and a percentage, then opens a report form built from those values as a
 * modal child dialog. The constructor must run InitializeComponent before it passes the context
 * identifier to both input controls, because those controls are created there. Escape cancels and
 * closes this dialog, and every other key is handed to a shared key handler.
 */
using System;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Setting.Key.Key;
using Form = System.Windows.Forms.Form;

namespace AccountingUi.Report.Customers.Reports
{
    public partial class FRMFilterBGeneration : FormCustom.AccountingBaseForm
    {
        public IMenuAccess Access { get; private set; }

        public FRMFilterBGeneration(string contextGuid, IMenuAccess menu) : base(contextGuid)
        {
            this.InitializeComponent();
            this.Access = menu;
            UcDate1.ContextGuid = contextGuid;
            UcPercent1.ContextGuid = contextGuid;
        }

        public void BTNGozaresh_Click(object sender, EventArgs e)
        {
            try
            {
                // Values are read at click time, so the report uses whatever the user last set.
                FRMBedehiGeneration FrmBedehiGeneration = new(ContextGuid, UcDate1.Date1, UcDate1.Date2, UcPercent1.Percent, Access);
                FormCustom.Utilities.CheckVisibility(this, "BTNGozaresh_Click", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Report\Customers\Reports\FRMFilterBGeneration.cs");
                FrmBedehiGeneration.ShowDialog(this);
                // ShowDialog does not dispose the form when it closes, so it is disposed here.
                FrmBedehiGeneration.Dispose();
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the filter dialog stays open.
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, "", "BTNGozaresh_Click", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Report\Customers\Reports\FRMFilterBGeneration.cs", 33);
            }
        }

        /// <summary>
        /// The method is async void because it is an event handler, and the try block also catches
        /// failures that occur after the await.
        /// </summary>
        public async void FRMFilterBGeneration_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Escape)
                {
                    // Setting DialogResult before Close lets a modal caller see Cancel.
                    DialogResult = DialogResult.Cancel;
                    this.Close();
                    return;
                }
                // A new key handler is created for each key press, bound to this form and its
                // context.
                KeyManagment KeyManagment = new(ContextGuid, this);
                await KeyManagment.PressAsync(e);
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, "", "FRMFilterBGeneration_KeyDown", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Report\Customers\Reports\FRMFilterBGeneration.cs", 54);
            }
        }
    }
}
