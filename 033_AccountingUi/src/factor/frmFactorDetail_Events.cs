/*
 * Event handlers for the order-row detail form. Most handlers follow one pattern: cancel the
 * previous operation's CancellationTokenSource, create a new one that times out after 60 seconds,
 * link it with the form-wide `token`, and start the work on a thread-pool task without awaiting
 * it. Only the most recent request of each kind (UI fill, kardex lookup, form refresh) stays live,
 * and any of them stops when the form's token is cancelled. Product selection either binds one
 * attribute to the current row `_str`, or replaces that row with one new row per chosen attribute
 * and closes the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Contexts;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Factor;
using AccountingUi.Factor.Assistance;
using AccountingUi.Products.Variation;
using DevComponents.DotNetBar;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Products;
using FormCustom;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Serilog;

namespace AccountingUi.factor
{
    public partial class FrmFactorDetail : AccountingBaseForm
    {
        #region Events



        /// <summary>
        /// The decimal-detail dialog is built from the same `_str` row, so the form data is
        /// reloaded only when that dialog returns OK.
        /// </summary>
        private async void BtnDecimalFactor_Click(object sender, EventArgs e)
        {
            var frm = await frmDecimalOrderDetail.GetFactoryAsync(ContextGuid, _str);

            if (frm.ShowDialog(this) != DialogResult.OK)
                return;

            // 3) Cancel قبلی توکن UI
            _fillDataToUiToken?.Cancel();
            // Cancelling first lets any running fill stop before a new one starts. The new source
            // ends the fill after 60000 ms, or sooner if the form's own token is cancelled through
            // the link below.
            _fillDataToUiToken = new CancellationTokenSource(60000);

            // 4) لینک توکن فرم + توکن UI
            var mergedToken = CancellationTokenSource
                .CreateLinkedTokenSource(_fillDataToUiToken.Token, token)
                .Token;

            // 5) بیرون رفتن؛ کار المان‌مند روی نخ UI داخل متد انجام می‌شود
            _ = Task.Run(() => FillData2UiAsync(mergedToken));
        }

        /// <summary>
        /// The user picks product attributes in a dialog. With no selection the method returns
        /// without loading prices. With one attribute, the current row is bound to it. With
        /// several, a row is added per attribute and the form closes.
        /// </summary>
        private async void btnSelectProdcut_ClickAsync(ProductCompactBusiness temp, AccGlobalSettings setting)
        {
            try
            {
                if (token.IsCancellationRequested || IsDisposed)
                    return;


                #region اگر تنوع بود

                // The depot of the current row is passed so the attribute dialog works against
                // that depot.
                var depGuid = await _str.GetDepotGuidAsync(token);
                var attributes = await
                    clsProductAttribute.ShowAttributesAsync(ContextGuid, temp.Guid, depGuid, this, true);
                if (attributes != null && attributes.Any())
                {
                    // The attribute's description is appended to the row's existing text rather
                    // than replacing it.
                    if (attributes.Count == 1)
                    {
                        if (!string.IsNullOrEmpty(attributes.First().Description))
                        {
                            _str.Description += attributes.First().Description;
                        }

                        await _str.SetProductGuidAsync(system, attributes.First().AttributeGuid,
                            setting.Sells.AddOriginalPriceToOrder);
                    }
                    else
                    {
                        // The master order is captured before `_str` is disposed, because the new
                        // rows are added through it. For example, three selected attributes where
                        // one has an empty guid add two rows, each with quantity 1.
                        var order = _str.MasterOrder;
                        _str.Dispose();
                        foreach (var clsProductAttr in attributes)
                        {
                            if ((clsProductAttr?.AttributeGuid ?? Guid.Empty) == Guid.Empty)
                                continue;
                            
                          var temp2 = await  order.AddDetAsync(system, true,
                                setting.Sells.AddOriginalPriceToOrder, true,
                                clsProductAttr.AttributeGuid);
                          await temp2.SetQuantityAsync(system, 1);

                            if (!string.IsNullOrEmpty(clsProductAttr.Description))
                            {
                                temp2.Description = clsProductAttr.Description;
                            }
                        }


                        // Returning here skips the price and unit setup below, since `_str` has
                        // already been disposed.
                        DialogResult = DialogResult.OK;
                        Close();
                        return;
                    }
                }
                else
                    return;

                #endregion

                // Prices are loaded for the newly bound product and fed to the price list before
                // the post-selection step and the unit label update.
                var pricesModel =
                    await _str.GetAllPricesAsync(system, token);

                await SetLstPriceAsync(pricesModel);

                await AfterSelectProductAsync(temp, setting,  token);

                lblUnit.Text = _str.ProductVahed;

                // For a sell-return document, the kardex selection opens automatically, using the
                // same cancel-and-relink pattern as the kardex buttons.
                if (_str.MasterOrder.FactorType == Document.ReturnSell)
                {
                    _kardexToken?.Cancel();
                    _kardexToken = new CancellationTokenSource(60000);

                    var mergedToken =
                        CancellationTokenSource.CreateLinkedTokenSource(_kardexToken.Token, token);
                    _ = Task.Run(() => SelectFromKardexAsync(true, mergedToken.Token));
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown. An async void handler would otherwise
                // raise it on the UI synchronization context.
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// This does nothing once the form is closing or disposed. After the serials are applied,
        /// focus moves to the price combo so the user can continue entering data.
        /// </summary>
        private async Task fillGridDetailsAsync(List<PrdSerialBusiness> serialStr)
        {
            try
            {
                if (token.IsCancellationRequested || IsDisposed)
                    return;
                await SetSerialAsync(serialStr);

                CMBPrice.Focus();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// The linked token is also passed to Task.Run, so the task does not start at all if the
        /// token is already cancelled when it is scheduled.
        /// </summary>
        private async void BtnSelectFromKardex_Click(object sender, EventArgs e)
        {
            try
            {
                #region Sales - Show Kardex

                _kardexToken?.Cancel();
                _kardexToken = new CancellationTokenSource(60000);

                var mergedToken =
                    CancellationTokenSource.CreateLinkedTokenSource(_kardexToken.Token, token);
                // بگذار بیرون جدا از UI Thread اجرا شود
                _ = Task.Run(() => SelectFromKardexAsync(true, mergedToken.Token), mergedToken.Token);

                #endregion
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }


        }

        /// <summary>
        /// This uses the same call and arguments as the other kardex buttons. A new click cancels
        /// any lookup still running from an earlier click.
        /// </summary>
        private async void BtnSelectAfterKardex_Click(object sender, EventArgs e)
        {
            try
            {
                #region Sales - Show Kardex

                _kardexToken?.Cancel();
                _kardexToken = new CancellationTokenSource(60000);

                var mergedToken =
                    CancellationTokenSource.CreateLinkedTokenSource(_kardexToken.Token, token);
                // بگذار بیرون جدا از UI Thread اجرا شود
                _ = Task.Run(() => SelectFromKardexAsync(true, mergedToken.Token), mergedToken.Token);

                #endregion
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }


        }

        /// <summary>
        /// Identical to the other kardex handlers: the earlier lookup is cancelled and a new one
        /// starts in the background with a 60-second limit.
        /// </summary>
        private async void BtnKardexAfter_Click(object sender, EventArgs e)
        {
            try
            {

                #region Sales - Show Kardex

                _kardexToken?.Cancel();
                _kardexToken = new CancellationTokenSource(60000);

                var mergedToken =
                    CancellationTokenSource.CreateLinkedTokenSource(_kardexToken.Token, token);

                // بگذار بیرون جدا از UI Thread اجرا شود
                _ = Task.Run(() => SelectFromKardexAsync(true, mergedToken.Token), mergedToken.Token);

                #endregion
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Only the Enter key acts here. The current row is saved synchronously first, then
        /// `_NewFactorToken` runs on the thread pool with null arguments.
        /// </summary>
        private async void newFactor_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Enter)
                {
                    _str.Save();
                    _ = Task.Run(() => _NewFactorToken(null, null));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// This is a synchronous handler. The background lookup is started without being awaited,
        /// so the catch only sees errors raised while creating the tokens or scheduling the task.
        /// </summary>
        private void BtnKardex_Click(object sender, EventArgs e)
        {
            try
            {

                #region Sales - Show Kardex

                _kardexToken?.Cancel();
                _kardexToken = new CancellationTokenSource(60000);

                var mergedToken =
                    CancellationTokenSource.CreateLinkedTokenSource(_kardexToken.Token, token);

                // بگذار بیرون جدا از UI Thread اجرا شود
                _ = Task.Run(() => SelectFromKardexAsync(true, mergedToken.Token), mergedToken.Token);

                #endregion
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The refresh runs in the background under a fresh 60-second source linked to the form
        /// token. Any refresh still running is cancelled first, so repeated clicks leave only the
        /// latest one.
        /// </summary>
        private void BtnOrigTax_Click(object sender, EventArgs e)
        {
            try
            {

                #region وقتی روی نر کلیک میشود ما محاسبه بر اساس درصد مالیات ایکار می کنیم

                _refreshFormToken?.Cancel();
                _refreshFormToken = new CancellationTokenSource(60000);
                var linked =
                    CancellationTokenSource.CreateLinkedTokenSource(_refreshFormToken.Token, token);
                Task.Run(async () => await RefreshFormAsync(linked.Token), linked.Token);

                #endregion
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion
    }
}
