/*
 * Fills the product-row detail form from the row object `_str`. It sets which controls are enabled
 * from the user's rights and, when the cache source is LKService, from the activation level. It
 * then copies quantities, units, discount, visitor, tax and Avarez values into the editors,
 * refreshes the form and attaches the row events. Each step stores a number in the `line` field so
 * the single catch can log where loading stopped. The last-dealings link runs SeeLastMoamelat,
 * which fills CMBQuantity through LoadQuantity1DataSourceAsync and then opens frmProductKardex
 * over that list.
 */
using AccountingDal;
using AccountingUi.Factor;
using BehComponents;
using DevComponents.DotNetBar;
using EntityCache.Business.LkService;
using FormCustom;
using FormCustom.LockService.Class;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.LkService;
using Serilog;
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.Layout;

namespace AccountingUi.factor
{
    public partial class FrmFactorDetail : AccountingBaseForm
    {
        /// <summary>
        /// Checks IsDisposed and the token at several points and returns quietly when either is
        /// set. Any exception ends the load at that step and is only logged. Controls after that
        /// step stay unset and the row events stay detached.
        /// </summary>
        private async Task LoadFormDataAsync(CancellationToken token)
        {
            try
            {
                EntityCache.ClsCache instancs = EntityCache.ClsCache.GetCache(ContextGuid);
                line = 13;
                if (this.IsDisposed || token.IsCancellationRequested)
                    return;
                line = 14;
                CMBPrice.Text = _str?.PriceString;
                // LBLLastGardesh starts from the user's right, but the CommercialPlus case below
                // turns it off regardless of that right.
                LBLLastGardesh.Enabled = user.UserAccess.Sell.Sell_SeeLastMoamelat;
                line = 15;
                CMBAnbar.Enabled = user.UserAccess.Sell.Sell_EditDepote;

                line = 16;
                if (instancs.Source == ENSource.LKService)
                {
                    line = 17;
                    ReturnedSaveFuncInfoWithValue<AccountingPackageClass> activation =
                        await EntityCache.Business.LkService.AccountingLkActivatorBusiness.CheckActivationAsync(
                            ContextGuid, ENSource.LKService, new LkClientManager(ContextGuid, this), this);

                    line = 18;
                    // Only CommercialPlus and Premium change anything here; other levels keep the
                    // states set above. The two cases differ only in that CommercialPlus also
                    // disables LBLLastGardesh.
                    switch (activation.value.Level)
                    {
                        case Level_Accounting.CommercialPlus:
                            {
                                line = 19;
                                CMBVahed.Enabled = false;
                                TXTBazaryabRial.Enabled = false;
                                TXTBazaryabPercent.Enabled = false;
                                TXTDiscountpercent.Enabled = false;
                                TXTDiscountRiali.Enabled = false;
                                LBLLastGardesh.Enabled = false;
                                break;
                            }
                        case Level_Accounting.Premium:
                            {
                                line = 25;
                                CMBVahed.Enabled = false;
                                TXTBazaryabRial.Enabled = false;
                                TXTBazaryabPercent.Enabled = false;
                                TXTDiscountpercent.Enabled = false;
                                TXTDiscountRiali.Enabled = false;
                                break;
                            }
                    }

                }
                line = 300;
                CMSShowDiscount.Enabled = enableDiscount;
                line = 301;
                CMSShowDiscount.Visible = _str.DiscountVisible;
                line = 302;
                CMSShowDiscount.Checked = _str.DiscountChecked;

                line = 35;
                TXTDiscountpercent.Visible = _str.DiscountVisible;
                TXTDiscountpercent.Enabled = enableDiscount;
                line = 40;
                TXTDiscountRiali.Visible = _str.DiscountVisible;
                TXTDiscountRiali.Enabled = enableDiscount;

                line = 45;
                CMBPrice.Enabled = priceEnable;

                CMSShowBazaryab.Checked = _str.VisitorChecked;
                line = 50;
                CMSShowBazaryab2.Checked = _str.Visitor2Checked;
                CMSShowTax.Checked = _str.TaxChecked;

                line = 55;
                // A saved description forces the Sayer option on; for example, sayerVisible false
                // with Description "abc" still checks it.
                ShowSayer.Checked = sayerVisible || !string.IsNullOrEmpty(_str.Description);
                ShowPic.Checked = picMojodi;

                LBLSerial.Text = serialCaption;
                if (this.IsDisposed || token.IsCancellationRequested)
                    return;
                line = 60;
                await LoadDepotAsync();
                line = 61;
                if (this.IsDisposed || token.IsCancellationRequested)
                    return;
                // The translated item-type word, chosen by IsKala, feeds the group caption, the
                // window title (edit or add form) and the description and last-dealings captions.
                string type = _str.IsKala
                    ? "کالا".GetTranslate()
                    : "خدمات".GetTranslate();
                GroupBox1.Text = ("مشخصات " + type).GetTranslate();
                Text = (_str.IsEdit
                        ? "ویرایش " + type
                        : "افزودن " + type)
                    .GetTranslate();

                line = 65;
                lblOrederDetDescLable.Text = ("شرح " + type).GetTranslate();
                LBLLastGardesh.Text = ("مشاهده آخرین معاملات این " + type + "   (F11)").GetTranslate();


                line = 70;
                TXTQuantity.Focus();
                txtIdProduct.Text = _str.Code;
                TXTName.Text = _str.ProductName;
                txtIdProduct.Focus();

                line = 75;
                // For a multi-unit row, TXTQuantity shows Quantity2String when it is set and falls
                // back to QuantityString. TXTQuantity2 shows QuantityString next to the
                // ProductVahed label. A single-unit row clears TXTQuantity2 instead.
                if (await _str.GetIsMultivahedAsync())
                {
                    line = 80;
                    if (!string.IsNullOrEmpty(_str.Quantity2String))
                        TXTQuantity.Text = _str.Quantity2String;
                    else
                        TXTQuantity.Text = _str.QuantityString;

                    line = 85;
                    TXTQuantity2.Text = _str.QuantityString;

                    LBLVahed2.Text = _str.ProductVahed;

                    if (_str.VGuid != null)
                    {
                        // The conversion caption is built only when VGuid is set. It shows the
                        // factor from GetV2ZaribAsync, passed through ToString(3).
                        LBLQ2.Text =
                            ("هر " + _str.Unit2 + " معادل " + (await _str.GetV2ZaribAsync()).ToString(3) + " " + _str.ProductVahed).GetTranslate();
                    }
                }
                else
                {
                    line = 90;
                    TXTQuantity.Text = _str.QuantityString;
                    TXTQuantity2.Text = "";
                }

                line = 95;
                RefreshDecimal();


                await LoadVahedAsync(true);


                TXTDescription.Text = _str.Description;
                TXTSerial.Text = _str.Serial;


                line = 100;
                // Throwing here, rather than returning, sends a cancelled load into the catch
                // before either refresh token source is replaced.
                token.ThrowIfCancellationRequested();
                // Cancelling the old source signals any earlier RefreshMojodiAsync that still
                // watches its token. The new source also cancels itself after 60 000 ms.
                _refreshMojodiToken?.Cancel(); 
                _refreshMojodiToken = new CancellationTokenSource(TimeSpan.FromMilliseconds(60_000));

                CancellationToken _refreshMojodiTokenMatther =
                    _refreshMojodiToken.Token; 
                
                // The refresh is started without await, so loading continues while it runs.
                _ = RefreshMojodiAsync(_refreshMojodiTokenMatther);

                line = 110;
                TXTDiscountRiali.Value = _str.Discount;
                TXTPardakht.Value = _str.RowSum;
                TXTDiscountpercent.Text = _str.DiscountPercentString;

                line = 115;
                // Each visitor, tax and Avarez percent box is written only when its amount is
                // non-zero, so zero amounts leave the percent text as it was. The Rial values are
                // written again unconditionally after LoadVahedAsync(false).
                if (_str.VisitorPrice1 != 0)
                {
                    line = 120;
                    TXTBazaryabPercent.Text = _str.VisitorPrice1PercentString;
                    TXTBazaryabRial.Value = _str.VisitorPrice1;
                }

                line = 125;
                if (_str.VisitorPrice2 != 0)
                {
                    line = 130;
                    TXTB2Percent.Text = _str.VisitorPrice2PercentString;
                    TXTB2Rial.Value = _str.VisitorPrice2;
                }

                if (_str.VisitorPrice3 != 0)
                {
                    line = 140;
                    TXTB3Percent.Text = _str.VisitorPrice3PercentString;
                    TXTB3Rial.Value = _str.VisitorPrice3;
                }

                line = 145;
                if (_str.VisitorPrice4 != 0)
                {
                    line = 146;
                    TXTB4Percent.Text = _str.VisitorPrice4PercentString;
                    TXTB4Rial.Value = _str.VisitorPrice4;
                }

                line = 150;
                if (_str.Tax != 0)
                {
                    line = 151;
                    TXTMaliatPercent.Text = _str.TaxPercentString;
                    TXTMaliatRial.Value = _str.Tax;

                }
                line = 155;
                if (_str.Avarez != 0)
                {
                    line = 156;
                    TXTAvarezPercent.Text = _str.AvarezPercentString;
                    TXTAvarezRial.Value = _str.Avarez;
                }

                line = 160;
                CMBVahed.Visible = await _str.GetIsMultivahedAsync();

                // PerformClick raises the menu items' Click handlers rather than only setting
                // Checked. Each call is guarded by Checked, so it fires only when the option is
                // not yet on.
                if (_str.Description is { } && _str.Description.Trim() != "" && !CMSSayer.Checked) CMSSayer.PerformClick();

                line = 165;
                if (_str.Tax != 0 || _str.Avarez != 0)
                {
                    if (!CMSShowTax.Checked) CMSShowTax.PerformClick();
                }

                line = 170;
                // A visitor option opens only when an amount is non-zero and GetVisitorEnableAsync
                // allows it. VisitorPrice1 drives CMSShowBazaryab, and VisitorPrice2 to 4 drive
                // CMSShowBazaryab2.
                if ((_str.VisitorPrice1 != 0) &&
                    (await _str.GetVisitorEnableAsync()))
                {
                    if (!CMSShowBazaryab.Checked)
                        CMSShowBazaryab.PerformClick();
                }

                line = 175;
                if ((_str.VisitorPrice2 != 0 ||
                     _str.VisitorPrice3 != 0 ||
                     _str.VisitorPrice4 != 0) &&
                    (await _str.GetVisitorEnableAsync()))
                {
                    if (!CMSShowBazaryab2.Checked)
                        CMSShowBazaryab2.PerformClick();
                }


                await LoadVahedAsync(false);
 
                
                line = 180;
                // A null VGuid selects Guid.Empty in the unit combo.
                CMBVahed.SelectedValue = _str?.VGuid ?? Guid.Empty;

                // The amounts are written again after the unit combo has been reloaded and its
                // selection set.
                TXTDiscountRiali.Value = _str.Discount;
                TXTBazaryabRial.Value = _str.VisitorPrice1;
                line = 185;
                TXTB2Rial.Value = _str.VisitorPrice2;
                TXTB3Rial.Value = _str.VisitorPrice3;
                TXTB4Rial.Value = _str.VisitorPrice4;
                TXTMaliatRial.Value = _str.Tax;
                line = 190;
                TXTAvarezRial.Value = _str.Avarez;

                // TXTSum shows the amount before discount: RowSum 900 with Discount 100 gives
                // 1000.
                TXTSum.Value = _str.RowSum + _str.Discount;

                // TokenRefresh is cancelled without a null check, so it must already hold a source
                // when the load starts. Unlike `_refreshMojodiToken`, its refresh is awaited
                // before Draw.
                TokenRefresh.Cancel();
                TokenRefresh = new CancellationTokenSource(TimeSpan.FromMilliseconds(60_000));
                line = 195;
                CancellationToken tokenMatther = TokenRefresh.Token;

                await RefreshFormAsync(tokenMatther);
                Draw();
                
                line = 2000;
                if (this.IsDisposed)
                    return;

                line = 2001;
                if (_str == null)
                    throw new NullReferenceException("_str is null!!");

                line = 2002;
                // Removing the handlers first keeps each one attached exactly once when the form
                // loads the same row again. Removing a handler that is not attached has no effect.
                _str.OnQuantityChanged -= Det_OnQuantityChanged;
                line = 2003;
                _str.OnRowSumChanged -= Det_OnRowSumChanged;
                line = 2004;
                _str.OnDepotChanged -= _str_OnDepotChanged;
                line = 2005;
                _str.OnVisitorChanged -= Det_OnVisitorChanged;

                line = 2006;
                _str.OnQuantityChanged += Det_OnQuantityChanged;
                line = 2007;
                _str.OnRowSumChanged += Det_OnRowSumChanged;
                line = 2008;
                _str.OnDepotChanged += _str_OnDepotChanged;
                line = 2009;
                _str.OnVisitorChanged += Det_OnVisitorChanged;

            }
            catch (Exception ex)
            {
                // The message carries the last step number stored in `line`, which identifies the
                // step that failed.
                Serilog.Log.Error(ex, $"#Line_{line}");
            }
        }

