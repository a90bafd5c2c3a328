/*
 * Menu, button, picture and tab event handlers for the order form, each working on the shared
 * _order and the form's ContextGuid and Access. Most handlers open a dialog with those values and
 * then return keyboard focus to DGrid. Exceptions are logged through WebErrorLog. Where a
 * ReturnedSaveFuncInfo is collected, its result is shown to the user only at the end.
 */
using AccountingDal.AnbarGardani;
using AccountingUi.Assistance;
using AccountingUi.Factor.Assistance;
using AccountingUi.Note;
using EntityCache.Business;
using EntityCache.Business.Accounting.Note;
using EntityCache.Mapping.BusinessMappers.OrderDepot;
using FormCustom.Cache;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PayamakUi;
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace AccountingUi.factor
{
    public partial class Frm_Factor : MessageSenderCacheBaseForm
    {
        /// <summary>
        /// Opens the data collector parser for the current factor type. Parsing only happens if the
        /// dialog returns OK and supplies non-empty Data. The parsed rows are merged into _order,
        /// using the dialog's FirstDepotGuid and the form's system.
        /// </summary>
        private async void mnuDataCollector_Click(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var f = new frmDataCollectorParser(ContextGuid, Access, _order.FactorType);
                if (f.ShowDialog(this) == DialogResult.OK)
                {
                    if (string.IsNullOrEmpty(f.Data))
                    {
                        this.ShowError(Utilities.GetTranslate("داده ای جهت پردازش وجود ندارد"), "خطا");
                        return;
                    }

                    // The parser's result is added to res, so its warnings as well as its errors
                    // reach the finally block.
                    res.AddReturnedValue(await (DataCollectorDataParser.ParseDataOrderAsync(ContextGuid, f.Data, _order, f.FirstDepotGuid, system)));
                }
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
                // The exception is recorded in res as well as logged, so the finally block still
                // reports it to the user.
                res.AddReturnedValue(exception);
            }
            finally
            {
                // Both errors and warnings are shown here, and a clean run shows nothing.
                if (res.HasError || res.HasWarning)
                    await this.ShowReturnedSavedFuncInfoAsync(res);
            }
        }
        
        private async void picInformation_Click(object sender, EventArgs e)
        {
            try
            {
                await (new frmOrderExcessService(ContextGuid, _order, Access)).ShowAsync(this);
                DGrid.Focus();
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }

        private async void btnCoupon_Click(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // ManageCouponAsync changes _order. The discount boxes and grid below are
                // refreshed from it only when this step reports no error.
                res.AddReturnedValue(await clsOrder.ManageCouponAsync(ContextGuid, _order, this));
                if (!res.HasError)
                {
                    TXTDiscount.Text = _order.Discount.ToString();
                    TXTDiscountPercent.Text = _order.DiscountPercentString;
                    await DGrid.RefreshDataAsync();

                    // Any pending sum refresh is cancelled before a new one starts, with a 60000
                    // ms (60 second) timeout. RefreshSumAsync is not awaited, so the handler
                    // finishes while the totals are still being recalculated.
                    _refreshSumToken?.Cancel();
                    _refreshSumToken = new CancellationTokenSource(60000);
                    var cancellationToken = _refreshSumToken.Token;
                    RefreshSumAsync(cancellationToken);
                }
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
                res.AddReturnedValue(exception);
            }
            finally
            {
                // Unlike the data collector handler, only errors are shown here, so coupon
                // warnings stay silent.
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res);
            }
        }

        private void chbSanadAffective_CheckedChanged(object sender, EventArgs e)
        {
            // The checkbox writes straight into the order flag, so the order always follows the
            // box's current state.
            _order.SanadAffective = chbSanadAffective.Checked;
        }

        private void chbKardexAffective_CheckedChanged(object sender, EventArgs e)
        {
            _order.KardexAffective = chbKardexAffective.Checked;
        }

        private void TabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Any tab other than tpOrder sends focus to UcSanad1.
                if (TabControl1.SelectedTab == tpOrder)
                    DGrid.Focus();
                else
                    UcSanad1.Focus();
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }

        private async void TXTTotalSum_Click(object sender, EventArgs e)
        {
            try
            {
                await (new frmCalculateDiscountPrice(ContextGuid, _order)).ShowAsync(this);
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }

        private async void picCompare_Click(object sender, EventArgs e)
        {
            try
            {
                // The comparer receives the object mapped into a new OrderBusiness, not _order
                // itself.
                var deepCopyFactor = await OrderMapper.Instance.MapAsync(ContextGuid, _order, new OrderBusiness(ContextGuid), "");
                await (await frmOrderComparer.GetFactoryAsync(ContextGuid, deepCopyFactor, Access)).ShowAsync(this);
                DGrid.Focus();
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }

        private async void picNote_Click(object sender, EventArgs e)
        {
            try
            {
                // A null note list counts the same as an empty one. In either case a new note is
                // created instead of opening the note list.
                if (!((await _order.GetAllNotesAsync(system))?.Any() ?? false))
                {
                    var newNote = await NoteBusiness.GenerateNewAsync(ContextGuid, _order.Guid, _order.FactorType, _order.TafsilGuid);
                    // The note's due date is set one minute after the order date. For example, an
                    // order dated 10:00 gets a due date of 10:01.
                    newNote.DateSarResidM = _order.GetDate().AddMinutes(1);
                    await (new frmNoteNew(ContextGuid, newNote)).ShowAsync(this);
                }
                else
                    await (new frmNoteDialog(ContextGuid, _order)).ShowAsync(this);
                DGrid.Focus();
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }

        private async void picTax_Click(object sender, EventArgs e)
        {
            await TaxInformationAsync();
        }

        private async void mnuDesign_Click(object sender, EventArgs e)
        {
            await PrePrintAsync(null, true);
        }
    }
}
