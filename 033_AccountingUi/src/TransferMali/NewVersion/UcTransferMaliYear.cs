/*
 * Runs the transfer screen for carrying data into a new year: a scrolling column of 48 rows, one
 * per kind of data, each paired with its own entry in config.TransferWaiter. InitAsync waits for a
 * window handle and then, on the UI thread, gives every row the shared ContextGuid, its entry's
 * Result and its entry's TaskStatus. It then registers each row's OnPercenteCompleted as that
 * entry's PercentageAction, and only after that starts config.TransferDataAsync on the thread
 * pool. The first three setters push values from the config into the rows, and the fourth hands
 * row callbacks back to the config, so each row must be paired with the same entry in every
 * setter. InitAsync and each setter catch and log their own exceptions through Serilog instead of
 * throwing.
 */
using AccountingUi.TransferMali.Classes;
using FormCustom;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.TransferMali.NewVersion
{
    public partial class UcTransferMaliYear : UserControl, IHasContext
    {
        /// <summary>
        /// Null until InitAsync runs, and only this class can set it. SetContextGuid passes this
        /// one value to every row.
        /// </summary>
        public string ContextGuid { get; private set; }

        /// <summary>
        /// The returned task completes once the wiring has been posted to the UI thread. It does
        /// not wait for the rows to be wired or for the transfer to finish, so awaiting it tells
        /// the caller nothing about transfer progress. The token is checked only during setup and
        /// is not passed to TransferDataAsync.
        /// </summary>
        public async Task InitAsync(string contextGuid, clsTransferConfig config, CancellationToken token = default)
        {
            // Logs anything thrown while waiting or while posting to the UI thread, for example
            // BeginInvoke failing because the handle has been destroyed. The caller's task still
            // completes normally.
            try
            {
                // Stored before the wait, so the property holds the context even when setup
                // returns early because of disposal or cancellation.
                ContextGuid = contextGuid;

                // BeginInvoke needs a window handle, and the control only gets one once it is
                // created on screen. The method therefore polls instead of posting too early. With
                // the default token, nothing but disposal ends this loop if the handle never
                // appears.
                while (!IsHandleCreated)
                {
                    // The delay does not take the token, so a cancellation is noticed up to 100 ms
                    // late, at the check just below.
                    await Task.Delay(100);

                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                }

                // Covers the case where the handle already existed on entry. The loop body never
                // ran, so its checks were skipped.
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                // The wiring touches child controls and so must run on the UI thread. BeginInvoke
                // queues it and returns at once.
                BeginInvoke(new Action(() =>
                {
                    // The queued delegate runs later, and the control may have been disposed or
                    // the token cancelled in the meantime.
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }

                    // The four setters run in this order, and only then does the transfer start.
                    // As a result, no progress report or completion can reach a row that is not
                    // wired yet.
                    try
                    {
                        // Reads the property set at the start of InitAsync. Calling this before
                        // that assignment would give every row null.
                        SetContextGuid();
                        SetResult(config);
                        SetCompletionTask(config);
                        // After this call, progress reported by a waiter entry goes straight to
                        // the matching row's OnPercenteCompleted.
                        SetPercentageAction(config);

                        // Started last so that every row already holds its Result and TaskStatus
                        // and every PercentageAction is set. The task is not awaited. Exceptions
                        // thrown inside TransferDataAsync are stored on that task and never reach
                        // the catch below.
                        Task.Run(config.TransferDataAsync);

                    }
                    catch (Exception ex)
                    {
                        // Only errors thrown synchronously here end up in this catch. Each setter
                        // already catches its own errors, and InitAsync has usually returned to
                        // its caller by this point.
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
        /// Gives all 48 rows the same context string. The section labels only group the lines for
        /// reading and have no effect. One try covers every assignment, so an exception stops the
        /// remaining rows in this method, but it is logged and the next setter still runs.
        /// </summary>
        private void SetContextGuid()
        {
            try
            {
                // Product
                ucProductGroup.ContextGuid = ContextGuid;
                ucProductVahed.ContextGuid = ContextGuid;
                ucProductPriceLevel.ContextGuid = ContextGuid;
                ucTaxClass.ContextGuid = ContextGuid;
                ucProduct.ContextGuid = ContextGuid;
                ucDepot.ContextGuid = ContextGuid;
                ucProductAttribute.ContextGuid = ContextGuid;
                ucFileInfo.ContextGuid = ContextGuid;
                ucProductSelected.ContextGuid = ContextGuid;
                ucBarcode.ContextGuid = ContextGuid;
                ucSerial.ContextGuid = ContextGuid;
                ucDiscountCoupon.ContextGuid = ContextGuid;
                ucTolidFormula.ContextGuid = ContextGuid;
                // Hesab
                ucHesabType.ContextGuid = ContextGuid;
                ucHesabGroup.ContextGuid = ContextGuid;
                ucKol.ContextGuid = ContextGuid;
                ucMoein.ContextGuid = ContextGuid;
                ucTafsil.ContextGuid = ContextGuid;
                ucTafsilGroup.ContextGuid = ContextGuid;
                ucMoeinTafsilRelation.ContextGuid = ContextGuid;
                // Customer
                ucCustomer.ContextGuid = ContextGuid;
                ucCustomerGroup.ContextGuid = ContextGuid;
                ucCustomerTitle.ContextGuid = ContextGuid;
                ucCustomerCard.ContextGuid = ContextGuid;
                ucVisitorArea.ContextGuid = ContextGuid;
                ucCustomerRole.ContextGuid = ContextGuid;
                ucUser.ContextGuid = ContextGuid;
                ucCashier.ContextGuid = ContextGuid;
                // Setting
                ucDecimal.ContextGuid = ContextGuid;
                ucBankSuggest.ContextGuid = ContextGuid;
                ucShortCutKey.ContextGuid = ContextGuid;
                ucReadyDesc.ContextGuid = ContextGuid;
                ucSetting.ContextGuid = ContextGuid;
                ucReport.ContextGuid = ContextGuid;
                ucSanadStatusReport.ContextGuid = ContextGuid;
                ucWage.ContextGuid = ContextGuid;
                ucIntroductionMethod.ContextGuid = ContextGuid;
                // Bank cheque
                ucChequeM.ContextGuid = ContextGuid;
                ucChequeMVagozar.ContextGuid = ContextGuid;
                ucChequeMKharj.ContextGuid = ContextGuid;
                ucChequeMEntezami.ContextGuid = ContextGuid;
                ucChequeSh.ContextGuid = ContextGuid;
                ucChequeShEntezami.ContextGuid = ContextGuid;
                ucTafsilSelected.ContextGuid = ContextGuid;
                ucChequeBook.ContextGuid = ContextGuid;
                ucAghsatMGroup.ContextGuid = ContextGuid;
                ucAghsatM.ContextGuid = ContextGuid;
                ucAghsatSh.ContextGuid = ContextGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Assigns each row the Result of its waiter entry. Several pairs have different names:
        /// ucProductSelected takes ProductList, ucTafsilSelected takes TafsilList, ucChequeBook
        /// takes DasteCheck, ucChequeM takes ChequeMMojod and ucMoeinTafsilRelation takes
        /// MoeinTafsliGroupRelation. Check those pairs when adding a row. A null entry would raise
        /// a NullReferenceException that skips every later row here, while SetCompletionTask still
        /// runs because it has its own try.
        /// </summary>
        private void SetResult(clsTransferConfig config)
        {
            try
            {
                // Product
                ucProductGroup.Result = config.TransferWaiter.PrdGroup.Result;
                ucProductVahed.Result = config.TransferWaiter.PrdVahed.Result;
                ucProductPriceLevel.Result = config.TransferWaiter.ProductPriceLevel.Result;
                ucTaxClass.Result = config.TransferWaiter.TaxClass.Result;
                ucProduct.Result = config.TransferWaiter.Product.Result;
                ucDepot.Result = config.TransferWaiter.Depot.Result;
                ucProductAttribute.Result = config.TransferWaiter.ProductAttribute.Result;
                ucFileInfo.Result = config.TransferWaiter.FileInfo.Result;
                ucProductSelected.Result = config.TransferWaiter.ProductList.Result;
                ucBarcode.Result = config.TransferWaiter.Barcode.Result;
                ucSerial.Result = config.TransferWaiter.Serial.Result;
                ucDiscountCoupon.Result = config.TransferWaiter.DiscountCoupon.Result;
                ucTolidFormula.Result = config.TransferWaiter.TolidFormula.Result;
                // Hesab
                ucHesabType.Result = config.TransferWaiter.HesabType.Result;
                ucHesabGroup.Result = config.TransferWaiter.HesabGroup.Result;
                ucKol.Result = config.TransferWaiter.Kol.Result;
                ucMoein.Result = config.TransferWaiter.Moein.Result;
                ucTafsil.Result = config.TransferWaiter.Tafsil.Result;
                ucTafsilGroup.Result = config.TransferWaiter.TafsilGroup.Result;
                // The entry name is spelled MoeinTafsliGroupRelation, and it must stay paired with
                // ucMoeinTafsilRelation in all three remaining setters too.
                ucMoeinTafsilRelation.Result = config.TransferWaiter.MoeinTafsliGroupRelation.Result;
                // Customer
                ucCustomer.Result = config.TransferWaiter.Customers.Result;
                ucCustomerGroup.Result = config.TransferWaiter.CusGroup.Result;
                ucCustomerTitle.Result = config.TransferWaiter.CusTitle.Result;
                ucCustomerCard.Result = config.TransferWaiter.CustomerCard.Result;
                ucVisitorArea.Result = config.TransferWaiter.VisitorArea.Result;
                ucCustomerRole.Result = config.TransferWaiter.CustomerRole.Result;
                ucUser.Result = config.TransferWaiter.User.Result;
                ucCashier.Result = config.TransferWaiter.Cashier.Result;
                // Setting
                ucDecimal.Result = config.TransferWaiter.Decimal.Result;
                ucBankSuggest.Result = config.TransferWaiter.BankSuggest.Result;
                ucShortCutKey.Result = config.TransferWaiter.ShortCut.Result;
                ucReadyDesc.Result = config.TransferWaiter.Desc.Result;
                ucSetting.Result = config.TransferWaiter.Settings.Result;
                ucReport.Result = config.TransferWaiter.ReportGenerator.Result;
                ucSanadStatusReport.Result = config.TransferWaiter.SanadStatusReport.Result;
                ucWage.Result = config.TransferWaiter.Wage.Result;
                // ucAghsatMGroup sits under the Setting label here but under the Bank cheque label
                // in the other setters. Only the label differs: each of the 48 rows is still
                // assigned exactly once.
                ucAghsatMGroup.Result = config.TransferWaiter.AghsatMGroup.Result;
                ucIntroductionMethod.Result = config.TransferWaiter.IntroductionMethod.Result;
                // Bank cheque
                ucChequeM.Result = config.TransferWaiter.ChequeMMojod.Result;
                ucChequeMVagozar.Result = config.TransferWaiter.ChequeMVagozar.Result;
                ucChequeMKharj.Result = config.TransferWaiter.ChequeMKharjShode.Result;
                ucChequeMEntezami.Result = config.TransferWaiter.ChequeMEntezami.Result;
                ucChequeSh.Result = config.TransferWaiter.ChequeShPardakhtani.Result;
                ucChequeShEntezami.Result = config.TransferWaiter.ChequeShEntezami.Result;
                ucTafsilSelected.Result = config.TransferWaiter.TafsilList.Result;
                ucChequeBook.Result = config.TransferWaiter.DasteCheck.Result;
                ucAghsatM.Result = config.TransferWaiter.AghsatM.Result;
                ucAghsatSh.Result = config.TransferWaiter.AghsatSh.Result;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Replaces the TaskCompletionSource that InitializeComponent gave each row with the
        /// TaskStatus of its waiter entry. Afterwards the row and the entry hold the same
        /// completion object, so completing it through the entry is what the row observes.
        /// </summary>
        private void SetCompletionTask(clsTransferConfig config)
        {
            try
            {
                // Product
                ucProductGroup.CompletionTask = config.TransferWaiter.PrdGroup.TaskStatus;
                ucProductVahed.CompletionTask = config.TransferWaiter.PrdVahed.TaskStatus;
                ucProductPriceLevel.CompletionTask = config.TransferWaiter.ProductPriceLevel.TaskStatus;
                ucTaxClass.CompletionTask = config.TransferWaiter.TaxClass.TaskStatus;
                ucProduct.CompletionTask = config.TransferWaiter.Product.TaskStatus;
                ucDepot.CompletionTask = config.TransferWaiter.Depot.TaskStatus;
                ucProductAttribute.CompletionTask = config.TransferWaiter.ProductAttribute.TaskStatus;
                ucFileInfo.CompletionTask = config.TransferWaiter.FileInfo.TaskStatus;
                ucProductSelected.CompletionTask = config.TransferWaiter.ProductList.TaskStatus;
                ucBarcode.CompletionTask = config.TransferWaiter.Barcode.TaskStatus;
                ucSerial.CompletionTask = config.TransferWaiter.Serial.TaskStatus;
                ucDiscountCoupon.CompletionTask = config.TransferWaiter.DiscountCoupon.TaskStatus;
                ucTolidFormula.CompletionTask = config.TransferWaiter.TolidFormula.TaskStatus;
                // Hesab
                ucHesabType.CompletionTask = config.TransferWaiter.HesabType.TaskStatus;
                ucHesabGroup.CompletionTask = config.TransferWaiter.HesabGroup.TaskStatus;
                ucKol.CompletionTask = config.TransferWaiter.Kol.TaskStatus;
                ucMoein.CompletionTask = config.TransferWaiter.Moein.TaskStatus;
                ucTafsil.CompletionTask = config.TransferWaiter.Tafsil.TaskStatus;
                ucTafsilGroup.CompletionTask = config.TransferWaiter.TafsilGroup.TaskStatus;
                ucMoeinTafsilRelation.CompletionTask = config.TransferWaiter.MoeinTafsliGroupRelation.TaskStatus;
                // Customer
                ucCustomer.CompletionTask = config.TransferWaiter.Customers.TaskStatus;
                ucCustomerGroup.CompletionTask = config.TransferWaiter.CusGroup.TaskStatus;
                ucCustomerTitle.CompletionTask = config.TransferWaiter.CusTitle.TaskStatus;
                ucCustomerCard.CompletionTask = config.TransferWaiter.CustomerCard.TaskStatus;
                ucVisitorArea.CompletionTask = config.TransferWaiter.VisitorArea.TaskStatus;
                ucCustomerRole.CompletionTask = config.TransferWaiter.CustomerRole.TaskStatus;
                ucUser.CompletionTask = config.TransferWaiter.User.TaskStatus;
                ucCashier.CompletionTask = config.TransferWaiter.Cashier.TaskStatus;
                // Setting
                ucDecimal.CompletionTask = config.TransferWaiter.Decimal.TaskStatus;
                ucBankSuggest.CompletionTask = config.TransferWaiter.BankSuggest.TaskStatus;
                ucShortCutKey.CompletionTask = config.TransferWaiter.ShortCut.TaskStatus;
                ucReadyDesc.CompletionTask = config.TransferWaiter.Desc.TaskStatus;
                ucSetting.CompletionTask = config.TransferWaiter.Settings.TaskStatus;
                ucReport.CompletionTask = config.TransferWaiter.ReportGenerator.TaskStatus;
                ucSanadStatusReport.CompletionTask = config.TransferWaiter.SanadStatusReport.TaskStatus;
                ucWage.CompletionTask = config.TransferWaiter.Wage.TaskStatus;
                ucAghsatMGroup.CompletionTask = config.TransferWaiter.AghsatMGroup.TaskStatus;
                ucIntroductionMethod.CompletionTask = config.TransferWaiter.IntroductionMethod.TaskStatus;
                // Bank cheque
                ucChequeM.CompletionTask = config.TransferWaiter.ChequeMMojod.TaskStatus;
                ucChequeMVagozar.CompletionTask = config.TransferWaiter.ChequeMVagozar.TaskStatus;
                ucChequeMKharj.CompletionTask = config.TransferWaiter.ChequeMKharjShode.TaskStatus;
                ucChequeMEntezami.CompletionTask = config.TransferWaiter.ChequeMEntezami.TaskStatus;
                ucChequeSh.CompletionTask = config.TransferWaiter.ChequeShPardakhtani.TaskStatus;
                ucChequeShEntezami.CompletionTask = config.TransferWaiter.ChequeShEntezami.TaskStatus;
                ucTafsilSelected.CompletionTask = config.TransferWaiter.TafsilList.TaskStatus;
                ucChequeBook.CompletionTask = config.TransferWaiter.DasteCheck.TaskStatus;
                ucAghsatM.CompletionTask = config.TransferWaiter.AghsatM.TaskStatus;
                ucAghsatSh.CompletionTask = config.TransferWaiter.AghsatSh.TaskStatus;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Works in the opposite direction from the other setters. Each waiter entry receives a
        /// delegate bound to its row's OnPercenteCompleted, which lets the entry call into the row.
        /// TransferDataAsync is started through Task.Run, so these callbacks may arrive outside the
        /// UI thread.
        /// </summary>
        private void SetPercentageAction(clsTransferConfig config)
        {
            try
            {
                // Product
                config.TransferWaiter.PrdGroup.PercentageAction = ucProductGroup.OnPercenteCompleted;
                config.TransferWaiter.PrdVahed.PercentageAction = ucProductVahed.OnPercenteCompleted;
                config.TransferWaiter.ProductPriceLevel.PercentageAction = ucProductPriceLevel.OnPercenteCompleted;
                config.TransferWaiter.TaxClass.PercentageAction = ucTaxClass.OnPercenteCompleted;
                config.TransferWaiter.Product.PercentageAction = ucProduct.OnPercenteCompleted;
                config.TransferWaiter.Depot.PercentageAction = ucDepot.OnPercenteCompleted;
                config.TransferWaiter.ProductAttribute.PercentageAction = ucProductAttribute.OnPercenteCompleted;
                config.TransferWaiter.FileInfo.PercentageAction = ucFileInfo.OnPercenteCompleted;
                config.TransferWaiter.ProductList.PercentageAction = ucProductSelected.OnPercenteCompleted;
                config.TransferWaiter.Barcode.PercentageAction = ucBarcode.OnPercenteCompleted;
                config.TransferWaiter.Serial.PercentageAction = ucSerial.OnPercenteCompleted;
                config.TransferWaiter.DiscountCoupon.PercentageAction = ucDiscountCoupon.OnPercenteCompleted;
                config.TransferWaiter.TolidFormula.PercentageAction = ucTolidFormula.OnPercenteCompleted;
                // Hesab
                config.TransferWaiter.HesabType.PercentageAction = ucHesabType.OnPercenteCompleted;
                config.TransferWaiter.HesabGroup.PercentageAction = ucHesabGroup.OnPercenteCompleted;
                config.TransferWaiter.Kol.PercentageAction = ucKol.OnPercenteCompleted;
                config.TransferWaiter.Moein.PercentageAction = ucMoein.OnPercenteCompleted;
                config.TransferWaiter.Tafsil.PercentageAction = ucTafsil.OnPercenteCompleted;
                config.TransferWaiter.TafsilGroup.PercentageAction = ucTafsilGroup.OnPercenteCompleted;
                config.TransferWaiter.MoeinTafsliGroupRelation.PercentageAction = ucMoeinTafsilRelation.OnPercenteCompleted;
                // Customer
                config.TransferWaiter.Customers.PercentageAction = ucCustomer.OnPercenteCompleted;
                config.TransferWaiter.CusGroup.PercentageAction = ucCustomerGroup.OnPercenteCompleted;
                config.TransferWaiter.CusTitle.PercentageAction = ucCustomerTitle.OnPercenteCompleted;
                config.TransferWaiter.CustomerCard.PercentageAction = ucCustomerCard.OnPercenteCompleted;
                config.TransferWaiter.VisitorArea.PercentageAction = ucVisitorArea.OnPercenteCompleted;
                config.TransferWaiter.CustomerRole.PercentageAction = ucCustomerRole.OnPercenteCompleted;
                config.TransferWaiter.User.PercentageAction = ucUser.OnPercenteCompleted;
                config.TransferWaiter.Cashier.PercentageAction = ucCashier.OnPercenteCompleted;
                // Setting
                config.TransferWaiter.Decimal.PercentageAction = ucDecimal.OnPercenteCompleted;
                config.TransferWaiter.BankSuggest.PercentageAction = ucBankSuggest.OnPercenteCompleted;
                config.TransferWaiter.ShortCut.PercentageAction = ucShortCutKey.OnPercenteCompleted;
                config.TransferWaiter.Desc.PercentageAction = ucReadyDesc.OnPercenteCompleted;
                config.TransferWaiter.Settings.PercentageAction = ucSetting.OnPercenteCompleted;
                config.TransferWaiter.ReportGenerator.PercentageAction = ucReport.OnPercenteCompleted;
                config.TransferWaiter.SanadStatusReport.PercentageAction = ucSanadStatusReport.OnPercenteCompleted;
                config.TransferWaiter.Wage.PercentageAction = ucWage.OnPercenteCompleted;
                config.TransferWaiter.AghsatMGroup.PercentageAction = ucAghsatMGroup.OnPercenteCompleted;
                config.TransferWaiter.IntroductionMethod.PercentageAction = ucIntroductionMethod.OnPercenteCompleted;
                // Bank cheque
                config.TransferWaiter.ChequeMMojod.PercentageAction = ucChequeM.OnPercenteCompleted;
                config.TransferWaiter.ChequeMVagozar.PercentageAction = ucChequeMVagozar.OnPercenteCompleted;
                config.TransferWaiter.ChequeMKharjShode.PercentageAction = ucChequeMKharj.OnPercenteCompleted;
                config.TransferWaiter.ChequeMEntezami.PercentageAction = ucChequeMEntezami.OnPercenteCompleted;
                config.TransferWaiter.ChequeShPardakhtani.PercentageAction = ucChequeSh.OnPercenteCompleted;
                config.TransferWaiter.ChequeShEntezami.PercentageAction = ucChequeShEntezami.OnPercenteCompleted;
                // TafsilList reports to ucTafsilSelected, matching the pairing used in SetResult
                // and SetCompletionTask.
                config.TransferWaiter.TafsilList.PercentageAction = ucTafsilSelected.OnPercenteCompleted;
                config.TransferWaiter.DasteCheck.PercentageAction = ucChequeBook.OnPercenteCompleted;
                config.TransferWaiter.AghsatM.PercentageAction = ucAghsatM.OnPercenteCompleted;
                config.TransferWaiter.AghsatSh.PercentageAction = ucAghsatSh.OnPercenteCompleted;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// The new control shows its 48 rows with a null ContextGuid and Result and no progress
        /// link. Nothing is bound to a transfer until InitAsync is called.
        /// </summary>
        public UcTransferMaliYear()
        {
            // Creates the flow panel and every row, and adds the rows to the panel in their
            // display order. Every setter depends on these fields existing.
            InitializeComponent();
            // Called after InitializeComponent, so every child control already exists when this
            // control is passed in.
            ControlUtilities.Transelate(this);
        }
    }
}
