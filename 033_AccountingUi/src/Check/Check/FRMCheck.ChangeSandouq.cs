/*
 * Handles the menu command that moves the selected cheques to a different receiving box picked in
 * FRMSandoghMain. The user must first confirm and then pick a box. Each cheque whose
 * DebitTafsilGuid differs from the pick is then updated, either directly or through its reception
 * master document. Every save result is collected in one ReturnedSaveFuncInfo. The finally block
 * either shows the collected errors or, unless the user backed out, restarts the cheque list load
 * in the background with a fresh cancellation token.
 */
using BackUpDLL;
using EntityCache;
using EntityCache.Business;
using ExcelDataReader;
using FormCustom;
using FormCustom.CurrencyTextBox;
using FormCustom.Waiting;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using WeltaTix;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.Entities;
using PacketParser.Models;
using Serilog;
using Serilog.Events;
using Softgroup.NetCalculator;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendanceDAL;
using static FormCustom.AccountingBaseForm;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Check.Check
{
    public partial class FRMCheck : AccountingBaseForm
    {
        private async void mnuChangeSandouq_Click(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfo returnedData = new ReturnedSaveFuncInfo();
            // Set when the user backs out at the confirmation or the box selection, so the finally
            // block skips the reload; with no errors and this still false, the list is refreshed.
            bool ChangeSandouq = false;
            // Created only after both dialogs succeed, so it is still null on the earlier returns,
            // hence the null-conditional dispose.
            Waiter @do = null;
            try
            {
                var _chequeList = await CheckMGetSelectedListAsync();
                // A null or empty selection records an error and returns; the finally block then
                // shows it because HasError is true.
                if (_chequeList is null || !_chequeList.Any())
                {
                    returnedData.AddError(Utilities.GetTranslate("هیچ چکی انتخاب نشده است"));
                    return;
                }

                if (MessageBox.Show(Utilities.GetTranslate("آیا از تغییر صندوق پذیرنده چک (های) انتخاب شده، اطمینان دارید؟"), Utilities.GetTranslate("پیغام سیستم"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    ChangeSandouq = true;
                    return;
                }

                var frm = new AccountingUi.Sandogh.FRMSandoghMain(contextGuid: ContextGuid, insert: true, access: Access);
                if (frm.ShowDialog(this) != DialogResult.OK)
                {
                    ChangeSandouq = true;
                    return;
                }

                @do = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), this);
                foreach (var item in _chequeList)
                {
                    var sandouq = item?.DebitTafsilGuid ?? Guid.Empty;
                    // Cheques already in the chosen box are skipped, so they are neither saved nor
                    // added to the result.
                    if (sandouq == frm.Guid) continue;
                    // Aval2re cheques are saved on their own; the others are changed inside their
                    // reception master, so the master save carries the change.
                    if (item.Aval2re)
                    {
                        item.DebitTafsilGuid = frm.Guid;
                        returnedData.AddReturnedValue(await item.SaveAsync(system));
                    }
                    else
                    {
                        var ress = await item.GetReceptionMasterAsync(system);
                        // A master with no cheques, or without this cheque's Guid, leaves the
                        // cheque untouched; SingleOrDefault throws if the Guid appears twice,
                        // which lands in the catch block.
                        if (ress?.ListCheck?.Any() != true) continue;
                        var mitem = ress.ListCheck.SingleOrDefault(mkey => mkey.Guid == item.Guid);
                        if (mitem is null) continue;
                        mitem.DebitTafsilGuid = frm.Guid;
                        returnedData.AddReturnedValue(await ress.SaveAsync(system, false));
                    }
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                // The exception joins the result so the finally block reports it through
                // ShowReturnedSavedFuncInfoAsync.
                returnedData.AddReturnedValue(exp);
            }
            finally
            {
                @do?.Dispose();

                if (returnedData.HasError) await this.ShowReturnedSavedFuncInfoAsync(returnedData);
                else if (!ChangeSandouq)
                {
                    // Cancels any load still running before starting a new one; the new source
                    // cancels itself after 60000 ms, bounding the reload at one minute.
                    _ChequeM_LoadToken?.Cancel();
                    _ChequeM_LoadToken = new CancellationTokenSource(60000);
                    var tokenCheckMLoadData = _ChequeM_LoadToken.Token;
                    // Fire-and-forget on a pool thread; the token is copied to a local so a later
                    // handler replacing _ChequeM_LoadToken does not change what this run sees.
                    _ = Task.Run(async () => await CheckMLoadDataAsync(tokenCheckMLoadData));
                }
            }
        }

    }
}
