/*
 * A settings form that shows which accounts each kind of automatic voucher uses. It pairs a
 * Moein-level and a Tafsil-level UcSelectHesab selector for each posting in the sell, buy,
 * BackSell, BackBuy, cheque, bank-activity and Tolid groups. LoadDataAsync fills every pair with
 * the GUIDs currently held in LocalSetting.CodeSetting. Loading first waits off the UI thread
 * until the window handle exists, then posts one delegate to the UI thread that calls Init on
 * every selector. Every stage checks IsDisposed and the cancellation token, so a form closed
 * mid-load stops quietly.
 */
using FormCustom.Forms;
using FormCustom.UC;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Threading;
using System.Windows.Forms;
using PacketParser.Entities;
using Accounting.BLL.Settinge;
using Accounting.BLL.Utils;
using Accounting.Customizing;
using AccountingUi.Setting.SettingClasses;
using AccountingUi.Report.UC.NewUserControls;
using Accounting.Collection;
using Accounting.BLL.UI.Tree.Id;
using Serilog;

namespace AccountingUi.Setting.Setting.Forms {
    public partial class frm17_AutoSanadSetting : frmSettingBaseForm {

        #region PropertySetting

        /// <summary>
        /// Backing flag for IsDisposed. When it is true, IsDisposed reports true even if the base
        /// control is still alive, so pending background steps stop before touching any control.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Control را Dispose شده در نظر می گیریم و در پروسه پس زمینه بعدی هیچ کاری نمی کنیم
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        /// <summary>
        /// Set true at the very start of LoadDataAsync, before any cancellation or disposal check.
        /// It therefore reads true even when a load returns early without initializing a selector.
        /// </summary>
        private bool _isLoaded;

        private CancellationTokenSource _resizeToken;

        #endregion

        #region Controls

        /// <summary>
        /// Designer container that holds the non-visual components created for this form.
        /// </summary>
        private IContainer components;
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
        /// <summary>
        /// Selectors come in pairs per posting: a ...Moein control initialized at
        /// ENHesabLevel.Moein and a ...Tafsil control at ENHesabLevel.Tafsil. Each gets exactly one
        /// GUID from the matching coding section in LoadDataAsync.
        /// </summary>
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
        /// <summary>
        /// The Hazine pair is bound to the Keraye properties of BuyCoding, not to properties named
        /// Hazine, so the label and the stored setting differ in name.
        /// </summary>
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
        /// <summary>
        /// The BackSell pairs read from BackSellCoding, whose Debit/Credit sides follow the Buy
        /// layout rather than the Sell layout.
        /// </summary>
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
        /// <summary>
        /// Like ucBuyHazine, this pair reads the Keraye GUIDs, but from BackBuyCoding on the Credit
        /// side.
        /// </summary>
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
        /// <summary>
        /// The only cheque pair on the form; it reads the Debit Reception GUIDs of CheckMCoding.
        /// </summary>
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
        /// <summary>
        /// Bound to the Debit KasrKarmozd GUIDs of BankActivityCoding.
        /// </summary>
        private UcSelectHesab ucKarmozdTafsil;
        internal Label label60;
        private Panel panel50;
        private UcSelectHesab ucKarmozdMoein;
        internal Label label61;
        private TableLayoutPanel tableLayoutPanel23;
        private Panel panel51;
        /// <summary>
        /// Bound to the Credit VarizSood GUIDs of BankActivityCoding.
        /// </summary>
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
        /// <summary>
        /// Reads TolidMavadMoeinGuid and TolidMavadTafsilGuid, which carry no Debit/Credit prefix,
        /// unlike the other groups.
        /// </summary>
        private UcSelectHesab ucTolidMavadTafsil;
        internal Label label55;
        private Panel panel45;
        private UcSelectHesab ucTolidMavadMoein;
        internal Label label56;
        private TableLayoutPanel tableLayoutPanel20;
        private Panel panel46;
        /// <summary>
        /// Reads TolidExportMoeinGuid and TolidExportTafsilGuid from TolidCoding.
        /// </summary>
        private UcSelectHesab ucTolidExportTafsil;
        internal Label label57;
        private Panel panel53;
        private UcSelectHesab ucTolidExportMoein;
        internal Label label58;
        internal Label label59;
        internal Label label62;
        private UcGroupBox ucGroupBox7;
        private Label label70;

