/*
 * Form handlers for a PrdAnbarGardani sheet (_cls) and its detail rows (_listDetAll). Deleting
 * first checks the state of the linked document. It then asks for confirmation and runs
 * validation, and only after that removes the sheet, either reporting errors with the form still
 * open or closing it with OK. The price handler sets a unit price on unpriced rows with nonzero
 * quantities, then restarts a background label refresh. Price and description edits set Modified.
 */
using EntityCache.Business.Accounting;
using FormCustom.Froms.LkManage;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SubSys = PacketParser.Entities.EnSystem;
using ButtonItem = DevComponents.DotNetBar.ButtonItem;
using FormCustom;
using EntityCache.Business;
using PacketParser.Assistance.MultiLingual;
using FormCustom.Froms;
using Serilog;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.Products.AnbarGardani
{
    public partial class FRMAnbarGardaniDetails : LkUiFactory
    {
        private async void btnDelete_Click(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            var isLoad = true;
            try
            {
                DGrid.Focus();
                // The document state is read before the user is asked anything. In state
                // DaemiBuded deletion is refused, and the finally block shows that error with the
                // form left open.
                var sanad = await SanadBusiness.GetSanadSTByGuidTypeAsync(ContextGuid, _cls.Guid, Document.PrdAnbarGardani);
                if (sanad == SanadSt.DaemiBuded)
                {
                    res.AddError(SubSys.Accounting, "سند مربوط به این برگه ی انبارگردانی دائمی شده است،امکان حذف وجود ندارد");
                    return;
                }

                if (MessageBox.Show("آیا برای حذف انبارگردانی مطمئن هستید؟", "پیغام سیستم", MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) ==
                    System.Windows.Forms.DialogResult.Yes)
                {


                    // Validation runs only after the user confirms, and any validation error stops
                    // the handler before RemoveAsync.
                    res.AddReturnedValue(await _cls.CheckValidationAsync(SubSys.Accounting, true));
                    if (res.HasError)
                        return;
                    // Warnings or information are shown for review. Only an Ignore answer lets
                    // removal go ahead; any other answer keeps the form open without reporting an
                    // error.
                    if (res.HasWarning || res.HasInformation)
                    {
                        var f = new FrmShowErrorMessage(ContextGuid, res);
                        this.CheckVisibility();
                        if (f.ShowDialog(this) != DialogResult.Ignore)
                        {
                            isLoad = false;
                            return;
                        }
                    }

                    // A failed removal lands in res as an error, so the finally block shows it
                    // instead of closing the form.
                    res.AddReturnedValue(await _cls.RemoveAsync());
                }
                else
                    isLoad = false;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                // Exceptions are folded into res as errors so they reach the same message path as
                // validation failures.
                res.AddReturnedValue(exception);
            }
            finally
            {
                // Errors, and backing out at either question, keep the form open; otherwise it closes
                // with OK.
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                }
                else if (isLoad)
                {
                    DialogResult = System.Windows.Forms.DialogResult.OK;
                    Close();
                }
            }
        }

        private void btnUpdatePrice_Click(object sender, EventArgs e)
        {
            try
            {
                prgBar.Visible = true;
                // A null list gives a maximum of zero, and the loop below walks an empty list, so
                // nothing throws.
                prgBar.Maximum = _listDetAll?.Count() ?? 0;
                prgBar.Value = 0;
                var count = 0;
                foreach (var itemPrice in _listDetAll ?? new List<PrdAnbarGardaniDetBusiness>())
                {
                    prgBar.Value = ++count;
                    // Only rows priced at zero or below with a nonzero QtEzafe or QtKasr get price
                    // 1. For example, price 0 with QtEzafe 3 becomes 1, while price -5 with both
                    // quantities zero stays -5.
                    if (itemPrice.UnitPrice <= 0)
                    {
                        if (itemPrice.QtEzafe != 0 || itemPrice.QtKasr != 0)
                        {
                            itemPrice.UnitPrice = 1;
                        }
                    }
                }

                // Any earlier refresh still running is cancelled, and the new one gives up after
                // 60 seconds.
                _refreshLableToken?.Cancel();
                _refreshLableToken = new CancellationTokenSource(60000);
                var tokenRefresh = _refreshLableToken.Token;
                // The refresh is not awaited, so the progress bar hides and Modified is set before
                // the labels update.
                Task.Run(() => RefreshLablesAsync(tokenRefresh));

                prgBar.Visible = false;
                Modified = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void TXTDesc_TextChanged(object sender, EventArgs e)
        {  
                // Any edit to the description marks the form as changed.
                Modified = true;
        }
    }
}
