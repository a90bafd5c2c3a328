using AccountingDal;
using AccountingUi.Bazaryab;
using AccountingUi.Bazaryab.Forms;
using AccountingUi.factor.Sell;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Business.Customers;
using EntityCache.Cache;
using FormCustom;
using FormCustom.CurrencyTextBox;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PayamakUi;
using Serilog;
using System;
using System.CodeDom;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Color = System.Drawing.Color;
using Image = System.Drawing.Image;

namespace AccountingUi.factor
{
    public partial class FRM_Factor
    {

        /// <summary>
        /// Fills the invoice form from _order after it is loaded. Any exception is only logged with
        /// the last "line" marker, so the marker value tells which step failed. The finally block
        /// always completes loadInvokeFinished, so code awaiting the load never hangs, even on an
        /// early return or an error.
        /// </summary>
        private async Task LoadDataAsync()
        {
            try
            {
                DGrid.Focus();

                // The "line" values are progress markers for the error log only. Keep them
                // distinct when adding steps so a logged failure can be located.
                line = 30;
                // The form may have been closed or the load cancelled while it was being prepared;
                // touching controls after that would act on a disposed form.
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                chbKardexAffective.Checked = _order.KardexAffective;
                chbSanadAffective.Checked = _order.SanadAffective;
                LBLDate.Text = PacketParser.Calendar.MiladiToCalture(_order.GetDate());
                TXTDescription.Text = _order.Description;
                TXTDiscount.Text = $"{_order.Discount}";

                line = 35;
                TXTDiscountPercent.Text = _order.DiscountPercentString;
                TXTTaxPrice.Text = $"{(_order.Tax + _order.Avarez):N0}";
                chbIsTemp.Checked = _order.IsTemp;
                TXTSum.Text = $"{_order.SumKalaKhadamat:N0}";
                TXTTotalSum.Text = $"{_order.TotalSum:N0}";
                line = 40;
                TXTMandeSum.Value = pardakhtSum > 0 ? _order.TotalSum - pardakhtSum : _order.TotalSum;
                // This assignment overwrites the previous one only when receptionSum is positive,
                // so receptionSum then decides the remaining balance shown. Otherwise the
                // payment-based value set above remains.
                if (receptionSum > 0)
                    TXTMandeSum.Value = _order.TotalSum - receptionSum;
                LBLUserFactor.Text = cashierName;
                TXTHamlAndHazine.Text = _order.KerayeString;
                TXTHamlAndHazine_Percent.Text = _order.KerayePercentString;

                line = 45;
                if (SanadST == SanadSt.Daem)
                {
                    await this.ShowWarningAsync(PacketParser.Utilities.GetTranslate("این سند دائم شده و در این حالت فقط قادر به مشاهده و چاپ اطلاعات می باشید"), "هشدار");
                }

                // Editing is locked for a permanent (Daem) document, and also for a non-client
                // source when the invoice is not temporary and its server status is not Save. The
                // treasury button stays enabled so payments can still be viewed or added.
                if (SanadST == SanadSt.Daem ||
                    (cache.Source != ENSource.Client && !_order.IsTemp &&
                     _order.ServerStatus != ServerStatusForClient.Save))
                {
                    line = 50;
                    ucTafsilSelecteor.Enabled = false;
                    BTNSave.Enabled = false;
                    btnSaveCash.Enabled = false;
                    BTNAddNewRow.Enabled = false;
                    BTNDeleteRow.Enabled = false;
                    BTNEditCurrentRow.Enabled = false;
                    BTNAddNewServiceRow.Enabled = false;
                    BTN_AddKhazane.Enabled = true;
                    BtnAbtal.Enabled = false;
                }

                line = 60;
                // The marketer list form is created even when it is not shown. Its PriceType-free
                // SelectedGuid is read only after an OK result.
                var frm = new FrmBazaryabList(ContextGuid);
                // Only newly edited sales and R/P orders ask for a marketer, and only when the
                // setting enables the form.
                if (_order.ChangeStatus == EntityChangeSt.Edited && setting.Factors.Show_BazaryabForm &&
                    (_order.FactorType == Document.Sell || _order.FactorType == Document.OrderR ||
                     _order.FactorType == Document.OrderP))
                {
                    line = 65;
                    this.CheckVisibility();
                    if (frm.ShowDialog(this) == DialogResult.OK)
                    {
                        line = 70;
                        var cus = await CusBusiness.GetAsync(ContextGuid, system, frm.SelectedGuid);
                        TXTVisitor.Text = (await cus.GetCodeAsync(system, token: token))
                            .ToString();
                        _order.B1TafsilGuid = frm.SelectedGuid;
                        // With no marketer chosen, the B1 ledger guids keep their earlier values.
                        // A missing tafsil group clears the moein guid to Guid.Empty.
                        if (_order.B1TafsilGuid != Guid.Empty)
                        {
                            line = 75;
                            var t = await TafsilBusiness.GetAsync(ContextGuid, system,
                                _order.B1TafsilGuid ?? Guid.Empty);
                            LBLVisitor.Text = t?.Name ?? "-";
                            var tg = await TafsilGroupBusiness.GetAsync(ContextGuid, t?.TafsilGroupGuid ?? Guid.Empty);
                            if (tg != null)
                            {
                                _order.B1MoeinGuid = await tg.GetMoeinGuidAsync();
                            }
                            else
                            {
                                _order.B1MoeinGuid = Guid.Empty;
                            }
                        }

                        line = 80;
                        cus = await CusBusiness.GetAsync(ContextGuid, system, frm.SelectedGuid);
                        // The customer's supervisor becomes the B2 party only when one is set;
                        // otherwise the B2 fields are left untouched.
                        if ((cus?.SupervisorGuid ?? Guid.Empty) != Guid.Empty)
                        {
                            _order.B2TafsilGuid = cus?.SupervisorGuid;
                            var t = await TafsilBusiness.GetAsync(ContextGuid, system,
                                _order.B2TafsilGuid ?? Guid.Empty);
                            var tg = await TafsilGroupBusiness.GetAsync(ContextGuid, t?.TafsilGroupGuid ?? Guid.Empty);
                            _order.B2MoeinGuid = tg != null ? await tg.GetMoeinGuidAsync() : Guid.Empty;
                        }
                    }
                }

                line = 90;
                // With invoicing by code and a default miscellaneous customer enabled, the first
                // configured miscellaneous customer is assigned before any prompt. FirstOrDefault
                // can still yield an empty guid, which leads to the customer prompt below.
                if (_order.GetTafsilGuid() == Guid.Empty && setting.Sells.FactorByCode)
                {
                    line = 91;
                    if (setting.Sells.SelectDefMotefareghe && setting.Customers.CustomerMotefaregheList.Count > 0)
                    {
                        await _order.SetTafsilGuid(currentCashier.Settings.CusMotafaregheList.FirstOrDefault(), system);
                    }
                }

                if (_order.GetTafsilGuid() == Guid.Empty)
                {
                    line = 100;

                    DGrid.Focus();
                    // OrderT documents get a fixed tafsil and moein instead of asking for a
                    // customer. SetTafsilGuid and the seller task run without being awaited, so
                    // the check below excludes OrderT rather than relying on the tafsil being set
                    // yet.
                    if (_order.FactorType == Document.OrderT)
                    {
                        _ = _order.SetTafsilGuid(ParentDefaults.TafsilCoding.CLSTafsilZayeat, system);
                        _order.MoeinGuid = ParentDefaults.MoeinCoding.CLSMoein48;
#if false // another version's side list of sellers (txSideList), which no built part holds.
                        _ = Task.Run(txSideListSelectSellerAfterSaveFactorAsync);
#endif
                    }
                    else
                    {
                        await SelectCustomerAsync(token);
                    }

                    // If the user chooses no customer, the form closes with Cancel instead of
                    // editing an invoice without a party.
                    if (_order.GetTafsilGuid() == Guid.Empty && _order.FactorType != Document.OrderT)
                    {
                        DialogResult = DialogResult.Cancel;
                        Close();
                        return;
                    }

                }
                else
                {
                    DGrid.Focus();
                }

                line = 120;
                if (_order.ChangeStatus == EntityChangeSt.Edited &&
                    (_order.FactorType == Document.Sell || _order.FactorType == Document.OrderR ||
                     _order.FactorType == Document.OrderP))
                {
                    line = 125;
                    var custGuid = _order.GetTafsilGuid();
                    var frm2 = new FRMSellprice(ContextGuid, custGuid);
                    // The price type dialog is skipped when invoicing by code or when converting a
                    // pre-invoice to an order. frm2.PriceType is then read without the dialog
                    // having been shown.
                    if (!setting.Sells.FactorByCode && !changePishFactorToOrder)
                    {
                        this.CheckVisibility();
                        frm2.ShowDialog(this);
                    }

                    var cusPriceType = frm2.PriceType;
                    // A Default price type falls back to a custom price for R orders, or to the
                    // customer role's price type for other documents. Type 206 is always forced to
                    // Wholes afterwards, overriding any choice.
                    if (cusPriceType == EnPriceType.none && (int)_order.FactorType != 206)
                    {
                        if (_order.FactorType == Document.OrderR)
                        {
                            cusPriceType = EnPriceType.CustomerCustomPrice;
                        }
                        else
                        {
                            var c = await CusBusiness.GetAsync(ContextGuid, system, _order.GetTafsilGuid());
                            if (c != null)
                            {
                                var r = await c.GetRoleAsync();
                                var priceType = r?.PriceType ?? EnPriceType.none;
                                cusPriceType = priceType;
                            }
                        }
                    }

                    if ((int)_order.FactorType == 206)
                    {
                        cusPriceType = EnPriceType.Wholes;
                    }

                    _order.PriceType = cusPriceType;
                }

                line = 1400;
                await TXTVisitor.SetOrderAsync(_order, Access);

                line = 1401;
                if (_order.SanadNo > 0)
                {
                    line = 1402;
                    TXTSanadNO.Text = (await _order.GetSanadNumberAsync(CancellationToken.None)).ToString();
                }

                line = 1403;
                LBLFactorNumber.Text = id2.ToString();
                if (_order.FactorType == Document.Buy)
                {
                    LBLFactorNumber.ForeColor = Color.White;
                }

                line = 1404;
                // Direct cash saving is hidden once any reception amount exists, and shown for
                // sales otherwise. Other document types keep the button's current visibility.
                if (receptionSum != 0)
                {
                    btnSaveCash.Visible = false;
                }
                else if (_order.FactorType == Document.Sell)
                {
                    btnSaveCash.Visible = true;
                }

                if (_order.ChangeStatus == EntityChangeSt.Edited)
                {
                    line = 160;
                    TSBDelete.Enabled = false;
                    TXTTaxPrice.Text = $"{(_order.Tax + _order.Avarez):N0}";

                    // A false result from the buy price type step cancels and closes the form, the
                    // same way as a missing customer.
                    if (!await ShowOrderBuyPriceTypeAsync())
                    {
                        DialogResult = DialogResult.Cancel;
                        Close();
                        return;
                    }
                }
                else
                {
                    TXTPard_RecSum.Text = receptionSum.ToString("N0");
                }

                TXTTasviye.Text = _order.TasvieDay > 0 ? _order.TasvieDay.ToString() : "";

                line = 180;
                if (PIC.Visible && DGrid.Current != null)
                {
                    var productInfo = await DGrid.Current.GetPrdInfoAsync(system);

                    if (productInfo != null)
                    {
                        PIC.Image = await AccountingUi.Assistance.FileInfoCreator.LoadProductDefaultPictureAsync(productInfo, token);
                    }
                }

                line = 190;
                // The reception sum takes precedence over the payment sum for the displayed
                // settled amount. When both are zero, the text set earlier, if any, remains.
                if (receptionSum > 0)
                {
                    TXTPard_RecSum.Text = receptionSum.ToString("N0");
                }
                else if (pardakhtSum > 0)
                {
                    TXTPard_RecSum.Text = pardakhtSum.ToString("N0");
                }

                // This call is not awaited, so the voucher panel may finish filling after this
                // method returns.
                UcSanad1.SetSanadAsync(_order.ConnectedSanad, Access, true);

                line = 200;
                TXTDiscountPercent.Text = _order.DiscountPercentString;

                line = 205;
                if (_order.FactorType == Document.OrderP)
                {
                    GroupBox_Khazane.Visible = false;
                }

                line = 210;
                if (_order.Tolid != null)
                {
                    SetUiForTolid(token);
                }

                Txt_SellerFactorNO.Text = _order.SellerFactorNo;

                // Document types without a description section keep None, which also covers any
                // unlisted type.
                var sect = DescSection.None;
                switch (_order.FactorType)
                {
                    case Document.Sell:
                        sect = DescSection.SellFactor;
                        break;
                    case Document.Buy:
                        sect = DescSection.BuyFactor;
                        break;
                    case Document.BackSell:
                        sect = DescSection.BackSellDesc;
                        break;
                    case Document.OrderR:
                        sect = DescSection.SellOrder;
                        break;
                    case Document.OrderP:
                    case Document.OrderT:
                    case Document.PettyCashIn:
                    case Document.PettyCashOut:
                        sect = DescSection.PettyCahs;
                        break;
                    case Document.ExitAnbar:
                    case Document.EntranceAnbar:
                    case Document.Havale:
                    case Document.Empty:
                        break;
                }

                TXTDescription.Section = sect;
                cmbStatus.SelectedValue = (int)_order.StatusId;

                if (_order.ChangeStatus == EntityChangeSt.Edited && setting.Factors.BackSell2Sell &&
                    _order.FactorType == Document.OrderR)
                {
                    // The grid is refreshed only when linking the order reports no error.
                    if (!(await clsOrder.LinkOrderAsync(ContextGuid, _order, Access, this)).HasError)
                        await DGrid.RefreshDataAsync(CancellationToken.None);

                    DGrid.Focus();
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, $"FrmFactor.LoadDataAsync/ #Line_{line}");
            }
            finally
            {
                loadInvokeFinished.TrySetResult(true);
                // Reset after loading so the values filled in above are not treated as unsaved
                // user edits.
                IsFormContentsChanged = false;
            }
        }
    }
}
