/*
 * Lists orders between two dates in a grid, narrowed by an optional document type, person,
 * customer number and search text, and lets a modal caller pick rows. The constructor builds the
 * filter bar, grid and OK bar in code. OnLoad and the show button both run LoadDataAsync, which
 * builds an OrderFilter from the current control values and rebinds the grid to Row wrappers,
 * newest first. Choose maps the selected rows back to their OrderReportBusiness items and closes
 * with OK only when the window is modal and at least one row is selected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business;
using FormCustom.Cache;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.Report.Filter_Forms
{
    /// <summary>
    /// The invoices report (گزارش صورت حساب ها): the orders between two dates, of one document type where one is given
    /// and of one person where showTafsil gives one, narrowed by the search box (OrderBusiness.GetAllAsync, only what
    /// the current cashier may see). Opened as a dialog, OK (Enter, or a double click) closes it with the chosen rows
    /// in SelectedItems. hiddenControls names filter controls to hide (ucOrderType1: the document type).
    /// </summary>
    public class FRMFilterFactor : CacheBaseForm
    {
        private readonly Document _document;
        private readonly Guid _tafsilGuid;
        private readonly long _tafsilcode;
        private readonly DataGridView DGrid;
        private readonly DateTimePicker DTPFrom;
        private readonly DateTimePicker DTPTo;
        private readonly ComboBox ucOrderType1;
        private readonly TextBox TXTSearch;

        public IMenuAccess Access { get; private set; }

        /// <summary>The rows chosen when the window closed with OK.</summary>
        public List<OrderReportBusiness> SelectedItems { get; private set; }

        /// <param name="tafsilcode">the person's number the order's customer mobile must match (0: any).</param>
        public FRMFilterFactor(string contextGuid, IMenuAccess access = null, bool showTafsil = false, Guid tafsilGuid = default,
            bool showTafsilnumber = false, Document document = Document.None, string[] hiddenControls = null, long tafsilcode = 0)
            : base(contextGuid)
        {
            Access = access;
            _document = document;
            // When showTafsil is false, any tafsilGuid passed is dropped. Guid.Empty later becomes
            // a null TafsilGuid, so no person narrows the filter.
            _tafsilGuid = showTafsil ? tafsilGuid : Guid.Empty;
            // In the same way, the number becomes 0 unless showTafsilnumber is true.
            _tafsilcode = showTafsilnumber ? tafsilcode : 0;

            var filter = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            DTPFrom = new DateTimePicker { Width = 120, Value = DateTime.Today.AddMonths(-1) };
            DTPTo = new DateTimePicker { Width = 120, Value = DateTime.Today };
            ucOrderType1 = new ComboBox { Name = nameof(ucOrderType1), DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 };
            ucOrderType1.Items.Add(PacketParser.Utilities.GetTranslate("همه"));
            // Enum.GetValues can yield one value several times when names share a number. Distinct
            // keeps each value once after the "all" entry.
            foreach (var type in Enum.GetValues(typeof(Document)).Cast<Document>().Where(q => q != Document.None).Distinct())
                ucOrderType1.Items.Add(type);
            // Item 0 is the translated "all" string, not a Document, so with Document.None no type
            // is applied when loading.
            ucOrderType1.SelectedItem = document == Document.None ? ucOrderType1.Items[0] : document;
            // A type given by the caller locks the combo, so the user cannot switch to another
            // type.
            ucOrderType1.Enabled = document == Document.None;
            TXTSearch = new TextBox { Width = 160 };
            var btnShow = ListFormParts.NewButton("نمایش");
            btnShow.Click += async (s, e) => await LoadDataAsync();
            filter.Controls.AddRange(new Control[] { DTPFrom, DTPTo, ucOrderType1, TXTSearch, btnShow });

            DGrid = ListFormParts.NewGrid(false);
            DGrid.MultiSelect = true;
            DGrid.AddBoundColumn(nameof(Row.Id2), "شماره");
            DGrid.AddBoundColumn(nameof(Row.DateSh), "تاریخ");
            DGrid.AddBoundColumn(nameof(Row.Type), "نوع");
            DGrid.AddBoundColumn(nameof(Row.Customer), "طرف حساب");
            DGrid.AddBoundColumn(nameof(Row.Sum), "مبلغ");
            DGrid.AddBoundColumn(nameof(Row.Description), "توضیحات");
            DGrid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) Choose(); };
            var buttons = ListFormParts.NewButtonBar();
            var btnOk = ListFormParts.NewButton("تایید");
            btnOk.Click += (s, e) => Choose();
            buttons.Controls.Add(btnOk);
            Controls.Add(DGrid);
            Controls.Add(filter);
            Controls.Add(buttons);
            // Each name is searched through nested containers too, so ucOrderType1 is found inside
            // the filter panel. Names that match no control are ignored.
            foreach (var name in hiddenControls ?? new string[0])
                foreach (var control in Controls.Find(name, true))
                    control.Visible = false;

            ListFormParts.SetLook(this, "گزارش صورت حساب ها", 900, 520);
            KeyDown += (s, e) =>
            {
                // Enter picks rows only while the grid has focus, so pressing Enter elsewhere does
                // not close the dialog.
                if (e.KeyCode == Keys.Enter && DGrid.Focused)
                {
                    e.Handled = true;
                    Choose();
                }
                else if (e.KeyCode == Keys.Escape)
                    Close();
            };
        }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            await LoadDataAsync();
        }

        private async Task LoadDataAsync()
        {
            try
            {
                // DateTo is the start of the day after the chosen end date. For example, an end of
                // the 12th becomes the 13th at 00:00, so times during the 12th fall before it.
                var filter = new OrderFilter
                {
                    DateFrom = DTPFrom.Value.Date,
                    DateTo = DTPTo.Value.Date.AddDays(1),
                    Search = TXTSearch.Text ?? "",
                    TafsilGuid = _tafsilGuid == Guid.Empty ? (Guid?)null : _tafsilGuid,
                    CustomerMobileNumber = _tafsilcode
                };
                // Only a real Document selection sets FactorType. The "all" string leaves it
                // unset, so every type is listed.
                if (ucOrderType1.SelectedItem is Document type)
                    filter.FactorType = type;
                var list = await OrderBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting, filter, Token);
                // The await can finish after the window has closed. Binding is skipped then.
                if (IsDisposed)
                    return;
                // A null result binds an empty list, which gives an empty grid instead of an
                // exception.
                DGrid.DataSource = (list ?? Enumerable.Empty<OrderReportBusiness>())
                    .OrderByDescending(q => q.Date)
                    .Select(q => new Row
                    {
                        Item = q, Id2 = q.Id2, DateSh = q.DateSh, Type = PacketParser.Utilities.GetDisplay(q.FactorType),
                        Customer = q.CustomerFullName, Sum = q.TotalSum, Description = q.Description
                    })
                    .ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void Choose()
        {
            // Only a dialog hands rows back; the report opened from the menu stays open.
            if (!Modal)
                return;
            // Rows whose bound item is not a Row are filtered out by the null check.
            SelectedItems = DGrid.SelectedRows.Cast<DataGridViewRow>()
                .Select(r => (r.DataBoundItem as Row)?.Item)
                .Where(q => q != null)
                .ToList();
            // With nothing selected, the dialog stays open and SelectedItems is an empty list, not
            // null.
            if (SelectedItems.Count == 0)
                return;
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Row flattens an order into the bound columns and keeps the original item, so Choose can
        /// hand it back.
        /// </summary>
        private sealed class Row
        {
            public OrderReportBusiness Item { get; set; }
            public int Id2 { get; set; }
            public string DateSh { get; set; }
            public string Type { get; set; }
            public string Customer { get; set; }
            public decimal Sum { get; set; }
            public string Description { get; set; }
        }
    }
}
