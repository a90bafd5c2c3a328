using DevComponents.DotNetBar;
using EntityCache.Business.Products;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Products.Product
{
    public partial class FrmProductMain : FormCustom.AccountingBaseForm
    {
        private System.Threading.CancellationTokenSource _cts;

        private System.Threading.CancellationTokenSource _exportToCts;

        private void FrmProductMain_Load(object sender, EventArgs e)
        {
        }

        private async void FrmProductMain_Shown(object sender, EventArgs e)
        {
            // Clearing the selection makes RefreshFormAsync show only the list count and order totals,
            // with no product details.
            SelectedGuid = Guid.Empty;
            await RefreshFormAsync(_cts.Token);
        }

        private async void BTNBUY_Click(object sender, EventArgs e)
        {
            try
            {
                // The report opens only when the current user has stock-card access and a row is
                // selected. Otherwise the click does nothing.
                if ((await (await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(ContextGuid))
                        .GetUserAsync())?.UserAccess?.Product?.Product_Cardex == true && DGrid.CurrentRow != null)
                {
                    Guid guid = (Guid)DGrid[DG_Guid.Index, DGrid.CurrentRow.Index].Value;

                    // The date range and the ±99999999999999 unit-price bounds are wide, so no
                    // movement is left out by date or price.
                    PacketParser.Filters.KardexFilter filter = new PacketParser.Filters.KardexFilter
                    {
                        PrdGuid = guid,
                        FactorType = null,
                        Date1 = AccountingUi.Report.UC.UCDate.MinDate,
                        Date2 = AccountingUi.Report.UC.UCDate.MaxDate,
                        UnitPrice1 = -99999999999999,
                        UnitPrice2 = 99999999999999,
                        CountForDisplay = null
                    };
                    Report.FRMKalaMoshtarit frm = new AccountingUi.Products.Report.FRMKalaMoshtarit(ContextGuid, filter,
                        (short)1, Access);
                    FormCustom.Utilities.CheckVisibility(this);
                    frm.ShowDialog(this);
                    // A form shown with ShowDialog is not disposed when it closes, so it is
                    // disposed here.
                    frm.Dispose();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

#if false // IMGBalance_Click: another version's stock-balance button (no IMGBalance in this window's designer; SetBalance2OffTraffic exists in no part)
        private async void IMGBalance_Click(object sender, EventArgs e)
        {
            int balanceOffNumber = 0;
            try
            {
                PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<int> saveRep = await EntityCache.Business
                    .ProductBusiness.SetBalance2OffTraffic(ContextGuid);

                // This exception text is checked before IsSuccess so that failure gets its own red
                // toast instead of the generic error box.
                if (saveRep.ExToString != null && saveRep.ExToString.Contains("Kardex_Kala_AverageCost"))
                {
                    ToastNotification.Show(this, PacketParser.Utilities.GetTranslate("نا موجودی پایین مجدد محاسبه شود"),
                        null, 3000, eToastGlowColor.Red, eToastPosition.MiddleCenter);
                    return;
                }

                if (!saveRep.IsSuccess)
                {
                    MessageBoxShow.ErrorTranslated(saveRep.Message);
                    return;
                }

                balanceOffNumber = saveRep.Result;

                // When no products are cached, a full reload is started but not awaited yet. The
                // grid loop below then runs against whatever list is current.
                Task? reloadTask = null;

                if (_lstProducts == null || _lstProducts.Any() == false)
                {
                    // Falls back to CancellationToken.None when _cts has not been created.
                    reloadTask = LoadDataAsync(_cts?.Token ?? CancellationToken.None);
                }
                else
                {
                    foreach (AccountingUi.EntitiesForDisplay.ProductCompactForDisplay element in
                             _lstProducts)
                    {
                        // Refreshes stock amounts one product at a time, in sequence, before the
                        // grid reads them back.
                        await element.NewProductCommpactBusiness.GetAmountOfInventoryAsync(ContextGuid);
                    }
                }

                foreach (System.Windows.Forms.DataGridViewRow row in DGrid.Rows)
                {
                    // Assumes every grid row holds an int in the ID column. Otherwise the cast
                    // throws, and the catch shows the generic failure message.
                    int id = (int)row.Cells[DG_ID.Index].Value;
                    AccountingUi.EntitiesForDisplay.ProductCompactForDisplay? prd = _lstProducts?.FirstOrDefault(x => x.NewProductCommpactBusiness.PrdId == id);
                    if (prd != null)
                    {
                        // Formats with a leading space and up to four decimals. For example,
                        // 1234.5 shows as " 1,234.5" and 12 shows as " 12".
                        row.Cells[DG_ExistMoshtari.Index].Value = $"{prd.NewProductCommpactBusiness.ExistMoshtari: #,0.####}";
                    }
                }

                // Awaited last, so the summary message appears only after any reload has finished.
                if (reloadTask != null) await reloadTask;

                MessageBoxShow.InfoTranslated($"آخرین موجودی پایین اصلاح شده: {balanceOffNumber}");
            }
            catch (Exception ex)
            {
                // Any failure above, including a cancelled reload, ends here with the same
                // message.
                MessageBoxShow.ErrorTranslated("تغییری ایجاد نشد");
                Log.Error(ex, "");
            }
        }
#endif

        private void FrmProductMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Cancelling lets pending loads and exports return at their next token check
                // instead of updating a closed form.
                _cts?.Cancel();
                _exportToCts?.Cancel();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

#if false // SetPrice and SetTax: another version's summary and tax labels (its cached product data, ProductMicroInfo, ProductTaxBusiness); RefreshFormAsync in FrmProductMain.Main.cs shows them
        private async Task SetPrice()
        {
            try
            {
                // Reads the token once, so every later check sees the same cancellation as
                // FormClosing, which cancels this source.
                CancellationToken token = _cts.Token;
                // The -1 values stay when no product row is selected.
                decimal lastPrice = -1;
                EntityCache.Business.ProductCompactBusiness? prdtemp = null;
                decimal lastBuy = -1;
                string kardexPrice = "";
                string gName = "";
                string v2 = "";
                Image? prdImage;
                if (token.IsCancellationRequested) return;

                prdImage = GetProductImage(SelectedGuid);
                if (SelectedGuid != Guid.Empty && DGrid.CurrentRow != null && DGrid.CurrentRow.Index > -1 && DG_ID.Index > -1)
                {
                    // Without an order there is no customer group, so the last sell price is 0.
                    lastPrice = OrderBusiness != null ? await _cacheData.FetchLastSellPriceAsync(OrderBusiness.CustomerFullInfo!.FullInfo.Group.Guid, SelectedGuid) : 0;
                    int id = (int)DGrid[DG_ID.Index, DGrid.CurrentRow.Index].Value;
                    prdtemp = await EntityCache.Business.ProductCompactBusiness.FetchCacheAsync(ContextGuid, id);
                    ProductMicroBusiness? info = prdtemp?.ProductMicroInfo;
                    // With no cached product info, the lookup uses an empty Guid and the
                    // ByProductGroup tax type.
                    lastBuy = await _cacheData.FetchLastBuyPriceAsync(info?.Guid ?? Guid.Empty, info?.Kind, info?.TaxType ?? EnHasTax.ByProductGroup);
                    kardexPrice = info?.AverageCost.ToString(PacketParser.Utilities.GetFormatNumber(TedadRagham)) ?? "0";
                    gName = info != null && info.PrdGroupGuid != Guid.Empty ? (await EntityCache.Business.ProductGroupBusiness.FetchCacheAsync(ContextGuid, info.PrdGroupGuid))?.Name ?? "" : "";
                    v2 = info?.DecimalQTY == EnDecimalQTYVisibility.yesAll ||
                         info?.DecimalQTY == EnDecimalQTYVisibility.yesUserChoose ? PacketParser.Utilities.GetTranslate("دارای کسری") : "";
                }

                try
                {
                    // Each await above may resume after the form has closed, so controls are
                    // touched only while the form is alive and not cancelled.
                    if (IsDisposed || token.IsCancellationRequested) return;
                    PNLSum.Visible = _orderBusiness != null;
                    if (_orderBusiness != null)
                    {
                        LBLLastSell.Visible = true;
                        LBLLastSell.Text = lastPrice.ToString("N0");
                    }

                    // Shows the product count both in digits and in words.
                    LBLCount.Text =
                        $"{_lstProducts?.Count ?? 0:N0} - {NumberManager.AdadToHoroof(_lstProducts?.Count ?? 0)}{Utilities.GetTranslate(" فقره کالا")}";

                    if (IsDisposed || token.IsCancellationRequested) return;

                    LBLRows.Visible = true;
                    LBLRows.Text = Utilities.GetTranslate($"جمع اقلام : {_orderBusiness?.ListKala?.Count(q => q.Quantity != 0) ?? 0}");

                    if (IsDisposed || token.IsCancellationRequested) return;

                    LBLSumQT.Visible = true;
                    LBLSumQT.Text = Utilities.GetTranslate($"تعداد : {_orderBusiness?.ListKala?.Sum(p => p.Quantity).ToString(3) ?? "0"}");

                    if (IsDisposed || token.IsCancellationRequested) return;

                    LBLSumPrice.Visible = true;
                    LBLSumPrice.Text = Utilities.GetTranslate($"مبلغ : ") + _orderBusiness?.Sum.ToString("N0");
                    // Product-specific labels change only when a product was fetched. The order
                    // totals above are refreshed in every case.
                    if (prdtemp != null)
                    {
                        if (IsDisposed || token.IsCancellationRequested) return;

                        LBLLastBuy.Text = lastBuy.ToString("N0");
                        LBLLastBuy_AVG.Text = kardexPrice;
                        LBLDesc.Text = prdtemp.Description?.Replace("\r\n", " ");
                        LBLGroup.Text = gName;
                        // The average-cost label appears only when it differs from the last buy
                        // price, and only while the last buy label is visible. The comparison
                        // parses the formatted text, so a difference dropped by the TedadRagham
                        // rounding hides it.
                        LBLLastBuy_AVG.Visible = lastBuy != Utilities.ParseToDecimal(kardexPrice) && LBLLastBuy.Visible;
                        LBLV2.Visible = true;
                        LBLV2.Text = v2;
                    }

                    if (IsDisposed || token.IsCancellationRequested) return;
                    // The image is set only while the picture is visible. Otherwise it is cleared,
                    // so no other product's picture stays on screen.
                    if (PIC.Visible)
                    {
                        if (IsDisposed || token.IsCancellationRequested) return;
                        // Stops any load already running on the picture, so it cannot replace the
                        // image set next.
                        PIC.CancelAsync();

                        if (IsDisposed || token.IsCancellationRequested) return;
                        PIC.Image = prdImage;
                    }
                    else
                    {
                        PIC.Image = null;
                    }
                }
                catch (OperationCanceledException) { }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task SetTax()
        {
            CancellationToken token = _cts.Token;
            if (token.IsCancellationRequested || IsDisposed) return;

            try
            {
                // Tax labels are reset before the fetch, so the previous product's values are not
                // shown while it runs. Each is written only if it differs.
                if (LBLTaxCode.Text != "-------")
                {
                    LBLTaxCode.Text = "-------";
                }
                if (LBLTaxName.Text != "-------")
                {
                    LBLTaxName.Text = "-------";
                }
                if (LBLTaxPercent.Text != "-------")
                {
                    LBLTaxPercent.Text = "-------";
                }
                EntityCache.Business.ProductTaxBusiness taxInfo = await EntityCache.Business.ProductBusiness.FetchCachePrdTaxAsync(ContextGuid, SelectedGuid);

                string taxPercent = taxInfo.TaxPercentInfo != null ? taxInfo.TaxPercentInfo.ValueConvert.ToString(PacketParser.Utilities.GetFormatNumber(TedadRagham)) : "";
                string taxName = taxInfo.TaxTypeInfo?.Name ?? "";
                string taxCode = taxInfo.TaxTypeInfo?.Code ?? "";
                // Checked again after the await, since the form may have closed while the tax info
                // was loading.
                if (IsDisposed || token.IsCancellationRequested) return;
                LBLTaxPercent.Text = string.IsNullOrEmpty(taxPercent) ? "-------" : taxPercent;
                LBLTaxName.Text = string.IsNullOrEmpty(taxName) ? "-------" : taxName;
                LBLTaxCode.Text = string.IsNullOrEmpty(taxCode) ? "-------" : taxCode;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
#endif

        private void SetUcTitle()
        {
            CancellationToken token = _cts.Token;
            if (IsDisposed || token.IsCancellationRequested) return;

            try
            {
                // _status becomes false only when the blocked-status chip is added. It decides
                // whether BTNDelete reads delete or activate.
                _status = true;
                // The chips are rebuilt from the filter on every call, so old chips are removed
                // first.
                pnlContent.Controls.Clear();
                if (filter.Status == true)
                {
                    FormCustom.UC.UcFilterDetails ucStatus = new FormCustom.UC.UcFilterDetails
                    {
                        DisplayText = _prdType == EnProductType.Product
                            ? Utilities.GetTranslate("کالاهای فعال")
                            : Utilities.GetTranslate("خدمات فعال"),
                        AutoSize = true,
                        Height = 30,
                        Name = "Uc_Status"
                    };
                    ucStatus.OnClick +=
                        new FormCustom.UC.UcFilterDetails.OnClickEventHandler(Uc_OnClick);
                    pnlContent.Controls.Add(ucStatus);
                }

                if (filter.Status == false)
                {
                    FormCustom.UC.UcFilterDetails ucStatus = new FormCustom.UC.UcFilterDetails
                    {
                        DisplayText = _prdType == EnProductType.Product
                            ? Utilities.GetTranslate("کالاهای مسدود")
                            : Utilities.GetTranslate("خدمات مسدود"),
                        AutoSize = true,
                        Height = 30,
                        Name = "Uc_Status"
                    };
                    ucStatus.OnClick +=
                        new FormCustom.UC.UcFilterDetails.OnClickEventHandler(Uc_OnClick);
                    pnlContent.Controls.Add(ucStatus);
                    _status = false;
                }

                if (filter.CreationDate != null)
                {
                    FormCustom.UC.UcFilterDetails ucCreationDate = new FormCustom.UC.UcFilterDetails
                    {
                        DisplayText = Utilities.GetTranslate("تاریخ ایجاد: " +
                                                             PacketParser.Calendar
                                                                 .MiladiToShamsi(filter
                                                                     .CreationDate)),
                        AutoSize = true,
                        Height = 30,
                        Name = "Uc_CreationDate"
                    };
                    ucCreationDate.OnClick +=
                        new FormCustom.UC.UcFilterDetails.OnClickEventHandler(Uc_OnClick);
                    pnlContent.Controls.Add(ucCreationDate);
                }

                if (filter.HasMultiVahed != null)
                {
                    FormCustom.UC.UcFilterDetails ucHasMultiVahed = new FormCustom.UC.UcFilterDetails
                    {
                        DisplayText = PacketParser.Text.FixForTelegram(Utilities.GetTranslate("چندواحدی"), "_"),
                        AutoSize = true,
                        Height = 30,
                        Name = "Uc_HasMultiVahed"
                    };
                    ucHasMultiVahed.OnClick +=
                        new FormCustom.UC.UcFilterDetails.OnClickEventHandler(Uc_OnClick);
                    pnlContent.Controls.Add(ucHasMultiVahed);
                }

                if (filter.HasAmount != null)
                {
                    // Amount chips are shown only for stock products. For services, a HasAmount
                    // filter gets no chip.
                    if (filter.HasAmount == true && _prdType == EnProductType.Product)
                    {
                        FormCustom.UC.UcFilterDetails ucHasAmount = new FormCustom.UC.UcFilterDetails
                        {
                            DisplayText = Utilities.GetTranslate("کالاهای دارای موجودی"),
                            AutoSize = true,
                            Height = 30,
                            Name = "Uc_HasAmount"
                        };
                        ucHasAmount.OnClick +=
                            new FormCustom.UC.UcFilterDetails.OnClickEventHandler(Uc_OnClick);
                        pnlContent.Controls.Add(ucHasAmount);
                    }
                }

                if (filter.HasAmount != null)
                {
                    if (filter.HasAmount == false && _prdType == EnProductType.Product)
                    {
                        FormCustom.UC.UcFilterDetails ucHasAmount = new FormCustom.UC.UcFilterDetails
                        {
                            DisplayText = Utilities.GetTranslate("کالاهای فاقد موجودی"),
                            AutoSize = true,
                            Height = 30,
                            Name = "Uc_HasAmount"
                        };
                        ucHasAmount.OnClick +=
                            new FormCustom.UC.UcFilterDetails.OnClickEventHandler(Uc_OnClick);
                        pnlContent.Controls.Add(ucHasAmount);
                    }
                }

                if (filter.UnderOrderPoint == true)
                {
                    FormCustom.UC.UcFilterDetails ucUnderOrderPoint = new FormCustom.UC.UcFilterDetails
                    {
                        DisplayText = Utilities.GetTranslate("کالاهای زیرنقطه سفارش"),
                        AutoSize = true,
                        Height = 30,
                        Name = "Uc_UnderOrderPoint"
                    };
                    ucUnderOrderPoint.OnClick +=
                        new FormCustom.UC.UcFilterDetails.OnClickEventHandler(Uc_OnClick);
                    pnlContent.Controls.Add(ucUnderOrderPoint);
                }

                if (filter.IsTax == true)
                {
                    FormCustom.UC.UcFilterDetails ucIsTax = new FormCustom.UC.UcFilterDetails
                    {
                        DisplayText = _prdType == EnProductType.Product
                            ? Utilities.GetTranslate("کالاهای مشمول مالیات")
                            : Utilities.GetTranslate("خدمات مشمول مالیات"),
                        AutoSize = true,
                        Height = 30,
                        Name = "Uc_IsTax"
                    };
                    ucIsTax.OnClick +=
                        new FormCustom.UC.UcFilterDetails.OnClickEventHandler(Uc_OnClick);
                    pnlContent.Controls.Add(ucIsTax);
                }

                if (filter?.KindList?.Any() == true)
                {
                    foreach (EnProductKind kind in filter.KindList)
                    {
                        FormCustom.UC.UcFilterDetails ucPrdNK = new FormCustom.UC.UcFilterDetails
                        {
                            DisplayText = Utilities.GetDisplay(kind),
                            AutoSize = true,
                            Height = 30,
                            Name = $"Uc_{(int)kind}"
                        };
                        ucPrdNK.OnClick +=
                            new FormCustom.UC.UcFilterDetails.OnClickEventHandler(Uc_OnClick);
                        pnlContent.Controls.Add(ucPrdNK);
                    }
                }

                if (_status)
                    BTNDelete.Text = Utilities.GetTranslate("حذف");
                else
                    BTNDelete.Text = Utilities.GetTranslate("فعال کردن");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Runs a load tied to the form's token, so closing the form cancels it.
        /// </summary>
        private async Task LoadDataAsync()
        {
            await LoadDataAsync(_cts?.Token ?? System.Threading.CancellationToken.None);
        }
    }
}
