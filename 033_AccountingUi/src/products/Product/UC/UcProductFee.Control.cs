/*
 * A WinForms user control that shows and edits the pricing metadata of one product: base currency,
 * its quantity, fee and profit with their calculation types, and carat. InitAsync stores the
 * context and product, gives the product default metadata if it has none, and starts two
 * background loads that fill the currency and fee-type combo boxes. Each load, and InitAsync
 * itself, waits until the parent form has a window handle and then fills the controls through
 * BeginInvoke. Combo handlers write a choice back into Product.DecimalMetaData only when that
 * combo has focus, so selections made while loading never overwrite stored values. Text box
 * amounts are not written back here; callers read them through Fee, Profit and DecimalQuantiry.
 */
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom.Forms;
using PacketParser;
using PacketParser.BusinessLayer.Models.Gold;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Settings;
using FormCustom;


namespace AccountingUi.Products.Product.UC
{
    public partial class UcProductFee : UserControl, IHasContext
    {

        #region Constructor

        public UcProductFee()
        {
            InitializeComponent();
            // Runs after InitializeComponent so that every designer-created label and control
            // already exists when its text is translated.
            FormCustom.ControlUtilities.Transelate(this);
            
        }

        #endregion

        #region Properties
        /// <summary>
        /// Set only by InitAsync. Both Cache and the currency lookup depend on it, so it must be
        /// assigned before either is used.
        /// </summary>
        public string ContextGuid { get; private set; }
        public ProductBusiness Product { get; private set; }
        /// <summary>
        /// Looks the cache up again on every access, using whatever ContextGuid currently holds.
        /// </summary>
        public ClsCache Cache => ClsCache.GetCache(ContextGuid);
        #endregion

        #region Properties
        /// <summary>
        /// Reports focus when any one of the seven editors has it, not only the control itself.
        /// </summary>
        public override bool Focused => txtDecimalQuantity.Focused || txtFee.Focused || txtProfit.Focused || cmbCarat.Focused
                                        || cmbDecimal.Focused || cmbFeeType.Focused || cmbProfitType.Focused;

        /// <summary>
        /// Reads the quantity text directly on each access and does no formatting of its own.
        /// </summary>
        public decimal DecimalQuantiry => txtDecimalQuantity.Text.ParseToDecimal();
        /// <summary>
        /// Turns the fee text into a number according to the selected fee type. With no type
        /// selected, or type None, the result is 0 whatever the text box holds.
        /// </summary>
        public decimal Fee
        {
            get
            {
                if (CurrentFeeType == null)
                    return 0;

                if (CurrentFeeType.Type == EnFeeType.None)
                    return 0;

                // A percent value passes a fixed 3 as the digit count, whereas price types use the
                // configured DigitAfterPoint.
                if (CurrentFeeType.Type == EnFeeType.Percent)
                    return txtFee.Text.ParseToDecimal(0, 3);

                return txtFee.Text.ParseToDecimal(digitAfterPoint: Cache.MultiLanguageConfig.DigitAfterPoint);
            }
        }
        /// <summary>
        /// Works the same way as Fee, but uses the profit text box and the selected profit type.
        /// </summary>
        public decimal Profit
        {
            get
            {
                if (CurrentProfitType == null)
                    return 0;

                if (CurrentProfitType.Type == EnFeeType.None)
                    return 0;

                if (CurrentProfitType.Type == EnFeeType.Percent)
                    return txtProfit.Text.ParseToDecimal(0, 3);

                return txtProfit.Text.ParseToDecimal(digitAfterPoint: Cache.MultiLanguageConfig.DigitAfterPoint);
            }
        }
        /// <summary>
        /// Assigned by the binding-source CurrentChanged handlers. It stays null until the fee-type
        /// list has been bound.
        /// </summary>
        public FeeTypeForDisplay CurrentFeeType { get; private set; }
        public FeeTypeForDisplay CurrentProfitType { get; private set; }