        #endregion

        #region ۱-Load Paint Resize

        #region LoadData
        /// <summary>
        /// Loads the stored account GUIDs into every selector. The returned task completes once the
        /// initialization delegate has been posted, not once it has run, so callers cannot await
        /// the selectors being filled. Any error raised before or during posting is logged and
        /// rethrown to the awaiting caller.
        /// </summary>
        public async override Task LoadDataAsync(CancellationToken token) {
            try {
                // Set before the disposal and token checks, so a cancelled call still marks the
                // form as loaded.
                _isLoaded = true;
                // Returns at once if the form is already closed or the load was cancelled, leaving
                // every selector uninitialized.
                if (IsDisposed || token.IsCancellationRequested) return;
                // BeginInvoke needs a window handle, so this loop polls every 100 ms until one
                // exists. The delay is not given the token, so a cancellation is noticed only when
                // the current 100 ms wait ends. If the handle never appears and the form is
                // neither disposed nor cancelled, polling continues.
                while (!IsHandleCreated) {
                    await Task.Delay(100);

                    // چک می کنیم فرم بسته نشده باشه
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                // چک می کنیم فرم بسته نشده باشه
                if (IsDisposed || token.IsCancellationRequested) return;

                // Marshals all Init calls onto the UI thread, because the selectors are controls
                // and must be touched from the thread that owns them. BeginInvoke returns without
                // waiting for the delegate to run.
                BeginInvoke(new Action(() => {

                    // چک می کنیم فرم بسته نشده باشه
                    if (IsDisposed || token.IsCancellationRequested) return;
                    
                    // Init calls run in a fixed order, group by group. If one throws, the
                    // selectors after it in the list are left uninitialized.
                    try {
                        //Sell
                        ucSellProductMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.SellCoding.Credit_MoeinGuid_Product);
                        // In SellCoding the product, tax and avarez GUIDs are Credit_ properties
                        // and only the discount ones are Debit_. Each Moein/Tafsil pair reads the
                        // two properties that share a suffix, e.g. Credit_MoeinGuid_Product and
                        // Credit_TafsilGuid_Product.
                        ucSellProductTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.SellCoding.Credit_TafsilGuid_Product);
                        ucSellDiscountMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.SellCoding.Debit_MoeinGuid_Discount);
                        ucSellDiscountTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.SellCoding.Debit_TafsilGuid_Discount);
                        ucSellTaxMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.SellCoding.Credit_MoeinGuid_Tax);
                        ucSellTaxTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.SellCoding.Credit_TafsilGuid_Tax);
                        ucSellAvarezMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.SellCoding.Credit_MoeinGuid_Avarez);
                        ucSellAvarezTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.SellCoding.Credit_TafsilGuid_Avarez);

