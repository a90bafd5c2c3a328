/*
 * Loads stored account selections into the form's UcSelectHesab controls, and tears the form down
 * only once. LoadDataAsync polls until the window handle exists. It then queues one delegate on
 * the UI thread that calls Init on every Moein and Tafsil pair. Each pair reads its Guid from one
 * section of LocalSetting.CodeSetting: SellCoding, BuyCoding, BackSellCoding, BackBuyCoding,
 * CheckMCoding, BankActivityCoding or TolidCoding. Dispose and LoadDataAsync share the _isDisposed
 * flag through IsDisposed, which loading checks before queuing and again inside the delegate.
 * Exceptions from either method are logged through WebErrorLog and not rethrown.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using AccountingUi.Setting.Setting.Forms;
using PacketParser.Entities;
using Microsoft.Data.SqlClient;
using System.Windows.Forms;
using AccountingUi.Report.UC.NewUserControls;
using FormCustom.UC;

namespace AccountingUi.Setting.Setting.Forms
{
    public partial class frm17_AutoSanadSetting : frmSettingBaseForm
    {
        /// <summary>
        /// Dispose sets this as its first step, so repeated Dispose calls return early and
        /// IsDisposed reports true before base disposal has finished.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// True when either this form's own flag or the base control's flag is set, so a dispose
        /// that has started but not completed still stops loading. Because the name matches the
        /// base member, this hides it rather than overriding it: code holding the form through a
        /// base-type reference reads only the base value.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        /// <summary>
        /// LoadDataAsync sets this before any disposal or cancellation check, so it is true after
        /// any call, even one that returned without initializing a control.
        /// </summary>
        private bool _isLoaded;
        /// <summary>
        /// Dispose cancels, disposes and clears this source; the null-conditional calls there let
        /// it be null.
        /// </summary>
        private CancellationTokenSource _resizeToken;
        /// <summary>
        /// Holds designer components; Dispose releases it before the base class, whatever the
        /// disposing argument.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private FlowLayoutPanel fPanelContent;
        private Panel panel4;
        private UcGroupBox ucGroupBox2;
        internal Label label4;
        internal Label label12;
        internal Label label9;
        private Panel panel5;
        internal Label label27;
        internal Label label15;
        internal Label label18;
        internal Label label21;
        private UcGroupBox ucGroupBox1;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel1;
        private UcSelectHesab ucSellAvarezTafsil;
        internal Label label1;
        private Panel panel2;
        private UcSelectHesab ucSellAvarezMoein;
        internal Label label3;
        private TableLayoutPanel tableLayoutPanel4;
        private Panel panel10;
        private UcSelectHesab ucSellTaxTafsil;
        internal Label label10;
        private Panel panel11;
        private UcSelectHesab ucSellTaxMoein;
        internal Label label11;
        private TableLayoutPanel tableLayoutPanel3;
        private Panel panel6;
        private UcSelectHesab ucSellDiscountTafsil;
        internal Label label7;
        private Panel panel9;
        private UcSelectHesab ucSellDiscountMoein;
        internal Label label8;
        private TableLayoutPanel tableLayoutPanel2;
        private Panel panel7;
        private UcSelectHesab ucSellProductTafsil;
        internal Label label2;
        private Panel panel8;
        private UcSelectHesab ucSellProductMoein;
        internal Label label5;
        internal Label label6;
        private TableLayoutPanel tableLayoutPanel9;
        private Panel panel17;
        private UcSelectHesab ucBuyHazineTafsil;
        internal Label label25;
        private Panel panel20;
        private UcSelectHesab ucBuyHazineMoein;
        internal Label label26;
        private TableLayoutPanel tableLayoutPanel5;
        private Panel panel15;
        private UcSelectHesab ucBuyAvarezTafsil;
        internal Label label13;
        private Panel panel16;
        private UcSelectHesab ucBuyAvarezMoein;
        internal Label label14;
        private TableLayoutPanel tableLayoutPanel6;
        private Panel panel18;
        private UcSelectHesab ucBuyTaxTafsil;
        internal Label label16;
        private Panel panel19;
        private UcSelectHesab ucBuyTaxMoein;
        internal Label label17;
        private TableLayoutPanel tableLayoutPanel7;
        private Panel panel13;
        private UcSelectHesab ucBuyDiscountTafsil;
        internal Label label19;
        private Panel panel14;
        private UcSelectHesab ucBuyDiscountMoein;
        internal Label label20;
        private TableLayoutPanel tableLayoutPanel8;
        private Panel panel3;
        private UcSelectHesab ucBuyProductTafsil;
        internal Label label22;
        private Panel panel12;
        private UcSelectHesab ucBuyProductMoein;
        internal Label label23;
        internal Label label24;
        private Panel panel21;
        private TableLayoutPanel tableLayoutPanel10;
        private Panel panel22;
        private UcSelectHesab ucBackSellAvarezTafsil;
        internal Label label28;
        private Panel panel23;
        private UcSelectHesab ucBackSellAvarezMoein;
        internal Label label29;
        private TableLayoutPanel tableLayoutPanel11;
        private Panel panel24;
        private UcSelectHesab ucBackSellTaxTafsil;
        internal Label label30;
        private Panel panel25;
        private UcSelectHesab ucBackSellTaxMoein;
        internal Label label31;
        internal Label label32;
        private TableLayoutPanel tableLayoutPanel12;
        private Panel panel26;
        private UcSelectHesab ucBackSellDiscountTafsil;
        internal Label label33;
        private Panel panel27;
        private UcSelectHesab ucBackSellDiscountMoein;
        internal Label label34;
        internal Label label35;
        private TableLayoutPanel tableLayoutPanel13;
        private Panel panel28;
        private UcSelectHesab ucBackSellProductTafsil;
        internal Label label36;
        private Panel panel29;
        private UcSelectHesab ucBackSellProductMoein;
        internal Label label37;
        internal Label label38;
        internal Label label39;
        private UcGroupBox ucGroupBox3;
        private Panel panel30;
        private TableLayoutPanel tableLayoutPanel14;
        private Panel panel31;
        private UcSelectHesab ucBackBuyHazineTafsil;
        internal Label label40;
        private Panel panel32;
        private UcSelectHesab ucBackBuyHazineMoein;
        internal Label label41;
        private TableLayoutPanel tableLayoutPanel15;
        private Panel panel33;
        private UcSelectHesab ucBackBuyAvarezTafsil;
        internal Label label42;
        private Panel panel34;
        private UcSelectHesab ucBackBuyAvarezMoein;
        internal Label label43;
        internal Label label44;
        private TableLayoutPanel tableLayoutPanel16;
        private Panel panel35;
        private UcSelectHesab ucBackBuyTaxTafsil;
        internal Label label45;
        private Panel panel36;
        private UcSelectHesab ucBackBuyTaxMoein;
        internal Label label46;
        internal Label label47;
        private TableLayoutPanel tableLayoutPanel17;
        private Panel panel37;
        private UcSelectHesab ucBackBuyDiscountTafsil;
        internal Label label48;
        private Panel panel38;
        private UcSelectHesab ucBackBuyDiscountMoein;
        internal Label label49;
        internal Label label50;
        private TableLayoutPanel tableLayoutPanel18;
        private Panel panel39;
        private UcSelectHesab ucBackBuyProductTafsil;
        internal Label label51;
        private Panel panel40;
        private UcSelectHesab ucBackBuyProductMoein;
        internal Label label52;
        internal Label label53;
        internal Label label54;
        private UcGroupBox ucGroupBox4;
        private Panel panel41;
        private TableLayoutPanel tableLayoutPanel22;
        private Panel panel48;
        private UcSelectHesab ucChequeMTafsil;
        internal Label label63;
        private Panel panel49;
        private UcSelectHesab ucChequeMMoein;
        internal Label label64;
        internal Label label66;
        private UcGroupBox ucGroupBox5;
        private Panel panel42;
        private TableLayoutPanel tableLayoutPanel21;
        private Panel panel47;
        private UcSelectHesab ucKarmozdTafsil;
        internal Label label60;
        private Panel panel50;
        private UcSelectHesab ucKarmozdMoein;
        internal Label label61;
        private TableLayoutPanel tableLayoutPanel23;
        private Panel panel51;
        private UcSelectHesab ucSoodTafsil;
        internal Label label65;
        private Panel panel52;
        private UcSelectHesab ucSoodMoein;
        internal Label label67;
        internal Label label68;
        internal Label label69;
        private UcGroupBox ucGroupBox6;
        private Panel panel43;
        private TableLayoutPanel tableLayoutPanel19;
        private Panel panel44;
        private UcSelectHesab ucTolidMavadTafsil;
        internal Label label55;
        private Panel panel45;
        private UcSelectHesab ucTolidMavadMoein;
        internal Label label56;
        private TableLayoutPanel tableLayoutPanel20;
        private Panel panel46;
        private UcSelectHesab ucTolidExportTafsil;
        internal Label label57;
        private Panel panel53;
        private UcSelectHesab ucTolidExportMoein;
        internal Label label58;
        internal Label label59;
        internal Label label62;
        private UcGroupBox ucGroupBox7;
        private Label label70;

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Second and later calls stop here, so base.Dispose runs at most once, even if a
                // later call passes a different disposing value.
                if (_isDisposed) return;
                // Set before anything is released, so a queued LoadDataAsync delegate that runs
                // during or after teardown sees IsDisposed as true and returns without touching
                // controls.
                _isDisposed = true;

                // Cancel any pending operations
                _resizeToken?.Cancel();
                // Cancel comes before Dispose so that anything observing the token is signalled
                // before the source is released; setting the field to null turns later
                // null-conditional calls into no-ops.
                _resizeToken?.Dispose();
                _resizeToken = null;

                components?.Dispose();
                // Reached only on the first call. If a step above throws, base disposal is
                // skipped, but _isDisposed stays true, so it is not retried.
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                // Teardown errors are logged rather than rethrown, so closing the form does not
                // fail because of them.
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }


        /// <summary>
        /// Does not fill controls itself: it waits for the handle, queues the work with BeginInvoke
        /// and returns. The returned task can therefore complete before any Init call runs, and
        /// awaiting it does not guarantee the controls are filled.
        /// </summary>
        public override async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                // Set ahead of the checks below, so even a call that exits at once for disposal or
                // cancellation leaves the form marked as loaded.
                _isLoaded = true;

                // Returns without queuing anything when the form is already disposed or the token
                // was cancelled before the call.
                if (IsDisposed || token.IsCancellationRequested) return;

                // Wait for handle creation with cancellation support
                while (!IsHandleCreated)
                {
                    // Polls every 100 ms. The token is not passed to Task.Delay, so a cancellation
                    // is seen only after the current delay ends. The loop ends only when the
                    // handle exists, the form is disposed or the token is cancelled. Example: a
                    // handle created 250 ms after the call fails the checks at 0, 100 and 200 ms
                    // and passes at about 300 ms.
                    await Task.Delay(100);
                    // Re-checking after every delay lets closing the form or cancelling the token
                    // end the wait without queuing work.
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                // Final check before BeginInvoke
                if (IsDisposed || token.IsCancellationRequested) return;

                // BeginInvoke needs a created handle, which is why the loop must finish first. It
                // queues the delegate on the handle's thread and does not wait, so exceptions
                // thrown inside reach only the inner handlers. The token can be cancelled between
                // queuing and running, hence the check inside.
                BeginInvoke(new Action(() =>
                {
                    // Check again inside BeginInvoke to avoid using disposed objects
                    if (IsDisposed || token.IsCancellationRequested) return;
                    
                    // All Init calls share this one try, so a call that throws skips every call
                    // after it in the list, while controls already initialized keep their values.
                    try
                    {
                        // Each control receives ContextGuid, its level (Moein or Tafsil) and the
                        // stored Guid for its slot; the last argument is false in every call here.
                        // In Sell, the product, tax and Avarez pairs read Credit_ properties,
                        // while discount reads Debit_.
                        ucSellProductMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.SellCoding.Credit_MoeinGuid_Product, false);
                        ucSellProductTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.SellCoding.Credit_TafsilGuid_Product, false);
                        ucSellDiscountMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.SellCoding.Debit_MoeinGuid_Discount, false);
                        ucSellDiscountTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.SellCoding.Debit_TafsilGuid_Discount, false);

                        ucSellTaxMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.SellCoding.Credit_MoeinGuid_Tax, false);
                        ucSellTaxTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.SellCoding.Credit_TafsilGuid_Tax, false);
                        ucSellAvarezMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.SellCoding.Credit_MoeinGuid_Avarez, false);
                        ucSellAvarezTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.SellCoding.Credit_TafsilGuid_Avarez, false);


                        // Buy takes the opposite sides from Sell: product, tax, Avarez and the
                        // Hazine pair read Debit_ properties, and discount reads Credit_.
                        ucBuyProductMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.BuyCoding.Debit_MoeinGuid_Product, false);
                        ucBuyProductTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.BuyCoding.Debit_TafsilGuid_Product, false);
                        ucBuyDiscountMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.BuyCoding.Credit_MoeinGuid_Discount, false);
                        ucBuyDiscountTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.BuyCoding.Credit_TafsilGuid_Discount, false);

                                                ucBuyTaxMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.BuyCoding.Debit_MoeinGuid_Tax, false);
                        ucBuyTaxTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.BuyCoding.Debit_TafsilGuid_Tax, false);
                        ucBuyAvarezMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.BuyCoding.Debit_MoeinGuid_Avarez, false);
                        ucBuyAvarezTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.BuyCoding.Debit_TafsilGuid_Avarez, false);
                        // The ucBuyHazine controls are bound to the Keraye properties,
                        // Debit_MoeinGuid_Keraye and Debit_TafsilGuid_Keraye; Sell has no matching
                        // pair.
                        ucBuyHazineMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.BuyCoding.Debit_MoeinGuid_Keraye, false);
                        ucBuyHazineTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.BuyCoding.Debit_TafsilGuid_Keraye, false);




                        // BackSell uses the same sides as Buy (product, tax and Avarez Debit_,
                        // discount Credit_) but has no Hazine or Keraye pair.
                        ucBackSellProductMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.BackSellCoding.Debit_MoeinGuid_Product, false);
                        ucBackSellProductTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.BackSellCoding.Debit_TafsilGuid_Product, false);
                        ucBackSellDiscountMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.BackSellCoding.Credit_MoeinGuid_Discount, false);
                        ucBackSellDiscountTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.BackSellCoding.Credit_TafsilGuid_Discount, false);

                        ucBackSellTaxMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.BackSellCoding.Debit_MoeinGuid_Tax, false);
                        ucBackSellTaxTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.BackSellCoding.Debit_TafsilGuid_Tax, false);
                        ucBackSellAvarezMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.BackSellCoding.Debit_MoeinGuid_Avarez, false);
                        ucBackSellAvarezTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.BackSellCoding.Debit_TafsilGuid_Avarez, false);




                        // BackBuy uses the same sides as Sell (product, tax, Avarez and Hazine
                        // Credit_, discount Debit_). As in Buy, its Hazine controls read the
                        // Keraye properties.
                        ucBackBuyProductMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Product, false);
                        ucBackBuyProductTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.BackBuyCoding.Credit_TafsilGuid_Product, false);
                        ucBackBuyDiscountMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.BackBuyCoding.Debit_MoeinGuid_Discount, false);
                        ucBackBuyDiscountTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.BackBuyCoding.Debit_TafsilGuid_Discount, false);

                        ucBackBuyTaxMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Tax, false);
                        ucBackBuyTaxTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.BackBuyCoding.Credit_TafsilGuid_Tax, false);
                        ucBackBuyAvarezMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Avarez, false);
                        ucBackBuyAvarezTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.BackBuyCoding.Credit_TafsilGuid_Avarez, false);
                        ucBackBuyHazineMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Keraye, false);
                        ucBackBuyHazineTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.BackBuyCoding.Credit_TafsilGuid_Keraye, false);





                        // CheckMCoding supplies a single pair: the ucChequeM controls bind to the
                        // Debit_ Reception Guids.
                        ucChequeMMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.CheckMCoding.Debit_MoeinGuid_Reception, false);
                        ucChequeMTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.CheckMCoding.Debit_TafsilGuid_Reception, false);



                        // BankActivityCoding supplies two pairs on opposite sides: ucSood reads
                        // the Credit_ VarizSood Guids and ucKarmozd reads the Debit_ KasrKarmozd
                        // Guids.
                        ucSoodMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.BankActivityCoding.Credit_MoeinGuid_VarizSood, false);
                        ucSoodTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.BankActivityCoding.Credit_TafsilGuid_VarizSood, false);
                        ucKarmozdMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.BankActivityCoding.Debit_MoeinGuid_KasrKarmozd, false);
                        ucKarmozdTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.BankActivityCoding.Debit_TafsilGuid_KasrKarmozd, false);


                        // TolidCoding properties have no Debit_ or Credit_ prefix; Export and
                        // Mavad each get one Moein and one Tafsil control.
                        ucTolidExportMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.TolidCoding.TolidExportMoeinGuid, false);
                        ucTolidExportTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.TolidCoding.TolidExportTafsilGuid, false);

                        ucTolidMavadMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.TolidCoding.TolidMavadMoeinGuid, false);
                        ucTolidMavadTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.TolidCoding.TolidMavadTafsilGuid, false);
                    }
                    catch (OperationCanceledException)
                    {
                        // Normal cancellation, no logging needed
                    }
                    catch (Exception ex)
                    {
                        // Errors inside the queued delegate are logged here. The delegate runs
                        // after LoadDataAsync has returned, so the caller never sees these errors.
                        PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                    }
                }));
            }
            catch (OperationCanceledException)
            {
                // Normal cancellation, no logging needed
            }
            catch (Exception ex)
            {
                // Catches failures from the wait loop or from BeginInvoke itself, for example when
                // the handle is gone by the time of the call; these are logged, and the task
                // completes normally.
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