        private async Task SeeLastMoamelat()
        {
            try
            {

                // The kardex list is loaded into CMBQuantity first and then read back from its
                // DataSource. If that is not an IEnumerable<KardexLinkedOrder>, for example after
                // a failed load, the dialog gets an empty list.
                await LoadDataAsync();



                Form frm = new Factor.frmProductKardex(ContextGuid, CMBQuantity.DataSource as IEnumerable<KardexLinkedOrder> ?? new List<KardexLinkedOrder>());
                frm.ShowDialog();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Loads with changeQuantity set to true and logs any error without rethrowing it, so
        /// SeeLastMoamelat still opens the dialog with whatever CMBQuantity holds.
        /// </summary>
        private async Task LoadDataAsync()
        {
            try
            {
                await LoadQuantity1DataSourceAsync(true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Reliability", "CA2007:کتابخانه‌های ناهمگام را با Await هدر دهید", Justification = "<در حال بررسی>")]
        public async Task LoadQuantity1DataSourceAsync(
    bool changeQuantity,
    CancellationToken token = default)
        {
            try
            {
                // Task.Yield returns control to the caller before the kardex query starts.
                await Task.Yield();

                var list = await _str.GetKardexLinkedOrdersQueryAsync(token);

                // A token cancelled during the query stops here, before the combo is touched, and
                // the OperationCanceledException catch ignores it.
                token.ThrowIfCancellationRequested();

                // The binding work goes to doWorkRun together with the token. DisplayMember and
                // ValueMember are set before DataSource so the new list binds with them at once.
                // EndUpdate in finally resumes the combo's painting even if binding throws.
                await this.doWorkRun(() =>
                {
                    try
                    {
                        CMBQuantity.BeginUpdate();

                        CMBQuantity.DisplayMember = nameof(KardexLinkedOrder.DisplayText);
                        CMBQuantity.ValueMember = nameof(KardexLinkedOrder.RemainQuantity);
                        CMBQuantity.DataSource = list;
                    }
                    finally
                    {
                        CMBQuantity.EndUpdate();
                    }
                }, token);
            }
            catch (OperationCanceledException)
            {
                // قبل از شروع داده جدید لغو شده — بی‌صدا نادیده می‌گیریم
            }
            catch (Exception ex)
            {
                // Logs the step marker and the product code. Cancellations never reach this catch
                // because the catch above takes OperationCanceledException first.
                Log.Error(ex,
                    $"Line:{line} | " +
                    $"ProductId:{_str.Code}");
            }
        }

        #region  مشاهده آخرین معاملات   ویژوال استودیو ++ *

        /// <summary>
        /// As an async void event handler it has no caller to observe failures, so the try/catch
        /// keeps any exception from SeeLastMoamelat inside the handler.
        /// </summary>
        private async void LBLLastGardesh_Click(object sender, EventArgs e)
        {
            try
            {
                await SeeLastMoamelat();

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }


        #endregion
    }
}
