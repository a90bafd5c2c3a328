/*
 * Handles the order form's menu items, picture buttons, check boxes and tab changes, each working
 * on the form's shared _order and ContextGuid. Most handlers open a dialog or call a business
 * helper and then return focus to the grid DGrid. Exceptions are logged with Serilog. The
 * data-collector and coupon handlers also gather results into a ReturnedSaveFuncInfo, which a
 * finally block shows only when there is something to report.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using AccountingDal;
using AccountingUi.SanadUi;
using AccountingUi.Assistance;
using FormCustom.Cache;
using System.Transactions;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using AccountingUi.Factor.Assistance;
using EntityCache.Business;
using EntityCache.Business.Accounting.Note;
using PacketParser;
using System.Linq.Expressions;
using EntityCache.Mapping.BusinessMappers.OrderDepot;
using EntityCache.Business.Accounting;
using AccountingDal.AnbarGardani;
using PayamakUi;

namespace AccountingUi.factor;

public partial class FRM_Factor : MessageSenderCacheBaseForm
{
    #region Methods

    private async void mnuDataCollector_Click(object sender, EventArgs e)
    {
        // res holds both the parse result and any caught exception, so the finally block reports
        // either case in one place.
        ReturnedSaveFuncInfo res = new();
        try
        {
            var frmDataCollectorParser = new frmDataCollectorParser(ContextGuid, Access, _order.FactorType);
            if (frmDataCollectorParser.ShowDialog(this) == DialogResult.OK)
            {
                // If the dialog closes with OK but Data is empty, an error is shown and the parser
                // is never called.
                if (string.IsNullOrEmpty(frmDataCollectorParser.Data))
                {
                    this.ShowError(Utilities.GetTranslate("داده ای جهت پردازش وجود ندارد"), "خطا");
                }
                else
                {
                    res.AddReturnedValue
                        (
                             await DataCollectorDataParser.ParseDataOrderAsync(ContextGuid, frmDataCollectorParser.Data, _order, frmDataCollectorParser.FirstDepotGuid, system)
                        );

                }
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            res.AddReturnedValue(ex);
        }
        finally
        {
            // Parser warnings are shown as well as errors. A parse with neither shows no message.
            if (res.HasError || res.HasWarning)
            {
                await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
            }
        }
    }

    private async void picInformation_Click(object sender, EventArgs e)
    {
        try
        {
            var frm = new frmOrderExcessService(this.ContextGuid, _order, Access);
            await frm.ShowAsync(this);
            DGrid.Focus();
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    private async void btnCoupon_Click(object sender, EventArgs e)
    {
        ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
        try
        {
            res.AddReturnedValue(await clsOrder.ManageCouponAsync(ContextGuid, _order, this));
            // On an error the discount boxes and grid stay as they were. The return still runs
            // finally, which shows the error.
            if (res.HasError) return;

            // The discount boxes are reloaded from _order after ManageCouponAsync, so the coupon's
            // effect on the order reaches the screen.
            TXTDiscount.Text = _order.Discount.ToString();
            TXTDiscountPercent.Text = _order.DiscountPercentString;

            await DGrid.RefreshDataAsync();
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            res.AddReturnedValue(ex);
        }
        finally
        {
            // Unlike the data-collector handler, this shows only errors, not warnings.
            if (res.HasError) 
            {
                await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
            }

        }
    }


    private void chbSanadAffective_CheckedChanged(object sender, EventArgs e)
    {
        // The check box writes straight into _order with no other check. The Kardex box below
        // works the same way.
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
            {
                UcSanad1.Focus();
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    private async void picCompare_Click(object sender, EventArgs e)
    {
        try
        {
            // The comparer gets the object that OrderMapper builds from _order with a new
            // OrderBusiness, not _order itself.
            var temp = await OrderMapper.Instance.MapAsync(ContextGuid, _order, new OrderBusiness(ContextGuid));
            var frm = new frmOrderComparer(this.ContextGuid, temp, Access);
            await frm.ShowAsync(this);
            DGrid.Focus();
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    async void picNote_Click(object? sender, EventArgs e)
    {
        try
        {
            var notes = await _order.GetAllNotesAsync(system);
            // A null or empty note list counts as having no notes. A new note is then generated
            // for this order's Guid, type and TafsilGuid and opened in frmNoteNew. Otherwise the
            // existing notes open in frmNoteDialog.
            if (notes is null || notes.Any() is false)
            {
                NoteBusiness note = await NoteBusiness.GenerateNewAsync(
                  ContextGuid, _order.Guid, _order.FactorType,
                  _order.TafsilGuid);

                // The due date is set one minute after the order date. For example, an order dated
                // 10:00 gets a due date of 10:01.
                note.DateSarResidM = _order.GetDate().AddMinutes(1);

                var frm = new AccountingUi.Note.frmNoteNew(ContextGuid, note);
                await frm.ShowAsync(this);
            }
            else
            {
                var frm = new AccountingUi.Note.frmNoteDialog(this.ContextGuid, _order);
                await frm.ShowAsync(this);
            }
            DGrid.Focus();
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    private async void picTax_Click(object sender, EventArgs e)
    {
        // All tax handling happens in TaxInformationAsync, and this handler adds no try/catch of
        // its own.
        await TaxInformationAsync();
    }

    #endregion

    private async void mnuDesign_Click(object sender, EventArgs e)
    {
        // The design menu goes through the same PrePrintAsync path, passing null and true as its
        // arguments.
        await PrePrintAsync(null, true);
    }
}
