/*
 * Lets the user edit a product's DecimalMetaData: a DecimalBusiness selection and its quantity, a
 * fee and a profit (each with its own type), and a carat. InitAsync stores the context and product
 * and fills in default metadata if there is none. It then starts two background loaders, one for
 * the DecimalBusiness list and one for the fee types. InitAsync and each loader wait for the
 * form's handle, then use BeginInvoke to fill controls on the UI thread. The change handlers write
 * a choice back to the metadata only while its combo box has focus, so values set by loading code
 * are not written back; the numeric values are read through the Fee, Profit and DecimalQuantiry
 * properties.
 */
using AccountingDal.Settings;
using AccountingDal.Settings.ApllicationSettings;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser;
using PacketParser.BusinessLayer.Models.Gold;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.MetaData;
using Serilog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Products.Product.UC
{
    public partial class UcProductFee : UserControl, IHasContext
    {
        /// <summary>
        /// Set by InitAsync and passed to DecimalBusiness.GetAllAsync and to the placeholder
        /// DecimalBusiness built in LoadDecimalDataAsync.
        /// </summary>
        public string ContextGuid { get; private set; }
        /// <summary>
        /// Holds null! until InitAsync assigns it; the change handlers dereference it, and any
        /// exception from a null value is caught and logged there.
        /// </summary>
        public ProductBusiness Product { get; private set; } = null!;

        /// <summary>
        /// Reports true when any of the seven editors has focus, not only when the UserControl
        /// itself does.
        /// </summary>
        public override bool Focused
        {
            get
            {
                return txtDecimalQuantity.Focused || txtFee.Focused || txtProfit.Focused || cmbCarat.Focused || cmbDecimal.Focused || cmbFeeType.Focused || cmbProfitType.Focused;
            }
        }

        /// <summary>
        /// Re-parsed from the text box on every read; nothing is cached.
        /// </summary>
        public decimal DecimalQuantiry
        {
            get
            {
                return txtDecimalQuantity.Text.ParseToDecimal(0, 3);
            }
        }
        /// <summary>
        /// Returns 0 when no fee type has been picked yet or the type is NONE. PERCENT parses with
        /// ParseToDecimal(0, 3); UnitPrice and TOTALPRICE parse with ParseToDecimal(0, 0).
        /// </summary>
        public decimal Fee
        {
            get
            {
                if (CurrentFeeType == null) return 0;
                if (CurrentFeeType.Type == EnFeeType.NONE) return 0;
                if (CurrentFeeType.Type == EnFeeType.PERCENT) return txtFee.Text.ParseToDecimal(0, 3);
                return txtFee.Text.ParseToDecimal(0, 0);
            }
        }
        /// <summary>
        /// Same rules as Fee, applied to txtProfit and CurrentProfitType.
        /// </summary>
        public decimal Profit
        {
            get
            {
                if (CurrentProfitType == null) return 0;
                if (CurrentProfitType.Type == EnFeeType.NONE) return 0;
                if (CurrentProfitType.Type == EnFeeType.PERCENT) return txtProfit.Text.ParseToDecimal(0, 3);
                return txtProfit.Text.ParseToDecimal(0, 0);
            }
        }

        /// <summary>
        /// Assigned only by the binding-source CurrentChanged handlers, so these stay null until
        /// LoadFeeTypeAsync binds its lists.
        /// </summary>
        public FeeTypeForDisplay? CurrentFeeType { get; private set; }
        public FeeTypeForDisplay? CurrentProfitType { get; private set; }

        /// <summary>
        /// Hides Control.ForeColor: the getter reads the quantity box, and the setter copies the
        /// color to every label, text box and combo box. The UserControl's own base ForeColor is
        /// left unchanged.
        /// </summary>
        public new Color ForeColor { get => txtDecimalQuantity.ForeColor; set { try { label2.ForeColor = label4.ForeColor = label5.ForeColor = label6.ForeColor = label7.ForeColor = lblFeeTitle.ForeColor = lblProfitTitle.ForeColor = txtDecimalQuantity.ForeColor = txtFee.ForeColor = txtProfit.ForeColor = cmbCarat.ForeColor = cmbDecimal.ForeColor = cmbFeeType.ForeColor = cmbProfitType.ForeColor = value; } catch (Exception ex) { Log.Error(ex, ""); } } }

        /// <summary>
        /// If prd is null, it returns right after storing it, leaving Product null and starting no
        /// loader.
        /// </summary>
        public async Task InitAsync(string contextGuid, ProductBusiness prd, CancellationToken token = default)
        {
            try
            {
                this.ContextGuid = contextGuid;
                Product = prd;
                if (Product == null)
                {
                    return;
                }

                // The ??= keeps existing metadata untouched; only a product without metadata gets
                // carat 18 and PERCENT for both the fee type and the profit type.
                Product.DecimalMetaData ??= new ProductDecimalMetaData()
                {
                    Carat = 18,
                    FeeType = EnFeeType.PERCENT,
                    ProfitType = EnFeeType.PERCENT,
                };
                // Fire-and-forget: each loader catches and logs its own errors, and may finish
                // before or after the BeginInvoke below runs.
                _ = Task.Run(() => LoadDecimalDataAsync(token));
                _ = Task.Run(() => LoadFeeTypeAsync(token));

                if (this.IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
                // Polls every 100 ms until the parent form has a handle, because BeginInvoke needs
                // a created handle. FindForm()! assumes the control sits on a form; otherwise the
                // exception is caught and logged.
                while (this.FindForm()!.IsHandleCreated == false)
                {
                    await Task.Delay(100);
                    if (this.IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                }
                if (this.IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
                // Marshals the text updates to the UI thread, then checks disposal and
                // cancellation again because either may change while the call is queued.
                this.BeginInvoke(() =>
                {
                    if (this.IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }


                    try
                    {
                        // NONE leaves the text as it is, and PERCENT shows the value as a double
                        // with dots replaced by slashes. The amount types use "N0", which gives
                        // group separators and no fraction digits in the current culture.
                        switch (this.Product.DecimalMetaData.FeeType)
                        {
                            case EnFeeType.NONE:
                                break;
                            case EnFeeType.PERCENT:
                                this.txtFee.Text = ((double)this.Product.DecimalMetaData.Fee).ToString().Replace(".", "/");
                                break;
                            case EnFeeType.UnitPrice:
                            case EnFeeType.TOTALPRICE:
                                this.txtFee.Text = this.Product.DecimalMetaData.Fee.ToString("N0");
                                break;
                        }
                        switch (this.Product.DecimalMetaData.ProfitType)
                        {
                            case EnFeeType.NONE:
                                break;
                            case EnFeeType.PERCENT:
                                this.txtProfit.Text = ((double)this.Product.DecimalMetaData.Profit).ToString().Replace(".", "/");
                                break;
                            case EnFeeType.UnitPrice:
                            case EnFeeType.TOTALPRICE:
                                this.txtProfit.Text = this.Product.DecimalMetaData.Profit.ToString("N0");
                                break;
                        }
                        // These assignments run while the combo box is not focused, so
                        // cmbCarat_SelectedValueChanged does not write the value back. cmbCarat is
                        // not a DropDownList, so a carat missing from the designer list still
                        // displays.
                        this.cmbCarat.Text = this.Product.DecimalMetaData.Carat.ToString();
                        this.txtDecimalQuantity.Text = ((double)this.Product.DecimalMetaData.DecimalQuantity).ToString().Replace(".", "/");

                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Loads all DecimalBusiness rows and adds a Guid.Empty placeholder. It sorts by name,
        /// binds on the UI thread and then reselects the stored DecimalGuid.
        /// </summary>
        private async Task LoadDecimalDataAsync(CancellationToken token)
        {
            try
            {
                var decimalList = await DecimalBusiness.GetAllAsync(this.ContextGuid, true, token);
                // A null result is treated as an empty list, so the placeholder is always added.
                List<DecimalBusiness>? tempList = decimalList?.ToList();
                if (tempList == null)
                {
                    tempList = new List<DecimalBusiness>();
                }
                // Guid.Empty is the placeholder's value through cmbDecimal's ValueMember "Guid".
                tempList.Add(new DecimalBusiness(ContextGuid)
                {
                    Guid = Guid.Empty,
                    Name = Utilities.GetTranslate("[انتخاب نشده]")
                });
                // The placeholder is sorted by its translated name like every other row, so it is
                // not necessarily first.
                tempList = tempList?.OrderBy(q => q.Name).ToList();


                if (this.IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
                while (this.FindForm()!.IsHandleCreated == false)
                {
                    await Task.Delay(100);
                    if (this.IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                }
                if (this.IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
                this.BeginInvoke(() =>
                {
                    if (this.IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                    try
                    {
                        // Replacing the DataSource moves the binding source's current item, but
                        // the DecimalBindingSource handler ignores it because cmbDecimal is not
                        // focused.
                        DecimalBindingSource.DataSource = tempList?.ToSortableBindingList(token);

                        // Reselects only when a non-empty DecimalGuid is stored and the fetched
                        // list had rows; otherwise the combo keeps whatever item binding made
                        // current.
                        if ((Product.DecimalMetaData.DecimalGuid ?? Guid.Empty) != Guid.Empty && decimalList?.Any() == true) { this.cmbDecimal.SelectedValue = Product.DecimalMetaData.DecimalGuid!.Value; }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Builds the type list from every EnFeeType value except NONE, so NONE cannot be picked in
        /// either combo box. Each combo box gets its own binding-list copy.
        /// </summary>
        private async Task LoadFeeTypeAsync(CancellationToken token)
        {
            try
            {
                var listFeeType = new List<FeeTypeForDisplay>();

                foreach (EnFeeType item in Enum.GetValues(typeof(EnFeeType)))
                {
                    if (item == EnFeeType.NONE) continue;
                    listFeeType.Add(new FeeTypeForDisplay(item));
                }

                while (this.FindForm()!.IsHandleCreated == false)
                {
                    await Task.Delay(100);
                    if (this.IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                }
                if (this.IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
                this.BeginInvoke(() =>
                {
                    if (this.IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                    try
                    {
                        FeeTypeBindingSource.DataSource = listFeeType?.ToSortableBindingList(token);
                        ProfitTypeBindingSource.DataSource = listFeeType?.ToSortableBindingList(token);
                        // A stored NONE is skipped because it is not in the list. CurrentFeeType
                        // or CurrentProfitType then reflects the bound current item while the
                        // metadata keeps NONE.
                        if (this.Product.DecimalMetaData != null && this.Product.DecimalMetaData.FeeType != EnFeeType.NONE)
                        {
                            this.cmbFeeType.SelectedValue = this.Product.DecimalMetaData.FeeType;
                        }
                        if (this.Product.DecimalMetaData != null && this.Product.DecimalMetaData.ProfitType != EnFeeType.NONE)
                        {
                            this.cmbProfitType.SelectedValue = this.Product.DecimalMetaData.ProfitType;
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        public UcProductFee()
        {
            InitializeComponent();
        }



        /// <summary>
        /// Restores the unfocused background, then normalizes the text. Percent fields get dots
        /// replaced by slashes, and amount fields are re-parsed and formatted with "N0". Any other
        /// box, or a fee or profit box whose type is still null, falls to the dot-to-slash branch.
        /// </summary>
        private void txtFeePercent_Leave(object sender, EventArgs e)
        {
            try
            {
                var obj = sender as TextBox;
                if (obj == null) return;
                obj.BackColor = ApllicationSettings.APPSettings.TXTColorLosetFocuse;

                if (obj.Name == txtFee.Name && this.CurrentFeeType != null)
                {
                    switch (this.CurrentFeeType.Type)
                    {
                        case EnFeeType.NONE:
                            break;
                        case EnFeeType.PERCENT:
                            obj.Text = obj.Text.Replace(".", "/");
                            break;
                        case EnFeeType.UnitPrice:
                        case EnFeeType.TOTALPRICE:
                            obj.Text = obj.Text.ParseToDecimal(0, 0).ToString("N0");
                            break;
                    }
                }
                else if (obj.Name == txtProfit.Name && this.CurrentProfitType != null)
                {
                    switch (this.CurrentProfitType.Type)
                    {
                        case EnFeeType.NONE:
                            break;
                        case EnFeeType.PERCENT:
                            obj.Text = obj.Text.Replace(".", "/");
                            break;
                        case EnFeeType.UnitPrice:
                        case EnFeeType.TOTALPRICE:
                            obj.Text = obj.Text.ParseToDecimal(0, 0).ToString("N0");
                            break;
                    }
                }
                else
                {
                    obj.Text = obj.Text.Replace(".", "/");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Shared Enter handler for the three text boxes; it only changes the background color.
        /// </summary>
        private void txtFeePercent_Enter(object sender, EventArgs e)
        {
            try
            {
                var obj = sender as TextBox;
                if (obj == null) return;

                obj.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocusedV6;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Enter acts as Tab, moving focus through the TabIndex order: cmbDecimal 0,
        /// txtDecimalQuantity 1, cmbFeeType 2, txtFee 3, cmbProfitType 4, txtProfit 5, cmbCarat 6.
        /// </summary>
        private void txtFeePercent_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Enter)
                {
                    System.Windows.Forms.SendKeys.Send("{TAB}");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Always updates CurrentProfitType and the caption; if Current is null, .Type throws and
        /// the catch logs it. The default case returns before any write. The metadata is written
        /// only while cmbProfitType has focus, so binding and the SelectedValue set in
        /// LoadFeeTypeAsync do not overwrite the stored type.
        /// </summary>
        private void ProfitTypeBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                CurrentProfitType = (FeeTypeForDisplay)ProfitTypeBindingSource.Current;
                switch (CurrentProfitType.Type)
                {
                    case EnFeeType.PERCENT:
                        lblProfitTitle.Text = Utilities.GetTranslate("درصد سود فروشنده:");
                        break;
                    case EnFeeType.UnitPrice:
                    case EnFeeType.TOTALPRICE:
                        lblProfitTitle.Text = Utilities.GetTranslate("مبلغ سود فروشنده:");
                        break;
                    default:
                        return;
                }
                if (this.cmbProfitType.Focused == false)//برای لود اولیه
                    return;
                this.Product.DecimalMetaData.ProfitType = CurrentProfitType.Type;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Mirrors the profit handler for the fee combo: it sets CurrentFeeType and lblFeeTitle,
        /// and writes FeeType only when the user changes cmbFeeType.
        /// </summary>
        private void FeeTypeBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                CurrentFeeType = (FeeTypeForDisplay)FeeTypeBindingSource.Current;
                switch (CurrentFeeType.Type)
                {
                    case EnFeeType.PERCENT:
                        lblFeeTitle.Text = Utilities.GetTranslate("درصد اجرت ساخت:");
                        break;
                    case EnFeeType.UnitPrice:
                    case EnFeeType.TOTALPRICE:
                        lblFeeTitle.Text = Utilities.GetTranslate("مبلغ اجرت ساخت:");
                        break;
                    default:
                        return;
                }
                if (this.cmbFeeType.Focused == false)//برای لود اولیه
                    return;
                this.Product.DecimalMetaData.FeeType = CurrentFeeType.Type;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// For a percent-type fee or profit, a value above 100 shows a message, resets the text to
        /// "0" and selects it. For example, typing "150" gives "0"; setting "0" raises TextChanged
        /// again, which passes the check. Amount types and the quantity box are not range-checked
        /// here.
        /// </summary>
        private void txtFeePercent_TextChanged(object sender, EventArgs e)
        {
            try
            {
                var obj = sender as TextBox;
                if (obj == null) return;
                if (obj.Name == txtFee.Name && this.CurrentFeeType != null && this.CurrentFeeType.Type == EnFeeType.PERCENT && obj.Text.ParseToDecimal(0, 3) > 100)
                {
                    this.ShowMessage(Utilities.GetTranslate("درصد اجرت ساخت نمی تواند از 100 بزرگتر باشد"), "پیغام سیستم");
                    obj.Text = "0";

                    obj.SelectAll();
                }
                else if (obj.Name == txtProfit.Name && this.CurrentProfitType != null && this.CurrentProfitType.Type == EnFeeType.PERCENT && obj.Text.ParseToDecimal(0, 3) > 100)
                {
                    this.ShowMessage(Utilities.GetTranslate("درصد سود فروشنده نمی تواند از 100 بزرگتر باشد"), "پیغام سیستم");
                    obj.Text = "0";

                    obj.SelectAll();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Writes only user changes. The placeholder stores Guid.Empty rather than null, because
        /// its SelectedValue is a Guid.
        /// </summary>
        private void DecimalBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.cmbDecimal.Focused == false)//برای لود اولیه
                    return;
                this.Product.DecimalMetaData.DecimalGuid = this.cmbDecimal.SelectedValue != null ? (Guid)this.cmbDecimal.SelectedValue : null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Parses the carat text to int and stores it only when the user changes the combo box;
        /// values set by loading code are ignored because the box is not focused.
        /// </summary>
        private void cmbCarat_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.cmbCarat.Focused == false)//برای لود اولیه
                    return;
                this.Product.DecimalMetaData.Carat = cmbCarat.Text.ParseToInt();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
