/*
 * Copies the account selections made on the form into the coding groups of
 * LocalSetting.CodeSetting (sell, buy, back-sell, back-buy, cheque, bank activity and Tolid), and
 * keeps the form's content panels sized to their container. FetchDataAsync runs synchronously and
 * hands back an already completed task. Each OnResize, once the form is loaded, cancels any
 * pending panel resize and starts a new background ResizePanelsAsync with a fresh token. That task
 * waits briefly, then marshals the width change onto the UI thread, so of a quick series of
 * resizes only the last normally gets to change the panels.
 */
using AccountingUi.Report.UC.NewUserControls;
using FormCustom;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using PacketParser.Settings.Accounting.AccCoding;
using PacketParser.Settings.Accounting.UserSettings;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Setting.Setting.Forms
{
    public partial class frm17_AutoSanadSetting : frmSettingBaseForm
    {
        #region --Async-Processes--
        /// <summary>
        /// Reads each picker's Guid into the matching Moein or Tafsil field of LocalSetting,
        /// writing Guid.Empty where a picker has no selection. The work is done on the calling
        /// thread before Task.CompletedTask is returned, so awaiting it adds no asynchrony.
        /// </summary>
        public override Task FetchDataAsync(CancellationToken token)
        {
            // If any picker throws, the assignments before it have already been written and the
            // rest are skipped; the error is logged rather than rethrown, so the caller still
            // receives a completed task.
            try
            {
                LocalSetting.CodeSetting.SellCoding.Credit_MoeinGuid_Product = ucSellProductMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.SellCoding.Credit_TafsilGuid_Product = ucSellProductTafsil.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.SellCoding.Debit_MoeinGuid_Discount = ucSellDiscountMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.SellCoding.Debit_TafsilGuid_Discount = ucSellDiscountTafsil.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.SellCoding.Credit_MoeinGuid_Tax = ucSellTaxMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.SellCoding.Credit_TafsilGuid_Tax = ucSellTaxTafsil.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.SellCoding.Credit_MoeinGuid_Avarez = ucSellAvarezMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.SellCoding.Credit_TafsilGuid_Avarez = ucSellAvarezTafsil.Guid ?? Guid.Empty;

                // The buy group also carries a Keraye pair, filled from the Hazine pickers, which
                // the sell group does not have.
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

                LocalSetting.CodeSetting.BackSellCoding.Debit_MoeinGuid_Product = ucBackSellProductMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.BackSellCoding.Debit_TafsilGuid_Product = ucBackSellProductTafsil.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.BackSellCoding.Credit_MoeinGuid_Discount = ucBackSellDiscountMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.BackSellCoding.Credit_TafsilGuid_Discount = ucBackSellDiscountTafsil.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.BackSellCoding.Debit_MoeinGuid_Tax = ucBackSellTaxMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.BackSellCoding.Debit_TafsilGuid_Tax = ucBackSellTaxTafsil.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.BackSellCoding.Debit_MoeinGuid_Avarez = ucBackSellAvarezMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.BackSellCoding.Debit_TafsilGuid_Avarez = ucBackSellAvarezTafsil.Guid ?? Guid.Empty;

                LocalSetting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Product = ucBackBuyProductMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.BackBuyCoding.Credit_TafsilGuid_Product = ucBackBuyProductTafsil.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.BackBuyCoding.Debit_MoeinGuid_Discount = ucBackBuyDiscountMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.BackBuyCoding.Debit_TafsilGuid_Discount = ucBackBuyDiscountTafsil.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Tax = ucBackBuyTaxMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.BackBuyCoding.Credit_TafsilGuid_Tax = ucBackBuyTaxTafsil.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Avarez = ucBackBuyAvarezMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.BackBuyCoding.Credit_TafsilGuid_Avarez = ucBackBuyAvarezTafsil.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Keraye = ucBackBuyHazineMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.BackBuyCoding.Credit_TafsilGuid_Keraye = ucBackBuyHazineTafsil.Guid ?? Guid.Empty;

                // Only the reception side of CheckMCoding and two bank activity pairs are set
                // here, each from its own Moein and Tafsil picker.
                LocalSetting.CodeSetting.CheckMCoding.Debit_MoeinGuid_Reception = ucChequeMMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.CheckMCoding.Debit_TafsilGuid_Reception = ucChequeMTafsil.Guid ?? Guid.Empty;

                LocalSetting.CodeSetting.BankActivityCoding.Credit_MoeinGuid_VarizSood = ucSoodMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.BankActivityCoding.Credit_TafsilGuid_VarizSood = ucSoodTafsil.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.BankActivityCoding.Debit_MoeinGuid_KasrKarmozd = ucKarmozdMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.BankActivityCoding.Debit_TafsilGuid_KasrKarmozd = ucKarmozdTafsil.Guid ?? Guid.Empty;

                LocalSetting.CodeSetting.TolidCoding.TolidExportMoeinGuid = ucTolidExportMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.TolidCoding.TolidExportTafsilGuid = ucTolidExportTafsil.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.TolidCoding.TolidMavadMoeinGuid = ucTolidMavadMoein.Guid ?? Guid.Empty;
                LocalSetting.CodeSetting.TolidCoding.TolidMavadTafsilGuid = ucTolidMavadTafsil.Guid ?? Guid.Empty;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "", nameof(FetchDataAsync));
            }

            // Reached both after a full copy and after a logged failure, so callers cannot tell
            // the two apart from the task.
            return Task.CompletedTask;
        }
        #endregion
        /// <summary>
        /// Resizes during form construction and loading are ignored because the panels are not
        /// adjusted until _isLoaded is true.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            try
            {
                if (!_isLoaded) return;
                this.SuspendDrawing();
                base.OnResize(e);
                // Cancelling the previous source makes an earlier ResizePanelsAsync leave its wait
                // loop, or skip its queued UI update, so overlapping resizes do not each set the
                // widths.
                _resizeToken?.Cancel();
                // The 60000 ms timeout also cancels the token on its own, so a task still waiting
                // for a window handle after a minute stops.
                _resizeToken = new CancellationTokenSource(60000);
                var token = _resizeToken.Token;
                // Started without awaiting so the resize handler returns at once; the task itself
                // posts back to the UI thread before touching controls.
                Task.Run(() => ResizePanelsAsync(token));
                this.ResumeDrawing();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "", nameof(OnResize));
            }
        }

        private async Task ResizePanelsAsync(CancellationToken token)
        {
            try
            {
                // The random 100–250 ms pause gives following resize events time to cancel this
                // token before any work is done.
                await Task.Delay(new Random().Next(100, 250));

                // Loops only while no handle exists yet, polling every 100 ms; once the handle
                // exists it queues one update and breaks out.
                while (!IsDisposed && !token.IsCancellationRequested)
                {
                    if (IsHandleCreated)
                    {
                        if (IsDisposed || token.IsCancellationRequested) return;
                        // BeginInvoke is needed because this code runs on a thread-pool thread and
                        // WinForms controls may only be changed on the thread that owns their
                        // handle.
                        this.BeginInvoke(new Action(() =>
                        {
                            // Checked again inside the posted delegate because the form may be
                            // disposed or a newer resize may cancel the token between queuing and
                            // running.
                            if (IsDisposed || token.IsCancellationRequested) return;
                            try
                            {
                                // Every direct Panel child is set to the container width minus 30;
                                // for a container 800 pixels wide each panel becomes 770.
                                // Non-panel children keep their size.
                                foreach (Control c in fPanelContent.Controls)
                                    if (c is Panel prn)
                                        prn.Width = fPanelContent.Width - 30;
                            }
                            catch (OperationCanceledException) { }
                            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex, "", nameof(ResizePanelsAsync)); }
                        }));
                        break;
                    }

                    // After the wait, disposal and cancellation are checked so a closed form or a
                    // superseded resize ends the task without another pass.
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }
            }
            catch (OperationCanceledException) { }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex, "", nameof(ResizePanelsAsync)); }
        }

        /// <summary>
        /// The context, global settings and user settings go to the base form first, then the
        /// designer controls are built.
        /// </summary>
        public frm17_AutoSanadSetting(string contextGuid, AccGlobalSettings setting, UserSettings cashierSetting) : base(contextGuid, setting, cashierSetting)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Disposes the form as soon as it has closed, so its controls and pending resize delegates
        /// stop at the IsDisposed checks.
        /// </summary>
        private void frm09_KioskSetting_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }
    }
}
