using System;
using System.ComponentModel;
using System.Dynamic;
using Serilog;
using System.Data;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography;
using System.Windows.Forms;
using EntityCache;
using PacketParser;
using PacketParser.BusinessLayer;
using Stimulsoft.Report;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AccountingUi.Report;
using CheckPrint;
using DevComponents.DotNetBar;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Selection;
using EntityCache.Business.Report;
using FormCustom;
using FormCustom.IntroductionMethod;
using FormCustom.Waiting;
using JALLEDEX;
using Microsoft.EntityFrameworkCore;
using Modem;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.Entities;
using PacketParser.Settings;
using PacketParser.Settings.Accounting;
using PayamakUi;
using Softgroup.NetCalculator;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;

namespace AccountingUi.factor
{
    public partial class FRM_Factor : MessageSenderCacheBaseForm
    {
#if false // BTNSave_Click repeats FRM_Factor.Save.cs (kept); this version's save checks use members no built part holds (_sanadStatusList, OrderBusiness.SanadDetIsOkAsync). Its ChangeLastBuyAsync below is kept.
        /// <summary>
        /// Save handler for the invoice. Every exit, including the early returns and exceptions,
        /// passes through the finally block, so FinalizeAsync always receives the result, the
        /// insert flag and the status captured before saving.
        /// </summary>
        private async void BTNSave_Click(object sender, EventArgs e)
        {
            // Guards against a second click or a shortcut firing while a save is already running,
            // since both save buttons are disabled just below.
            if (BTNSave.Enabled == false || !BTNSave.Visible)
                return;
            BTNSave.Enabled = false;
            btnSaveCash.Enabled = false;
            var isInsert = true;
            var ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor();


            var taskCompletionSource = new TaskCompletionSource<bool>();
            // The status is captured before SaveAsync can change it, so FinalizeAsync can tell
            // whether this was an insert or an edit.
            var changeStatus = this._order.ChangeStatus;
            // Progress marker written into the error log as "#Line_{i}", showing roughly which
            // step threw.
            var i = 0;
            try
            {
                new Waiter("درحال ذخیره فاکتور", this, taskCompletionSource.Task);
                // Waits until the form's loading has finished so the order is not saved while half
                // populated. The form may close during the wait, hence the IsDisposed check.
                var load = await loadInvokeFinished.Task;
                if (IsDisposed)
                    return;
                this._orderHasBeenSaved = true;
                DGrid.Focus();
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                i = 20;
                // Rows with an empty product Guid are placeholder grid lines. They are disposed so
                // they are not saved with the order.
                var properties = this._order?.ListKala?.Where(q => q.ProductGuid == Guid.Empty);
                if (properties != null && properties.Any())
                    properties.ToList().ForEach(q => q.Dispose(true));
                i = 30;
                IsFormContentsChanged = false;
                {
                    // Non-digit characters are stripped first, so input like "30 days" gives 30.
                    // Empty input leaves the existing TasvieDay unchanged.
                    var tasviye = PacketParser.Text.RemoveNoNumbers(TXTTasviye.Text);
                    if (!string.IsNullOrEmpty(tasviye))
                        this._order.TasvieDay = PacketParser.Utilities.ParseToInt(tasviye);
                }
                this._order.Description = TXTDescription.Text;
                this._order.SellerFactorNo = Txt_SellerFactorNO.Text;
                this._order.SanadAffective = chbSanadAffective.Checked;
                this._order.KardexAffective = chbKardexAffective.Checked;
                // With no statuses the id is 0. With exactly one it is used without asking. Only
                // with several is the combo's choice read, falling back to 0.
                if (this._sanadStatusList?.Any() != true)
                    this._order.StatusId = 0;
                else if (this._sanadStatusList?.Count() <= 1)
                    this._order.StatusId = (short)this._sanadStatusList.First().Id;
                else
                    this._order.StatusId = PacketParser.Utilities.ParseToShort((cmbStatus.SelectedValue ?? 0).ToString());

                i = 40;
                // A new order keeps a sanad number only if the user typed it in. Otherwise it is
                // reset to 0.
                if (this._order.ChangeStatus == EntityChangeSt.New && !this._userChangedSanadNo && this._order.SanadNo!=0)
                    this._order.SanadNo = 0;
                // On a failed check the button is re-enabled and the form marked dirty so the user
                // can correct and retry. btnSaveCash stays disabled here.
                if (await TaxOKAsync() == false)
                {
                    BTNSave.Enabled = true;
                    IsFormContentsChanged = true;
                    return;
                }

                i = 50;
                if (!TasviyeOK())
                {
                    BTNSave.Enabled = true;
                    IsFormContentsChanged = true;
                    return;
                }


                i = 60;

                // Rounding and additions are recalculated before the detail and discount checks,
                // so those checks see the final totals.
                KasreRialCalc();
                AddRialCalc();

                ret.AddReturnedValue(await this._order.SanadDetIsOkAsync(EnSystem.Hesabdari));
                if (ret.HasError)
                    return;

                // The discount error is only collected here. The return follows at the shared
                // HasError check.
                if (TXTDiscount.Value > TXTSum.Value)
                {
                    ret.AddError(EnSystem.Hesabdari, PacketParser.Utilities.GetTranslate("تخفیف نمیتواند از جمع کل فاکتور بیشتر باشد."));
                    TXTDiscount.Focus();
                }

                i = 70;
                if (ret.HasError)
                    return;


                i = 80;
                // When the setting requires it, a sales invoice with no introduction method cannot
                // be saved unless the dialog is confirmed.
                if (this._order.FactorType == Document.SallInvoice && (this._order?.IntroductionMethodGuid ?? Guid.Empty) == Guid.Empty && setting.Factors.OrderSellIntroductionMethod)
                    if (new frmIntroductionMethod(ContextGuid, this._order, AccountingDal.Settings.ApllicationSettings.APPSettings.Font).ShowDialog(this) != DialogResult.OK)
                        ret.AddError(PacketParser.Utilities.GetTranslate("شما مجاز به ثبت فاکتور بدون نحوه آشنایی نمی باشید"));

                i = 90;
                // The extra services form opens only for new sales invoices. Its result does not
                // block the save.
                if (this._order.FactorType == Document.SallInvoice && this._order.ChangeStatus == EntityChangeSt.New && setting.Factors.OrderSellShowOtherInformations)
                {
                    var form = new frmOrderExcessService(ContextGuid, this._order, Access);
                    form.ShowDialog(this);
                }

                if (ret.HasError)
                    return;

                i = 100;
                ret.AddReturnedValue(await this._order.CheckValidationAsync(EnSystem.Hesabdari));
                if (ret.HasError)
                    return;
                // Warnings and information do not block saving, but the user must answer Yes to
                // continue. Answering No clears isInsert before returning.
                if (ret.HasWarning || ret.HasInformation)
                {
                    i = 110;
                    var frm = new FrmShowErrorMessage(ContextGuid, ret, PacketParser.Utilities.GetTranslate("هشدار"), MessageBoxButtons.YesNo);
                    FormCustom.Utilities.CheckVisibility(this);
                    if (frm.ShowDialog(this) != DialogResult.Yes)
                    {
                        isInsert = false;
                        return;
                    }
                }

                ret.AddReturnedValue(await this._order.SaveAsync(this.system, true,
                    ClsCache.GetCache(ContextGuid).Source != ENSource.Localization, chbIsTemp.Checked, 10, "", "", "", 60000,
                    false, default, this));
                if (ret.HasError)
                    return;

                // Last purchase prices are updated only after the invoice itself saved without
                // error.
                if (setting.Factors.ViewPRDForm && this._order.FactorType == Document.BuyInvoice)
                {
                    ret.AddReturnedValue(await ChangeLastBuyAsync());
                }

                await this.PrintAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"#Line_{i}\r\n" + "Order is: " + this._order.ToString(false));
                ret.AddReturnedValue(ex);
            }
            finally
            {

                await FinalizeAsync(taskCompletionSource, ret, isInsert, changeStatus);
            }

        }
#endif


        /// <summary>
        /// For a purchase invoice, copies each valid line's price into its product's BuyLast. The
        /// setting and type are checked again because the method can be called on its own. Errors
        /// from each product save are gathered rather than stopping the loop, for example three
        /// lines give three saves.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> ChangeLastBuyAsync(CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                if (!setting.Factors.ViewPRDForm)
                    return ret;
                if (this._order.FactorType != Document.BuyInvoice)
                    return ret;

                var list = this._order?.ListValidKala?.ToList();
                foreach (var item in list)
                {
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled("", "", "ChangeLastBuyAsync");

                    var product = await ProductBusiness.GetAsync(ContextGuid, item.ProductGuid);
                    product.BuyLast = item.Price;
                    ret.AddReturnedValue(await product.SaveAsync(true, 0, token, EnSystem.Hesabdari, true, false));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }


            return ret;
        }
    }
}
