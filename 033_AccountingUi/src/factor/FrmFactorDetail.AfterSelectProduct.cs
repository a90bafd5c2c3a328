/*
 * Handles what follows picking a product for an invoice line. LoadBaseData lets the user pick a
 * product attribute, moves _str to that attribute's product, fills the price list through
 * SetLstPriceAsync, then runs AfterSelectProductAsync, which copies sales settings into _str, sets
 * the discount, price and section controls and stores the shown price. For the اصلاحی type it also
 * starts a kardex lookup in the background; SetOriginalData awaits that lookup before restoring
 * serials from the original order. AfterSetAmountAllAsync finds the store and shows stock on the
 * form's thread. Each step logs its errors and does not rethrow them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using AccountingUi.factor;
using AccountingUi.Products;
using AccountingUi.Products.Variation;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using Microsoft.VisualBasic.CompilerServices;
using Newtonsoft.Json;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Settings.Accounting;
using PayamakUi;
using Serilog;
using static PacketParser.Utilities;
using static System.Net.WebRequestMethods;
using Button = System.Windows.Forms.Button;
using Control = System.Windows.Forms.Control;

namespace AccountingUi.factor;

public partial class FrmFactorDetail : AccountingBaseForm
{
    private bool IsSelectedDepot(DepotBusiness p)
    {
        return p.Guid == _str.Guid;
    }

    private bool IsOriginalPriceType(PriceManager q)
    {
        return q.PriceType == _OriginalOrder.PriceType;
    }

    private async Task LoadBaseData(ProductCompactBusiness temp,
        PacketParser.Settings.Accounting.AccGlobalSettings setting,
        CancellationToken token = default)
    {
        // A cancelled token or a closed form ends the method before the attribute dialog opens.
        if (token.IsCancellationRequested || IsDisposed) return;
        // باز کردن فرم ویژگی‌ها
        try
        {
            var productAttr =
                await clsProductAttribute.ShowAttributeAsync(ContextGuid, temp.Guid, this);
            // A dismissed dialog or an empty attribute Guid leaves _str, the price list and the
            // controls untouched.
            if ((productAttr?.AttributeGuid ?? Guid.Empty) == Guid.Empty)
            {
                return;
            }

            if (!string.IsNullOrEmpty(productAttr.Description))
            {
                _str.Description += productAttr.Description;
            }

            // _str is switched to the chosen attribute's Guid before its prices are read, so the
            // price list and later steps see that product.
            await _str.SetProductGuidAsync(system, productAttr.AttributeGuid,
                setting.Sells.AddOriginalPriceToOrder);
            List<PriceManager> list = await _str.GetAllPricesAsync();
            await SetLstPriceAsync(list, _str.PriceType);
            await AfterSelectProductAsync(temp, setting, token);
            // Any earlier kardex lookup is cancelled first. The new source times out after 60000
            // ms, and the linked token stops the lookup when either the timeout or the caller's
            // token fires. The task is not awaited, so this catch never sees its exceptions.
            if (_str.MasterOrder.FactorType == Document.اصلاحی)
            {
                _kardexToken?.Cancel();
                _kardexToken = new CancellationTokenSource(60000);
                var mergedToken =
                    CancellationTokenSource.CreateLinkedTokenSource(_kardexToken.Token, token);
                Task.Run(() => SelectFromKardexAsync(mergedToken.Token));
            }
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    private async Task SetOriginalData(CancellationToken token = default)
    {
        try
        {
            // Serials come from the original order's JSON. A null or empty list skips everything,
            // and malformed JSON throws into the catch.
            var serial = JsonConvert.DeserializeObject<List<PrdSerialBusiness>>(_OriginalOrder.OrderString);

            if (serial is { Count: > 0 })
            {
                if (token.IsCancellationRequested || _OriginalOrder.DocTypeEntity == null) return;
                var mergedToken =
                    CancellationTokenSource.CreateLinkedTokenSource(_kardexToken.Token, token);
                // The lookup is awaited so that the serials are applied and the price box is
                // focused only after it ends. It stops when either _kardexToken or the caller's
                // token is cancelled.
                await Task.Run(() => SelectFromKardexAsync(mergedToken.Token), mergedToken.Token);

                await SetSerialAsync(serial);
                CMBPrice.Focus();
            }
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    private async Task SetLstPriceAsync(List<PriceManager> lst, EnPriceType? defautlPriceType,
        CancellationToken token = default)
    {
        try
        {
            // The method contains no await, so the binding is done before control returns to the
            // caller.
            if (IsDisposed || token.IsCancellationRequested) return;

            PriceBindingSource.DataSource = lst?.ToSortableBindingList(token);

            // With a default type, the combo shows the first entry of that type and keeps its old
            // text if none matches. Without one, it shows the first entry, or an empty string for
            // a null or empty list.
            if (defautlPriceType.HasValue)
            {
                var a = lst?.Where(p => p.PriceType == defautlPriceType).FirstOrDefault();
                if (a != null)
                {
                    CMBPrice.Text = a.TitleForDisplay;
                }
            }
            else
            {
                CMBPrice.Text = lst?.FirstOrDefault()?.TitleForDisplay ?? "";
            }
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    private async Task AfterSelectProductAsync(ProductCompactBusiness temp,
        PacketParser.Settings.Accounting.AccGlobalSettings setting,
        CancellationToken token = default)
    {
        try
        {
            // A null product or one with an empty Guid ends the method with nothing changed.
            if (temp == null || (temp?.Guid ?? default) == default) return;
            _str.MethodType = setting.Sells.DefaultDiscountPercentType;
            _str.AddOriginalPriceToOrder = setting.Sells.AddOriginalPriceToOrder;
            await _str.SetAddOriginalPriceToOrderAsync(system, _str.AddOriginalPriceToOrder);
            await _str.SetMethodTypeAsync(system, _str.MethodType);
            var user = await GetUserAsync(token);

            btnView.Visible = _str.Factor.FactorType != Document.عودت_فروش;
            int line = _str.Factor.LineNumber;

            if (_str.IsLoad)
            {
                _prdUnits = await _str.Product.GetAllPrdUnitAsync();
            }

            #region پارامترهای محاسبات

            if (token.IsCancellationRequested) return;

            #endregion پارامترهای محاسبات

            // Discount stays enabled unless the check is false, DisabledDiscountForPayment is set
            // and DisableDiscount is non-zero. Example: check false, setting on, DisableDiscount 1
            // gives 1, so enableDiscount is false. With the check true the value is 0 and discount
            // is enabled.
            var enableDiscount =
                (await _str.Factor.GetCheckIsPositiveAsync(acc, _str.Subject, _str.Product)
                    ? 0
                    : setting.Sells.DisabledDiscountForPayment ? AccCodenavisResult.PackageResult.DisableDiscount : 0)
                == 0;

            mDiscountEnable = enableDiscount;

            var priceEnable = (AccCodenavisResult.PackageResult.PriceEnable);

            // With DisablePriceSetting on, PriceEnable is compared with itself, so the item is
            // enabled. Otherwise it is enabled only when PriceEnableAgent is 0: PriceEnable 1 with
            // agent 2 compares 1 against 3 and disables it.
            PRICEToolStripMenuItem.Enabled = priceEnable == (setting.Sells.DisablePriceSetting
                ? AccCodenavisResult.PackageResult.PriceEnable
                : AccCodenavisResult.PackageResult.PriceEnable + AccCodenavisResult.PackageResult.PriceEnableAgent);

            // When PriceEnable is 0, the combo lists only _lstPrice entries of _str's price type.
            // If none matches, First throws and the catch skips every step below.
            if (priceEnable == 0)
            {
                CMBPrice.Visible = true;
                CMBPrice.Enabled = true;
                PriceBindingSource.DataSource = null;
                var list = _lstPrice.ToList();

                list = list.Where(p => p.PriceType == _str.PriceType).ToList();
                PriceBindingSource.DataSource = list;
                CMBPrice.SelectedValue = list.First().PriceType;
            }

            await _str.Product.SetPriceShowDesign(_str.PriceType, enableDiscount);

            TXTMaxDiscountPercent.Text = $@"مجاز تا {temp.DiscountPercent:N0} درصد";

            if (token.IsCancellationRequested || IsDisposed) return;
            TXTQuantity.Text = _str.QuantityString;

            if (_isShowBahayeVahed)
                CMBPrice.Text = (await _str.GetBahayeVahedAsync(system)).ToString("N0");
            else
                CMBPrice.Text =
                    _selectedPrice?.TitleForDisplay ?? price.ToString("N0");

            // The text just put in the combo is parsed back, with 0 as the fallback, and stored as
            // the line's price.
            await _str.SetPriceAsync(system, ParseToDecimal(CMBPrice.Text, 0));
            if (token.IsCancellationRequested || IsDisposed) return;

            // Sections are only switched on here, never off, so a section opened for an earlier
            // product stays shown.
            if (!CMSShowTax.Checked)
                if (taxPercent != 0 || avarezPercent != 0)
                    CMSShowTax.Checked = true;

            if ((temp?.DiscountPercent ?? 0) != 0 && !CMSShowDiscount.Checked)
                CMSShowDiscount.Checked = true;
            if (!CMSShowBazaryab.Checked)
                if (b1Percent != 0)
                    CMSShowBazaryab.Checked = true;


            if (b2Percent != 0 || b3Percent != 0 || b4Percent != 0)
                if (!CMSShowBazaryab2.Checked)
                    CMSShowBazaryab2.Checked = true;

            // The description is copied only while the box is hidden and ShowSayer is unchecked.
            // After ShowSayer is checked, later descriptions are not appended here.
            if (!string.IsNullOrEmpty(_str.Description))
                if (!TXTDescription.Visible)
                    if (!ShowSayer.Checked)
                    {
                        ShowSayer.Checked = true;
                        TXTDescription.Text += _str.Description;
                    }

            // The refresh uses refreshFormToken rather than the token passed in, so cancelling the
            // caller's token does not stop it.
            Draw();
            await RefreshFormAsync(refreshFormToken);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }



    private async Task AfterSetAmountAllAsync(CancellationToken token = default)
    {
        try
        {
            if (token.IsCancellationRequested || IsDisposed) return;

            // With no store on _str, the store selected in DEPOT is looked up in _depot. If there
            // is no match it stays null and the stock lookup is skipped. A null SelectedValue
            // fails the Guid cast and is logged.
            if (_str.Depot == null)
            {
                var depots = _depot.Where(p => p.Guid == (Guid)DEPOT.SelectedValue);
                _str.Depot = !depots.Any() ? null : _depot.FirstOrDefault(p => p.Guid == (Guid)DEPOT.SelectedValue);
            }

            var user = await GetUserAsync();
            var setting = await _str.Factor.GetGlobalSettingsAsync(user);
            // In simple mode, a product with more than one unit shows the other-size controls when
            // AdadTabdilTedadChange is at least Nothing.
            if (_simpleMode && _str.Product.PrdVahed.Count > 1 &&
                setting.BaseInfos.TblPrdVahed.AdadTabdilTedadChange >= AccCodenavisResult.PackageResult.Nothing)
                SetOtherSizeShow();

            PrdAnbarRelationBusiness prdRelation = null;

            #region م.س حواله مبدا

            if (token.IsCancellationRequested || IsDisposed) return;

            if (_str.Depot != null)
                prdRelation = await _str.Product.GetPrdAnbarRelation(_str.Depot.Guid);

            #endregion م.س حواله مبدا

            // Invoke runs the label and timer changes on the form's thread. Cancellation and
            // disposal are checked again because they can change during the awaits above.
            Invoke(new Action(() =>
            {
                if (token.IsCancellationRequested || IsDisposed) return;

                if (Label7.Enabled)
                {
                    // Without the stock-view permission the label is disabled and hidden, but the
                    // steps below still set its text, colour and timer.
                    if (!user.UserAccess.Product.Product_SeeMojoodi)
                    {
                        if (IsDisposed || token.IsCancellationRequested) return;
                        Label7.Enabled = false;
                        LBLMojoodi.Visible = false;
                        LBLWarning.Visible = false;
                        Timer1.Enabled = false;
                    }

                    if (IsDisposed || token.IsCancellationRequested) return;
                    // No store relation or an amount of 0 shows a goldenrod 0 and starts the
                    // timer. A negative amount shows red with the timer on; a positive one shows
                    // green with the timer off and AdadToHoroof text plus the unit.
                    if ((prdRelation?.Amount ?? 0) == 0)
                    {
                        LBLMojoodi.ForeColor = Color.Goldenrod;
                        LBLMojoodi.Text = 0.ToString();
                        Timer1.Enabled = true;
                        return;
                    }

                    if ((prdRelation?.Amount ?? 0) <= 0)
                    {
                        LBLMojoodi.ForeColor = Color.Red;
                        Timer1.Enabled = true;
                    }
                    else
                    {
                        LBLMojoodi.ForeColor = Color.Green;
                        Timer1.Enabled = false;
                    }

                    LBLMojoodi.Text = $"{((prdRelation?.Amount ?? 0).AdadToHoroof())} {_str?.ProductVahed ?? ""}";
                }
                else
                {
                    // With Label7 disabled, both stock labels stay hidden and the timer stops.
                    LBLMojoodi.Visible = false;
                    LBLWarning.Visible = false;
                    Timer1.Enabled = false;
                }
            }));
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }
}
