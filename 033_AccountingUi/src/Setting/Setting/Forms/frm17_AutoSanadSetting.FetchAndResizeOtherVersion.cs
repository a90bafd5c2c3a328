/*
 * Copies the account picks from this form's picker controls into the shared
 * LocalSetting.CodeSetting object, and keeps the content panels sized to the window.
 * FetchDataAsync reads each picker's Guid into the matching Moein/Tafsil property for sell, buy,
 * both return types, cheques, bank activity and production. OnResize cancels any pending resize
 * and starts a background task. That task waits, then posts the panel width changes back to the UI
 * thread. Dispose and the FormClosed handler cancel that pending work through the shared
 * _resizeToken, and the _isDisposed flag keeps disposal to a single pass.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom;
using PacketParser.Settings.Accounting;
using PacketParser.Settings.Accounting.AccCoding;
using PacketParser.Settings.Accounting.UserSettings;
using Serilog;

namespace AccountingUi.Setting.Setting.Forms
{
    public partial class frm17_AutoSanadSetting : frmSettingBaseForm
    {
        /// <summary>
        /// Despite its name, this writes control values into the settings rather than reading them.
        /// It runs synchronously on the caller's thread and never looks at the token, so the
        /// returned task is already complete.
        /// </summary>
        public override Task FetchDataAsync(CancellationToken token)
        {
            // Any exception is logged and swallowed. Assignments made before the failing line stay
            // in place, so the settings can end up partly updated.
            try
            {
                #region Sell

                // Each picker exposes a nullable Guid, and no selection is stored as Guid.Empty.
                // In Sell, product, tax and Avarez go to Credit_ properties while discount goes to
                // a Debit_ property.
                LocalSetting.CodeSetting.SellCoding.Credit_MoeinGuid_Product = ucSellProductMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.SellCoding.Credit_TafsilGuid_Product = ucSellProductTafsil.Guid ?? Guid.Empty;

                LocalSetting.CodeSetting.SellCoding.Debit_MoeinGuid_Discount = ucSellDiscountMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.SellCoding.Debit_TafsilGuid_Discount =
                    ucSellDiscountTafsil.Guid ?? Guid.Empty;

                LocalSetting.CodeSetting.SellCoding.Credit_MoeinGuid_Tax = ucSellTaxMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.SellCoding.Credit_TafsilGuid_Tax = ucSellTaxTafsil.Guid ?? Guid.Empty;

                LocalSetting.CodeSetting.SellCoding.Credit_MoeinGuid_Avarez = ucSellAvarezMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.SellCoding.Credit_TafsilGuid_Avarez = ucSellAvarezTafsil.Guid ?? Guid.Empty;

                #endregion

                #region Buy

                // Buy uses the opposite sides from Sell: product, tax, Avarez and Keraye are
                // Debit_ and discount is Credit_. The Keraye pair is filled from the ucBuyHazine
                // pickers.
                LocalSetting.CodeSetting.BuyCoding.Debit_MoeinGuid_Product = ucBuyProductMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.BuyCoding.Debit_TafsilGuid_Product = ucBuyProductTafsil.Guid ?? Guid.Empty;

                LocalSetting.CodeSetting.BuyCoding.Credit_MoeinGuid_Discount = ucBuyDiscountMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.BuyCoding.Credit_TafsilGuid_Discount = ucBuyDiscountTafsil.Guid ?? Guid.Empty;

                LocalSetting.CodeSetting.BuyCoding.Debit_MoeinGuid_Tax = ucBuyTaxMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.BuyCoding.Debit_TafsilGuid_Tax = ucBuyTaxTafsil.Guid ?? Guid.Empty;

                LocalSetting.CodeSetting.BuyCoding.Debit_MoeinGuid_Avarez = ucBuyAvarezMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.BuyCoding.Debit_TafsilGuid_Avarez = ucBuyAvarezTafsil.Guid ?? Guid.Empty;

                LocalSetting.CodeSetting.BuyCoding.Debit_MoeinGuid_Keraye = ucBuyHazineMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.BuyCoding.Debit_TafsilGuid_Keraye = ucBuyHazineTafsil.Guid ?? Guid.Empty;

                #endregion

                #region BackSell

                // BackSell writes product, tax and Avarez to Debit_ properties and discount to
                // Credit_ ones.
                LocalSetting.CodeSetting.BackSellCoding.Debit_MoeinGuid_Product =
                    ucBackSellProductMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.BackSellCoding.Debit_TafsilGuid_Product =
                    ucBackSellProductTafsil.Guid ?? Guid.Empty;

                LocalSetting.CodeSetting.BackSellCoding.Credit_MoeinGuid_Discount =
                    ucBackSellDiscountMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.BackSellCoding.Credit_TafsilGuid_Discount =
                    ucBackSellDiscountTafsil.Guid ?? Guid.Empty;

                LocalSetting.CodeSetting.BackSellCoding.Debit_MoeinGuid_Tax = ucBackSellTaxMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.BackSellCoding.Debit_TafsilGuid_Tax = ucBackSellTaxTafsil.Guid ?? Guid.Empty;

                LocalSetting.CodeSetting.BackSellCoding.Debit_MoeinGuid_Avarez = ucBackSellAvarezMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.BackSellCoding.Debit_TafsilGuid_Avarez = ucBackSellAvarezTafsil.Guid ?? Guid.Empty;

                #endregion

                #region BackBuy

                // BackBuy writes product, tax, Avarez and Keraye to Credit_ properties and
                // discount to Debit_. As in Buy, Keraye comes from the Hazine pickers.
                LocalSetting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Product =
                    ucBackBuyProductMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.BackBuyCoding.Credit_TafsilGuid_Product =
                    ucBackBuyProductTafsil.Guid ?? Guid.Empty;

                LocalSetting.CodeSetting.BackBuyCoding.Debit_MoeinGuid_Discount =
                    ucBackBuyDiscountMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.BackBuyCoding.Debit_TafsilGuid_Discount =
                    ucBackBuyDiscountTafsil.Guid ?? Guid.Empty;

                LocalSetting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Tax = ucBackBuyTaxMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.BackBuyCoding.Credit_TafsilGuid_Tax = ucBackBuyTaxTafsil.Guid ?? Guid.Empty;

                LocalSetting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Avarez = ucBackBuyAvarezMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.BackBuyCoding.Credit_TafsilGuid_Avarez = ucBackBuyAvarezTafsil.Guid ?? Guid.Empty;

                LocalSetting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Keraye = ucBackBuyHazineMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.BackBuyCoding.Credit_TafsilGuid_Keraye = ucBackBuyHazineTafsil.Guid ?? Guid.Empty;

                #endregion

                #region CheckM

                // Cheques have only one pair here, the Reception debit accounts.
                LocalSetting.CodeSetting.CheckMCoding.Debit_MoeinGuid_Reception = ucChequeMMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.CheckMCoding.Debit_TafsilGuid_Reception = ucChequeMTafsil.Guid ?? Guid.Empty;

                #endregion

                #region Bank Activity

                // Bank activity sets a credit pair for VarizSood and a debit pair for KasrKarmozd.
                LocalSetting.CodeSetting.BankActivityCoding.Credit_MoeinGuid_VarizSood =
                    ucSoodMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.BankActivityCoding.Credit_TafsilGuid_VarizSood =
                    ucSoodTafsil.Guid ?? Guid.Empty;

                LocalSetting.CodeSetting.BankActivityCoding.Debit_MoeinGuid_KasrKarmozd =
                    ucKarmozdMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.BankActivityCoding.Debit_TafsilGuid_KasrKarmozd =
                    ucKarmozdTafsil.Guid ?? Guid.Empty;

                #endregion

                #region Tolid

                // Production properties carry no Debit_/Credit_ prefix; each pair is stored as
                // picked.
                LocalSetting.CodeSetting.TolidCoding.TolidExportMoeinGuid =
                    ucTolidExportMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.TolidCoding.TolidExportTafsilGuid =
                    ucTolidExportTafsil.Guid ?? Guid.Empty;

                LocalSetting.CodeSetting.TolidCoding.TolidMavadMoeinGuid =
                    ucTolidMavadMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.TolidCoding.TolidMavadTafsilGuid =
                    ucTolidMavadTafsil.Guid ?? Guid.Empty;

                #endregion
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Until _isLoaded is set, the method returns before calling base.OnResize. Resizes during
        /// loading therefore get no base handling and no panel resizing.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            try
            {
                if (!_isLoaded)
                    return;

                // Base resize handling runs with drawing suspended and resumed around it. The
                // panel widths change later, outside this bracket.
                this.SuspendDrawing();
                base.OnResize(e);

                // Cancelling the earlier source means only the most recent resize in a burst
                // applies its widths. The new source also cancels itself after 60,000 ms, so a
                // task stuck waiting for a window handle gives up after a minute.
                _resizeToken?.Cancel();
                _resizeToken = new CancellationTokenSource(60_000);
                var token = _resizeToken.Token;

                // The task runs in the background and is not awaited. Its errors are logged inside
                // ResizePanelsAsync, so they never reach this handler.
                _ = Task.Run(() => ResizePanelsAsync(token));

                this.ResumeDrawing();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task ResizePanelsAsync(CancellationToken token)
        {
            try
            {
                // Random.Next's upper bound is exclusive, so the wait is 100 to 249 ms. A resize
                // arriving in that window cancels this task before it touches any panel.
                await Task.Delay(new Random().Next(100, 250));

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // BeginInvoke needs a window handle, so the task polls every 100 ms until one
                // exists. It stops polling if the form is disposed or the token is cancelled.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);

                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // The width change is posted to the UI thread. The checks are repeated inside
                // because the form may be disposed, or a newer resize started, before the delegate
                // runs.
                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        foreach (var panel in fPanelContent.Controls)
                        {
                            if (panel is Panel pr)
                            {
                                // Only direct Panel children of fPanelContent are resized; other
                                // controls keep their width. For example, a container 800 pixels
                                // wide gives each panel 770.
                                pr.Width = fPanelContent.Width - 30;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The _isDisposed guard turns repeat calls into no-ops. This matters because the
        /// FormClosed handler disposes the form and later disposal calls still arrive.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;

                // Cancelling makes any pending resize task quit at its next check instead of
                // posting work to a disposed form.
                _resizeToken?.Cancel();
                _resizeToken?.Dispose();
                _resizeToken = null;

                // components is disposed whether disposing is true or false.
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The context, global settings and user settings go to the base form before the designer
        /// builds the controls.
        /// </summary>
        public frm17_AutoSanadSetting(string contextGuid, AccGlobalSettings setting,
            UserSettings cashierSetting) :
            base(contextGuid, setting, cashierSetting)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Disposes the form as soon as it closes. Later Dispose calls then return early because of
        /// the _isDisposed guard.
        /// </summary>
        private void frm09_KioskSetting_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }
    }
}