        /// <summary>
        /// Hides the base ForeColor. Setting it recolours every label and editor in the control,
        /// while reading it returns only the quantity box's colour.
        /// </summary>
        public new Color ForeColor
        {
            get => txtDecimalQuantity.ForeColor;
            set
            {
                try
                {
                    label4.ForeColor = label5.ForeColor = label6.ForeColor = label2.ForeColor = label7.ForeColor = value;
                    lblFeeTitle.ForeColor = lblProfitTitle.ForeColor = value;
                    txtDecimalQuantity.ForeColor = txtFee.ForeColor = txtProfit.ForeColor = value;
                    cmbCarat.ForeColor = cmbDecimal.ForeColor = cmbFeeType.ForeColor = cmbProfitType.ForeColor = value;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
            }
        }

        #endregion

        #region Load Data

        /// <summary>
        /// Entry point that the owner must await after the control is placed on a form. A null
        /// product is stored as it is and then nothing is loaded. The two list loads are started
        /// without being awaited, so they may finish before or after the text boxes are filled.
        /// </summary>
        public async Task InitAsync(string contextGuid, ProductBusiness prd, CancellationToken token = default)
        {
            try
            {
                ContextGuid = contextGuid;
                Product = prd;

                if (Product == null)
                    return;

                // Only a product that has no metadata gets these defaults: carat 18, with percent
                // fee and percent profit. Existing metadata is left as it is.
                Product.DecimalMetaData ??= new()
                { Carat = 18, FeeType = EnFeeType.Percent, ProfitType = EnFeeType.Percent };


                #region Load Data

                // Each load catches and logs its own exceptions, because nothing observes these
                // fire-and-forget tasks.
                _ = Task.Run(() => LoadDecimalDataAsync(token));
                _ = Task.Run(() => LoadFeeTypeAsync(token));

                #endregion

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // BeginInvoke needs a window handle, so this polls every 100 ms until the form has
                // one. FindForm() is dereferenced, so the control must already be on a form.
                while (FindForm().IsHandleCreated == false)
                {
                    await Task.Delay(100);

                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // Queues the text-box fill on the UI thread. Disposal and cancellation are checked
                // again because the control may have closed while the delegate waited in the
                // queue.
                this.BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        // A percent value is shown with '/' as its decimal separator, so a fee of
                        // 2.5 appears as "2/5". Price types use NpToString. Type None leaves the
                        // text box unchanged.
                        switch (Product.DecimalMetaData.FeeType)
                        {
                            case EnFeeType.Percent:
                                {
                                    txtFee.Text = ((double)Product.DecimalMetaData.Fee).ToString().Replace(".", "/");
                                    break;
                                }
                            case EnFeeType.FixedPrice:
                            case EnFeeType.VariablePrice:
                                {
                                    txtFee.Text = Product.DecimalMetaData.Fee.NpToString();
                                    break;
                                }
                        }

                        switch (Product.DecimalMetaData.ProfitType)
                        {
                            case EnFeeType.Percent:
                                {
                                    txtProfit.Text = ((double)Product.DecimalMetaData.Profit).ToString().Replace(".", "/");
                                    break;
                                }
                            case EnFeeType.FixedPrice:
                            case EnFeeType.VariablePrice:
                                {
                                    txtProfit.Text = Product.DecimalMetaData.Profit.NpToString();
                                    break;
                                }
                        }

                        cmbCarat.Text = Product.DecimalMetaData.Carat.ToString();
                        txtDecimalQuantity.Text = ((double)Product.DecimalMetaData.DecimalQuantity).ToString().Replace(".", "/");
                        // Type combos, carat, fee and profit can be edited only for gold products.
                        // The currency combo and the quantity box are left enabled for every kind.
                        cmbFeeType.Enabled = cmbProfitType.Enabled = cmbCarat.Enabled = Product.Kind == EnProductKind.Gold;
                        txtFee.Enabled = txtProfit.Enabled = Product.Kind == EnProductKind.Gold;
                    }
                    catch (OperationCanceledException) { }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Load ارز ها
        /// </summary>
        private async Task LoadDecimalDataAsync(CancellationToken token)
        {
            try
            {
                // The second argument to GetAllAsync is passed as true.
                var decimalList = await DecimalBusiness.GetAllAsync(ContextGuid, true, token: token);

                var tempList = decimalList?.ToList();

                // A null result becomes an empty list, so the placeholder entry below is always
                // present.
                tempList ??= new();
                // Adds a placeholder entry with Guid.Empty so the user can choose no currency.
                // After sorting by name it sits among the real entries rather than first.
                tempList.Add(new DecimalBusiness(ContextGuid)
                {
                    Guid = Guid.Empty,
                    Name = PacketParser.Utilities.GetTranslate("[انتخاب نشده]")
                });

                // مرتب سازی
                tempList = tempList?.OrderBy(q => q.Name)
                       .ToList();

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                while (FindForm().IsHandleCreated == false)
                {
                    await Task.Delay(100);

                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                this.BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        // Binding the list raises CurrentChanged. The handler ignores it because
                        // cmbDecimal does not have focus, so the stored currency is kept.
                        DecimalBindingSource.DataSource = tempList?.ToSortableBindingList(token);

                        // Checks decimalList rather than tempList, because tempList always holds
                        // the placeholder. A stored Guid is selected only when the fetched list
                        // has real entries.
                        if ((Product.DecimalMetaData.DecimalGuid ?? Guid.Empty) != Guid.Empty && decimalList?.Any() == true)
                            cmbDecimal.SelectedValue = Product.DecimalMetaData.DecimalGuid.Value;
                    }
                    catch (OperationCanceledException) { }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        private async Task LoadFeeTypeAsync(CancellationToken token)
        {
            try
            {
                // Builds one display item for each EnFeeType value except None, so None can never
                // be chosen in either combo.
                var listFeeType = new List<FeeTypeForDisplay>();
                foreach (EnFeeType item in Enum.GetValues(typeof(EnFeeType)))
                {
                    if (item == EnFeeType.None)
                        continue;

                    listFeeType.Add(new(item));
                }

                while (FindForm().IsHandleCreated == false)
                {
                    await Task.Delay(100);

                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                this.BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        // The fee and profit binding sources each get the result of a separate
                        // ToSortableBindingList call, so the two combos keep their own current
                        // item.
                        FeeTypeBindingSource.DataSource = listFeeType?.ToSortableBindingList(token);
                        ProfitTypeBindingSource.DataSource = listFeeType?.ToSortableBindingList(token);

                        // Setting SelectedValue moves the binding source and fires CurrentChanged.
                        // That updates CurrentFeeType and the title label but leaves the product
                        // alone, because the combo is not focused.
                        if (Product.DecimalMetaData != null && Product.DecimalMetaData.FeeType != EnFeeType.None)
                            cmbFeeType.SelectedValue = Product.DecimalMetaData.FeeType;
                        if (Product.DecimalMetaData != null && Product.DecimalMetaData.ProfitType != EnFeeType.None)
                            cmbProfitType.SelectedValue = Product.DecimalMetaData.ProfitType;
                    }
                    catch (OperationCanceledException) { }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion

        #region Event Handler

        /// <summary>
        /// Shared Leave handler for the fee, profit and quantity boxes. It restores the unfocused
        /// colour and normalises the text for the current type.
        /// </summary>
        private void txtFeePercent_Leave(object sender, EventArgs e)
        {
            try
            {
                var txt = sender as TextBox;
                if (txt == null)
                    return;

                txt.BackColor = ApllicationSettings.APPSettings.TXTColorLosetFocuse;

                // When txtFee loses focus before any fee type is bound, this test fails and the
                // else branch below runs, which just swaps '.' for '/'.
                if (txt.Name == txtFee.Name && CurrentFeeType != null)
                {
                    switch (CurrentFeeType.Type)
                    {
                        case EnFeeType.Percent:
                            {
                                txt.Text = txt.Text.Replace(".", "/");
                                break;
                            }
                        case EnFeeType.FixedPrice:
                        case EnFeeType.VariablePrice:
                            {
                                // Price types are re-parsed with the configured digit count and
                                // written back through NpToString. Type None leaves the text as
                                // typed.
                                txt.Text = txt.Text.ParseToDecimal(0, Cache.MultiLanguageConfig.DigitAfterPoint).NpToString();
                                break;
                            }
                    }
                }
                else if (txt.Name == txtProfit.Name && CurrentProfitType != null)
                {
                    switch (CurrentProfitType.Type)
                    {
                        case EnFeeType.Percent:
                            {
                                txt.Text = txt.Text.Replace(".", "/");
                                break;
                            }
                        case EnFeeType.FixedPrice:
                        case EnFeeType.VariablePrice:
                            {
                                txt.Text = txt.Text.ParseToDecimal(0, Cache.MultiLanguageConfig.DigitAfterPoint).NpToString();
                                break;
                            }
                    }
                }
                else
                {
                    // Reached for txtDecimalQuantity, and for fee or profit while their type is
                    // still null. The quantity is always kept in the '/' form.
                    txt.Text = txt.Text.Replace(".", "/");
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Gives the focused text box the focused background colour. The Leave handler switches it
        /// back.
        /// </summary>
        private void txtFeePercent_Enter(object sender, EventArgs e)
        {
            try
            {
                var txt = sender as TextBox;
                if (txt == null)
                    return;

                txt.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocusedV6;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        private void txtFeePercent_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Wired to every combo and text box, so Enter moves focus to the next control in
                // tab order.
                if (e.KeyCode == Keys.Enter)
                    SendKeys.Send("{Tab}");
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void ProfitTypeBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                // The cast gives null if the list holds no current item. The Type access below
                // then throws, and the exception is logged.
                CurrentProfitType = (FeeTypeForDisplay)ProfitTypeBindingSource.Current;

                switch (CurrentProfitType.Type)
                {
                    case EnFeeType.Percent:
                        {
                            lblProfitTitle.Text = PacketParser.Utilities.GetTranslate("درصد سود فروشنده:");
                            break;
                        }
                    case EnFeeType.FixedPrice:
                    case EnFeeType.VariablePrice:
                        {
                            lblProfitTitle.Text = PacketParser.Utilities.GetTranslate("مبلغ سود فروشنده:");
                            break;
                        }
                    // For type None the label is left alone and the product is not updated.
                    default:
                        return;
                }

                // Only a change the user makes while the combo has focus is saved. Changes raised
                // by binding or by setting SelectedValue during load stop here.
                if (cmbProfitType.Focused == false)
                    return;

                Product.DecimalMetaData.ProfitType = CurrentProfitType.Type;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        private void FeeTypeBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                CurrentFeeType = (FeeTypeForDisplay)FeeTypeBindingSource.Current;
                switch (CurrentFeeType.Type)
                {
                    case EnFeeType.Percent:
                        {
                            lblFeeTitle.Text = PacketParser.Utilities.GetTranslate("درصد اجرت ساخت:");
                            break;
                        }
                    case EnFeeType.FixedPrice:
                    case EnFeeType.VariablePrice:
                        {
                            lblFeeTitle.Text = PacketParser.Utilities.GetTranslate("مبلغ اجرت ساخت:");
                            break;
                        }
                    default:
                        return;
                }

                // Same focus guard as for profit, so loading never overwrites the stored fee type.
                if (cmbFeeType.Focused == false)
                    return;

                Product.DecimalMetaData.FeeType = CurrentFeeType.Type;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Checked on every keystroke in the fee and profit boxes. For example, typing "150" in
        /// percent mode passes at "15", but at "150" shows the message and resets the text to "0"
        /// with it selected.
        /// </summary>
        private void txtFeePercent_TextChanged(object sender, EventArgs e)
        {
            try
            {
                var txt = sender as TextBox;
                if (txt == null)
                    return;

                // The limit applies only to percent types. Fixed and variable prices have no upper
                // bound here.
                if (txt.Name == txtFee.Name && CurrentFeeType != null && CurrentFeeType.Type == EnFeeType.Percent
                    && txt.Text.ParseToDecimal() > 100)
                {
                    this.ShowMessage(PacketParser.Utilities.GetTranslate("درصد اجرت ساخت نمی تواند از 100 بزرگتر باشد"));
                    // Assigning the text raises this handler again, and it passes because 0 is not
                    // over 100.
                    txt.Text = "0";
                    txt.SelectAll();
                }
                else if (txt.Name == txtProfit.Name && CurrentProfitType != null && CurrentProfitType.Type == EnFeeType.Percent
                    && txt.Text.ParseToDecimal() > 100)
                {
                    this.ShowMessage(PacketParser.Utilities.GetTranslate("درصد سود فروشنده نمی تواند از 100 بزرگتر باشد"));
                    txt.Text = "0";
                    txt.SelectAll();
                }

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

        }

        private void DecimalBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                if (cmbDecimal.Focused == false)
                    return;

                // Choosing the placeholder stores Guid.Empty rather than null. Loading later
                // treats Guid.Empty the same as no currency.
                Product.DecimalMetaData.DecimalGuid = cmbDecimal.SelectedValue == null ? null : (Guid?)cmbDecimal.SelectedValue;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        private void cmbCarat_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Ignores selection changes that are not made by the user in the focused combo.
                if (cmbCarat.Focused == false)
                    return;

                // The combo text is parsed as an integer, so a value typed by hand is saved the
                // same way as one picked from the list.
                Product.DecimalMetaData.Carat = cmbCarat.Text.ParseToInt();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion
    }
}
