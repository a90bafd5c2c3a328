/*
 * Builds a receipt editor in code, with each field preloaded from CLSRes. The customer and product
 * lists are fetched on Load, so until then neither combo box has a data source. Because of that, a
 * customer given earlier through SetCustomerGuidAsync is held in _customerGuid and selected once
 * the lists arrive. OkAsync requires a customer, copies every field back into CLSRes, and saves
 * only when _saveOnOk is true. When saving, a receipt with ID2 of 0 first gets the next number.
 * The form closes with OK only when every step succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using Item = AccountingUi.UC.ListPickItem;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.Resid
{
    /// <summary>
    /// One receipt (رسید) of an item brought in by a customer: the customer, the item with its model, colour and
    /// serial, the problems reported, what is asked for, the advance paid, the estimated cost, the delivery date and
    /// a description. OK writes the screen into CLSRes and, unless the caller saves it itself (saveOnOk false, as the
    /// group receipt window does), saves it.
    /// </summary>
    public class frmResidNew : AccountingBaseForm
    {
        /// <summary>
        /// When false, OK fills CLSRes and closes without saving or numbering the receipt.
        /// </summary>
        private readonly bool _saveOnOk;
        private readonly ComboBox CMBCustomer;
        private readonly ComboBox CMBProduct;
        private readonly TextBox TXTModel, TXTColor, TXTSerial, TXTProblems, TXTDarkhast, TXTDescription;
        private readonly NumericUpDown NUDBeyane, NUDPrice;
        private readonly DateTimePicker DTPDate2;
        /// <summary>
        /// Holds the chosen customer until the customer combo has items; null means no customer.
        /// </summary>
        private Guid? _customerGuid;

        public frmResidNew(string contextGuid, ResidBusiness resid, IMenuAccess menu, bool saveOnOk = true) : base(contextGuid)
        {
            // A null receipt starts a new one tied to this context.
            CLSRes = resid ?? new ResidBusiness(contextGuid);
            Access = menu;
            _saveOnOk = saveOnOk;
            _customerGuid = CLSRes.TafsilGuid;

            ListFormParts.SetDialogLook(this, "رسید", 520, 470, clientArea: true);
            var table = ListFormParts.NewFieldTable(130);
            table.Padding = new Padding(8);
            CMBCustomer = NewCombo();
            CMBProduct = NewCombo();
            TXTModel = new TextBox { Dock = DockStyle.Fill, Text = CLSRes.PrdModel };
            TXTColor = new TextBox { Dock = DockStyle.Fill, Text = CLSRes.PrdColor };
            TXTSerial = new TextBox { Dock = DockStyle.Fill, Text = CLSRes.PrdSerial };
            TXTProblems = new TextBox { Dock = DockStyle.Fill, Multiline = true, Height = 50, Text = CLSRes.Problems };
            TXTDarkhast = new TextBox { Dock = DockStyle.Fill, Multiline = true, Height = 50, Text = CLSRes.Darkhast };
            NUDBeyane = NewAmount(CLSRes.Beyane);
            NUDPrice = NewAmount(CLSRes.Price);
            // An unset Date2, such as DateTime.MinValue, is below the picker's minimum and would
            // make setting Value throw, so the current time is shown instead.
            DTPDate2 = new DateTimePicker { Dock = DockStyle.Fill, Value = CLSRes.Date2 < DateTimePicker.MinimumDateTime ? DateTime.Now : CLSRes.Date2 };
            TXTDescription = new TextBox { Dock = DockStyle.Fill, Text = CLSRes.Description };
            ListFormParts.AddRow(table, "مشتری", CMBCustomer);
            ListFormParts.AddRow(table, "کالا", CMBProduct);
            ListFormParts.AddRow(table, "مدل", TXTModel);
            ListFormParts.AddRow(table, "رنگ", TXTColor);
            ListFormParts.AddRow(table, "سریال", TXTSerial);
            ListFormParts.AddRow(table, "ایرادات", TXTProblems);
            ListFormParts.AddRow(table, "درخواست", TXTDarkhast);
            ListFormParts.AddRow(table, "بیعانه", NUDBeyane);
            ListFormParts.AddRow(table, "مبلغ", NUDPrice);
            ListFormParts.AddRow(table, "تاریخ تحویل", DTPDate2);
            ListFormParts.AddRow(table, "توضیحات", TXTDescription);

            ListFormParts.AddOkCancelBody(this, table, "تایید (F5)", OkAsync);
            // The lists are fetched only after the form is shown, which is why
            // CMBCustomer.DataSource can still be null in SetCustomerGuidAsync.
            Load += async (s, e) => await LoadListsAsync();
        }

        public IMenuAccess Access { get; }

        /// <summary>The receipt this window edits; holds the screen's values once OK is pressed.</summary>
        public ResidBusiness CLSRes { get; }

        /// <summary>
        /// Id2 and DateM read and write CLSRes directly, so values set before OK are kept in what
        /// OkAsync saves.
        /// </summary>
        public long Id2
        {
            get => CLSRes.ID2;
            set => CLSRes.ID2 = value;
        }

        public DateTime DateM
        {
            get => CLSRes.DateM;
            set => CLSRes.DateM = value;
        }

        /// <summary>Sets the customer (a tafsil of a person) the receipt is for.</summary>
        public async Task SetCustomerGuidAsync(Guid value)
        {
            // Guid.Empty clears the customer; it is stored as null in _customerGuid and passed to
            // CLSRes that way.
            _customerGuid = value == Guid.Empty ? (Guid?)null : value;
            await CLSRes.SetTafsilGuidAsync(_customerGuid, EnSystem.Accounting);
            // Before the lists load, only _customerGuid is updated, and LoadListsAsync selects
            // that customer afterwards.
            if (CMBCustomer.DataSource != null)
                CMBCustomer.SelectedValue = _customerGuid ?? Guid.Empty;
        }

        private async Task LoadListsAsync()
        {
            try
            {
                // Only tafsils whose HesabType is Customers are offered, and a null result becomes
                // an empty list.
                var customers = (await TafsilBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting,
                    new TafsilFilter { HesabType = HesabType.Customers }))?.ToList() ?? new List<TafsilBusiness>();
                var products = (await ProductCompactBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting))?.ToList()
                               ?? new List<ProductCompactBusiness>();
                // The form may have closed while the lists were fetched, so the combos are not
                // touched.
                if (IsDisposed)
                    return;
                CMBCustomer.DataSource = customers.OrderBy(q => q.Name).Select(q => new Item(q.Guid, q.Name)).ToList();
                CMBCustomer.SelectedValue = _customerGuid ?? Guid.Empty;
                CMBProduct.DataSource = products.OrderBy(q => q.Name).Select(q => new Item(q.Guid, q.Name)).ToList();
                // The product comes from CLSRes, and a null product guid is passed to the combo as
                // Guid.Empty.
                CMBProduct.SelectedValue = CLSRes.GetPrdGuid() ?? Guid.Empty;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task OkAsync()
        {
            try
            {
                // A null or non-Guid SelectedValue counts as no customer, so the message is shown
                // and the form stays open.
                var customerGuid = CMBCustomer.SelectedValue is Guid c ? c : Guid.Empty;
                if (customerGuid == Guid.Empty)
                {
                    MessageBox.Show(this, PacketParser.Utilities.GetTranslate("مشتری را انتخاب کنید"));
                    return;
                }
                await CLSRes.SetTafsilGuidAsync(customerGuid, EnSystem.Accounting);
                // With no product chosen, null is passed, which sets no product rather than
                // Guid.Empty.
                await CLSRes.SetPrdGuidAsync(CMBProduct.SelectedValue is Guid p ? p : (Guid?)null, EnSystem.Accounting);
                CLSRes.PrdModel = TXTModel.Text.Trim();
                CLSRes.PrdColor = TXTColor.Text.Trim();
                CLSRes.PrdSerial = TXTSerial.Text.Trim();
                CLSRes.Problems = TXTProblems.Text.Trim();
                CLSRes.Darkhast = TXTDarkhast.Text.Trim();
                // Both amounts are at least 0, because NewAmount raises negative starting values
                // to 0.
                CLSRes.Beyane = NUDBeyane.Value;
                CLSRes.Price = NUDPrice.Value;
                CLSRes.Date2 = DTPDate2.Value;
                CLSRes.Description = TXTDescription.Text.Trim();
                if (_saveOnOk)
                {
                    // Only a new receipt, one with ID2 of 0, is given the next number; an existing
                    // number is kept.
                    if (CLSRes.ID2 == 0)
                        CLSRes.ID2 = await ResidBusiness.NextId2Async(ContextGuid);
                    var res = await CLSRes.SaveAsync();
                    // A failed save shows its message and leaves the form open, with CLSRes
                    // already holding the edited values.
                    if (res.HasError)
                    {
                        MessageBox.Show(this, res.ErrorMessage);
                        return;
                    }
                }
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // Any exception is logged and the form stays open without a dialog result.
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Items are shown by Name and valued by Guid, so SelectedValue is the chosen item's Guid.
        /// Auto-complete suggests names from the loaded list.
        /// </summary>
        private static ComboBox NewCombo() => new ComboBox
        {
            Dock = DockStyle.Fill,
            DisplayMember = nameof(Item.Name),
            ValueMember = nameof(Item.Guid),
            AutoCompleteMode = AutoCompleteMode.SuggestAppend,
            AutoCompleteSource = AutoCompleteSource.ListItems
        };

        /// <summary>
        /// NumericUpDown's Minimum defaults to 0, so a negative value would throw when assigned.
        /// Math.Max turns, for example, -500 into 0, and 0 is then written back on OK.
        /// </summary>
        private static NumericUpDown NewAmount(decimal value) => new NumericUpDown
        {
            Dock = DockStyle.Fill,
            Maximum = decimal.MaxValue,
            ThousandsSeparator = true,
            Value = Math.Max(0, value)
        };
    }
}