                        //Buy
                        ucBuyProductMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.BuyCoding.Debit_MoeinGuid_Product);
                        // BuyCoding flips the Sell sides: product, tax and avarez are read from
                        // Debit_ properties and discount from Credit_ properties.
                        ucBuyProductTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.BuyCoding.Debit_TafsilGuid_Product);
                        ucBuyDiscountMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.BuyCoding.Credit_MoeinGuid_Discount);
                        ucBuyDiscountTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.BuyCoding.Credit_TafsilGuid_Discount);
                        ucBuyTaxMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.BuyCoding.Debit_MoeinGuid_Tax);
                        ucBuyTaxTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.BuyCoding.Debit_TafsilGuid_Tax);
                        ucBuyAvarezMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.BuyCoding.Debit_MoeinGuid_Avarez);
                        ucBuyAvarezTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.BuyCoding.Debit_TafsilGuid_Avarez);
                        // The only Buy pair with no Sell counterpart; the BackBuy group repeats it
                        // with Credit_ Keraye properties.
                        ucBuyHazineMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.BuyCoding.Debit_MoeinGuid_Keraye);
                        ucBuyHazineTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.BuyCoding.Debit_TafsilGuid_Keraye);

                        //BackSell
                        ucBackSellProductMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.BackSellCoding.Debit_MoeinGuid_Product);
                        // BackSell uses the same sides as Buy: Debit product, Credit discount,
                        // Debit tax and Debit avarez.
                        ucBackSellProductTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.BackSellCoding.Debit_TafsilGuid_Product);
                        ucBackSellDiscountMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.BackSellCoding.Credit_MoeinGuid_Discount);
                        ucBackSellDiscountTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.BackSellCoding.Credit_TafsilGuid_Discount);
                        ucBackSellTaxMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.BackSellCoding.Debit_MoeinGuid_Tax);
                        ucBackSellTaxTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.BackSellCoding.Debit_TafsilGuid_Tax);
                        ucBackSellAvarezMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.BackSellCoding.Debit_MoeinGuid_Avarez);
                        ucBackSellAvarezTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.BackSellCoding.Debit_TafsilGuid_Avarez);

                        //BackBuy
                        ucBackBuyProductMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Product);
                        // BackBuy uses the same sides as Sell (Credit product, Debit discount,
                        // Credit tax, Credit avarez) plus a Credit Keraye pair.
                        ucBackBuyProductTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.BackBuyCoding.Credit_TafsilGuid_Product);
                        ucBackBuyDiscountMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.BackBuyCoding.Debit_MoeinGuid_Discount);
                        ucBackBuyDiscountTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.BackBuyCoding.Debit_TafsilGuid_Discount);
                        ucBackBuyTaxMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Tax);
                        ucBackBuyTaxTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.BackBuyCoding.Credit_TafsilGuid_Tax);
                        ucBackBuyAvarezMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Avarez);
                        ucBackBuyAvarezTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.BackBuyCoding.Credit_TafsilGuid_Avarez);
                        ucBackBuyHazineMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Keraye);
                        ucBackBuyHazineTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.BackBuyCoding.Credit_TafsilGuid_Keraye);

                        //Cheque
                        ucChequeMMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.CheckMCoding.Debit_MoeinGuid_Reception);
                        // The cheque group has one pair, read from the Debit Reception properties
                        // of CheckMCoding.
                        ucChequeMTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.CheckMCoding.Debit_TafsilGuid_Reception);

                        //BankActivity
                    ucSoodMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.BankActivityCoding.Credit_MoeinGuid_VarizSood);
                    // Sood is read from the Credit side and Karmozd from the Debit side of
                    // BankActivityCoding.
                    ucSoodTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.BankActivityCoding.Credit_TafsilGuid_VarizSood);
                        ucKarmozdMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.BankActivityCoding.Debit_MoeinGuid_KasrKarmozd);
                        ucKarmozdTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.BankActivityCoding.Debit_TafsilGuid_KasrKarmozd);

                        //Tolid
                        ucTolidExportMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.TolidCoding.TolidExportMoeinGuid);
                        // TolidCoding properties carry no Debit_/Credit_ prefix; the level is
                        // given only by the Moein/Tafsil part of each name.
                        ucTolidExportTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.TolidCoding.TolidExportTafsilGuid);
                        ucTolidMavadMoein.Init(ContextGuid, ENHesabLevel.Moein, LocalSetting.CodeSetting.TolidCoding.TolidMavadMoeinGuid);
                        ucTolidMavadTafsil.Init(ContextGuid, ENHesabLevel.Tafsil, LocalSetting.CodeSetting.TolidCoding.TolidMavadTafsilGuid);
                    }
                    catch (Exception e) {
                        // Logs with an empty message and rethrows. This exception is raised on the
                        // UI thread and does not reach the task returned by LoadDataAsync.
                        Log.Error(e, "");
                        throw;
                    }
                }));
            }
            catch (Exception e) {
                // Catches failures in the handle wait or in posting the delegate, for example if
                // the handle is destroyed between the check and BeginInvoke. The exception is
                // logged and rethrown, so the task returned to the caller faults.
                Log.Error(e, "");
                throw;
            }
        }
        #endregion
       
        #endregion

    }
}
