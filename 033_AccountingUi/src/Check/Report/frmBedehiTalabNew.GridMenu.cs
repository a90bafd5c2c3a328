/*
 * Context-menu handlers for the cheque grid ask the user to confirm, fetch the selected cheques,
 * run one business operation per cheque and collect every result in a ReturnedSaveFuncInfo. The
 * finally block then shows the collected results if any hold an error; otherwise it cancels the
 * running load and starts LoadDataAsync again. A cell-formatting hook lets a custom format
 * provider format grid values.
 */
using AccountingUi.Setting.Assistance;
using System;
using System.Windows;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using FormCustom;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters.Configs;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using System.Threading;
using System.Threading.Tasks;
using ClientHub;
using Stimulsoft.Report;
using WeltaTix;
using Utilities = PacketParser.Utilities;


namespace AccountingUi.Check.Report
{
    public partial class frmBedehiTalabNew : AccountingBaseForm
    {
        private async void CMM_Ebtal_Click(object sender, EventArgs e)
        {
            // res gathers each returned value and any caught exception, so the finally block can
            // choose between showing errors and reloading the grid.
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // Returning here still runs the finally block, and because res then holds no
                // error, the grid is reloaded even when the user answers No.
                if (System.Windows.Forms.MessageBox.Show(Utilities.GetTranslate("مایل به ابطال چکهای انتخاب شده هستید ؟"), Utilities.GetTranslate("توجه"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, System.Windows.Forms.MessageBoxOptions.RightAlign) == DialogResult.No) return;
                var _receptionChecks = await CheckMGetSelectedListAsync();
                // Cheques are processed one at a time. An exception ends the loop, so cheques
                // handled before it keep their result and the rest are not processed.
                foreach (var receptionCheck in _receptionChecks)
                {
                    ChequeMOperationConfig config = new ChequeMOperationConfig
                    {
                        ChequeGuid = receptionCheck.Guid,
                    };

                    var sanad = await ChequeMOperationBusiness.EbtalAsync(ContextGuid, config, CancellationToken.None);
                    res.AddReturnedValue(sanad);
                }


            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                }
                else
                {

                    // Cancelling the old source stops a load still in progress. The new source
                    // cancels itself after 60000 ms, which is 60 seconds.
                    _loadDataToken.Cancel();
                    _loadDataToken = new CancellationTokenSource(60000);
                    var tkn = _loadDataToken.Token;
                    // The reload is not awaited. It runs on a thread-pool thread while the handler
                    // returns.
                    Task.Run(() => LoadDataAsync(tkn));
                }
            }

        }

        private async void CMM_OdatFromBank_Click(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // The dialog starts with DateManagment.DateM, and its DateM and SanadNo are then
                // copied into the config of every selected cheque.
                var frmS = new Setting.FrmSanadNo(ContextGuid, Utilities.GetTranslate("مایل به تبدیل چکهای واگذار شده انتخابی به موجود هستید ؟"), "", Utilities.GetTranslate("توجه"), DateManagment.DateM);
                this.CheckVisibility();
                // Closing the dialog without OK returns early, and the finally block still reloads
                // the grid.
                if (frmS.ShowDialog(this) != DialogResult.OK) return;




                var _receptionChecks = await CheckMGetSelectedListAsync();
                foreach (var receptionCheck in _receptionChecks)
                {
                    ChequeMOperationConfig config = new ChequeMOperationConfig
                    {
                        ChequeGuid = receptionCheck.Guid,
                        DateM = frmS.DateM,
                        SanadNo = frmS.SanadNo
                    };
                    var sanad = await ChequeMOperationBusiness.VagozarToMojodAsync(ContextGuid, config);
                    res.AddReturnedValue(sanad);
                }

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {

                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                }
                else
                {

                    _loadDataToken.Cancel();
                    _loadDataToken = new CancellationTokenSource(60000);
                    var tkn = _loadDataToken.Token;
                    Task.Run(() => LoadDataAsync(tkn));
                }
            }

        }

        private void DGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            try
            {
                // Only a provider that implements ICustomFormatter is used. Setting
                // FormattingApplied tells the grid to show e.Value as given, without applying its
                // own formatting.
                if (e.CellStyle.FormatProvider is ICustomFormatter formatter)
                {
                    e.Value = formatter.Format(e.CellStyle.Format, e.Value, e.CellStyle.FormatProvider);
                    e.FormattingApplied = true;
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so the cell keeps whatever value e.Value held at that
                // point.
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
