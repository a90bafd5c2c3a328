/*
 * Edits the ReceiptBusiness held in _receipt. LoadDataAsync runs on Load: it binds the guest combo
 * and the companion list to active customers and the room combo to active rooms, then copies the
 * receipt's values into the controls. AddRoomAsync and RemoveRoomAsync change _receipt's room
 * lines at once, and ShowDetails rebinds the grid and the total after each change. SaveAsync
 * copies the header fields back and rebuilds the companion list from the checked items. It then
 * sets the people count and saves, closing with OK only when no error came back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business;
using EntityCache.Business.Accounting.Bill;
using EntityCache.Business.Accounting.Hotel;
using FormCustom;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.MetaData.Hotel;
using PacketParser.Filters.Hotel;
using Serilog;

namespace AccountingUi.Hotel.Recipt
{
    /// <summary>
    /// A reception (reservation): number, date, guest, companions, description and discount, and the
    /// rooms taken (room, first night, nights, adults and children; the night and extra prices come
    /// from the room). Save stores it with its order through ReceiptBusiness.SaveAsync, which checks
    /// that the people in the rooms are the guest and the companions.
    /// </summary>
    public class frmReceipt : AccountingBaseForm
    {
        /// <summary>
        /// Never null after the constructor. Header fields reach it only in SaveAsync, but room
        /// lines are added to it as soon as they are entered.
        /// </summary>
        private readonly ReceiptBusiness _receipt;
        /// <summary>
        /// The upper limit is int.MaxValue, so the (int) casts on this value cannot overflow.
        /// </summary>
        private readonly NumericUpDown txtNumber = NewNumber(0, int.MaxValue);
        private readonly DateTimePicker dtDate = new DateTimePicker { Dock = DockStyle.Fill };
        private readonly ComboBox cmbGuest = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TextBox txtDescription = new TextBox { Dock = DockStyle.Fill };
        private readonly NumericUpDown txtDiscount = NewNumber(0, 999999999999);
        private readonly CheckedListBox lstCompanions = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
        private readonly ComboBox cmbRoom = new ComboBox { Width = 150, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly DateTimePicker dtStart = new DateTimePicker { Width = 120 };
        /// <summary>
        /// At least one night, so every added room line covers one night or more.
        /// </summary>
        private readonly NumericUpDown txtNights = new NumericUpDown { Width = 50, Minimum = 1, Maximum = 365 };
        /// <summary>
        /// Starts at one adult, since a room line usually has at least one person.
        /// </summary>
        private readonly NumericUpDown txtAdults = new NumericUpDown { Width = 50, Minimum = 0, Maximum = 50, Value = 1 };
        private readonly NumericUpDown txtChildren = new NumericUpDown { Width = 50, Minimum = 0, Maximum = 50 };
        private readonly DataGridView DGrid;
        private readonly Label lblTotal = new Label { Dock = DockStyle.Bottom, Height = 24 };
        /// <summary>
        /// The list box items are a copy of this list in the same order, and LoadDataAsync relies
        /// on that order to check companions by index.
        /// </summary>
        private List<Customer> _customers = new List<Customer>();

        /// <summary>A customer as the lists show it.</summary>
        private class Customer
        {
            public Guid Guid { get; set; }
            public string Title { get; set; }
        }

        public frmReceipt(string contextGuid, ReceiptBusiness receipt) : base(contextGuid)
        {
            // A null receipt is replaced by a new one, so the rest of the form never checks
            // _receipt for null.
            _receipt = receipt ?? new ReceiptBusiness(contextGuid);
            ListFormParts.SetLook(this, "پذیرش", 900, 650);
            var head = new TableLayoutPanel { Dock = DockStyle.Top, ColumnCount = 2, Height = 150 };
            head.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110));
            head.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            ListFormParts.AddRow(head, "شماره پذیرش", txtNumber);
            ListFormParts.AddRow(head, "تاریخ", dtDate);
            ListFormParts.AddRow(head, "مهمان", cmbGuest);
            ListFormParts.AddRow(head, "توضیحات", txtDescription);
            ListFormParts.AddRow(head, "تخفیف", txtDiscount);
            var roomBar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            var btnAddRoom = ListFormParts.NewButton("افزودن اتاق");
            btnAddRoom.Click += async (s, e) => await AddRoomAsync();
            // Each caption is translated and placed before its control in a right-to-left bar,
            // followed by the add button.
            foreach (var (caption, control) in new (string, Control)[]
                     { ("اتاق", cmbRoom), ("از تاریخ", dtStart), ("شب", txtNights), ("بزرگسال", txtAdults), ("کودک", txtChildren) })
            {
                roomBar.Controls.Add(new Label { Text = PacketParser.Utilities.GetTranslate(caption), AutoSize = true, Padding = new Padding(0, 6, 0, 0) });
                roomBar.Controls.Add(control);
            }
            roomBar.Controls.Add(btnAddRoom);
            DGrid = ListFormParts.NewGrid(false);
            DGrid.RowHeadersVisible = false;
            DGrid.AddBoundColumn(nameof(ReceiptDetailBusiness.RoomNumber), "اتاق");
            DGrid.AddBoundColumn(nameof(ReceiptDetailBusiness.StartDate), "از تاریخ");
            DGrid.AddBoundColumn(nameof(ReceiptDetailBusiness.EndDate), "تا تاریخ");
            DGrid.AddBoundColumn(nameof(ReceiptDetailBusiness.CountStateNight), "شب");
            DGrid.AddBoundColumn(nameof(ReceiptDetailBusiness.CountCustomer), "نفرات");
            DGrid.AddBoundColumn(nameof(ReceiptDetailBusiness.PricePerNight), "قیمت هر شب");
            DGrid.AddBoundColumn(nameof(ReceiptDetailBusiness.TotalPrice), "جمع");
            var companions = new GroupBox { Text = PacketParser.Utilities.GetTranslate("همراهان"), Dock = DockStyle.Left, Width = 250 };
            companions.Controls.Add(lstCompanions);
            var bar = ListFormParts.NewButtonBar();
            var btnSave = ListFormParts.NewButton("ذخیره");
            var btnRemoveRoom = ListFormParts.NewButton("حذف اتاق");
            var btnCancel = ListFormParts.NewButton("انصراف");
            btnSave.Click += async (s, e) => await SaveAsync();
            btnRemoveRoom.Click += async (s, e) => await RemoveRoomAsync();
            btnCancel.Click += (s, e) => Close();
            bar.Controls.AddRange(new Control[] { btnSave, btnRemoveRoom, btnCancel });
            txtDiscount.ValueChanged += (s, e) => ShowTotal();
            // The order of these adds matters for docking: WinForms docks the last-added control
            // first, so bar, head and roomBar claim their edges before the grid is laid out in
            // what is left.
            Controls.Add(DGrid);
            Controls.Add(companions);
            Controls.Add(lblTotal);
            Controls.Add(roomBar);
            Controls.Add(head);
            Controls.Add(bar);
            // Data is loaded on Load rather than in the constructor, so the bound lists exist
            // before SelectedValue and SetItemChecked are used.
            Load += async (s, e) => await LoadDataAsync();
        }

        private static NumericUpDown NewNumber(decimal min, decimal max)
            => new NumericUpDown { Dock = DockStyle.Fill, Minimum = min, Maximum = max, ThousandsSeparator = true };

        private async Task LoadDataAsync()
        {
            try
            {
                // A null customer list becomes empty. Each title reads as "code - name family",
                // ordered by code.
                _customers = (await CusCompactBusiness.GetAllAsync(ContextGuid, system, status: true) ?? Enumerable.Empty<CusCompactBusiness>())
                    .OrderBy(p => p.Code)
                    .Select(p => new Customer { Guid = p.Guid, Title = $"{p.Code} - {p.Name} {p.Family}" }).ToList();
                // The chained assignment gives the combo and the list box the same display member.
                cmbGuest.DisplayMember = lstCompanions.DisplayMember = nameof(Customer.Title);
                cmbGuest.ValueMember = nameof(Customer.Guid);
                cmbGuest.DataSource = _customers;
                // The list box gets its own copy because two controls bound to the same list share
                // one currency manager, and choosing the guest would then move the companion
                // selection too.
                lstCompanions.DataSource = _customers.ToList();
                // The room combo may end up with no items when the lookup returns null.
                // AddRoomAsync expects each item to be a PlacementReportsBusiness.
                var rooms = (await PlacementBusiness.GetAllAsync(ContextGuid, new RoomFilter { Status = true }))?.OrderBy(p => p.Number).ToList();
                cmbRoom.DisplayMember = "Number";
                cmbRoom.ValueMember = "Guid";
                cmbRoom.DataSource = rooms;

                // A receipt whose number is zero or less gets the next number now, so the user
                // sees it before saving.
                if (_receipt.Number <= 0)
                    _receipt.Number = await ReceiptBusiness.GetNextNumberReciptAsync(ContextGuid);
                txtNumber.Value = _receipt.Number;
                dtDate.Value = _receipt.DateM;
                if (_receipt.CustomerGuid != Guid.Empty)
                    cmbGuest.SelectedValue = _receipt.CustomerGuid;
                txtDescription.Text = _receipt.Description;
                // The discount is clamped into the control's range because setting Value outside
                // it throws. For example, -5 shows as 0.
                txtDiscount.Value = Math.Min(txtDiscount.Maximum, Math.Max(0, _receipt.Discount));
                var chosen = new HashSet<Guid>(_receipt.CustomerList.Select(p => p.CustomerGuid));
                // Items are checked by position, which works only because the list box copy keeps
                // _customers' order. Companions are matched by CustomerGuid.
                for (var i = 0; i < _customers.Count; i++)
                    lstCompanions.SetItemChecked(i, chosen.Contains(_customers[i].Guid));
                ShowDetails();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void ShowDetails()
        {
            // Clearing the source first makes the grid drop its old columns' binding state before
            // it shows the fresh list.
            DGrid.DataSource = null;
            DGrid.DataSource = _receipt.ReceiptDetailList.ToList();
            ShowTotal();
        }

        /// <summary>
        /// The sum comes from the receipt, and the amount payable uses the discount still in the
        /// control, so it updates while the user types. For example, a total of 1,200,000 with a
        /// discount of 200,000 shows 1,000,000 payable.
        /// </summary>
        private void ShowTotal()
            => lblTotal.Text = $"{PacketParser.Utilities.GetTranslate("جمع")}: {_receipt.TotalPrice:N0}    {PacketParser.Utilities.GetTranslate("قابل پرداخت")}: {_receipt.TotalPrice - txtDiscount.Value:N0}";

        private async Task AddRoomAsync()
        {
            try
            {
                // Nothing happens unless a room is selected in the combo.
                if (!(cmbRoom.SelectedItem is EntityCache.Business.Accounting.Bill.Reports.PlacementReportsBusiness room))
                    return;
                var detail = await ReceiptDetailBusiness.ReciptDetalFactoryAsync(ContextGuid, _receipt);
                // A line that comes from the factory without a Guid gets one here, so
                // RemoveRoomAsync can later find it by Guid.
                if (detail.Guid == Guid.Empty)
                    detail.Guid = Guid.NewGuid();
                await detail.SetRoomGuidAsync(EnSystem.Hotel, room.Guid);
                // Only the date part is kept, so the line starts at the beginning of that day.
                detail.StartDate = dtStart.Value.Date;
                detail.SetCountStateNight((int)txtNights.Value);
                // Both prices are taken from the chosen room at the moment the line is added.
                detail.PricePerNight = room.SumPrice;
                detail.ExtraPrice = room.ExtraPrice;
                // The adult and child counts are stored in the line's metadata.
                detail.MetaData = new ReceiptDetailMetaData { AdultCount = (int)txtAdults.Value, ChildCount = (int)txtChildren.Value };
                await _receipt.AddReciptDetalAsync(detail);
                ShowDetails();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task RemoveRoomAsync()
        {
            try
            {
                // Without a current room line nothing is removed, but the grid is still refreshed.
                if (DGrid.CurrentRow?.DataBoundItem is ReceiptDetailBusiness detail)
                    await _receipt.RemoveReceiptDetail(detail.Guid);
                ShowDetails();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task SaveAsync()
        {
            // res collects both the save result and any exception, so there is one path that
            // reports errors.
            var res = new ReturnedSaveFuncInfo();
            try
            {
                _receipt.Number = (int)txtNumber.Value;
                _receipt.DateM = dtDate.Value;
                // When no guest is selected, the receipt gets Guid.Empty as its customer.
                _receipt.CustomerGuid = cmbGuest.SelectedValue is Guid guest ? guest : Guid.Empty;
                _receipt.Description = txtDescription.Text;
                _receipt.Discount = txtDiscount.Value;
                // Every existing companion is removed first, over a ToList snapshot because the
                // removal changes CustomerList, and the list is then rebuilt from the checks.
                foreach (var old in _receipt.CustomerList.ToList())
                    await _receipt.RemoveCustomerAsync(old.CustomerGuid);
                // The guest is left out even when checked in the companion list. For example,
                // guest A with A, B and C checked adds only B and C.
                var companions = lstCompanions.CheckedItems.Cast<Customer>().Where(p => p.Guid != _receipt.CustomerGuid)
                    .Select(p => new CustomerReceiptRelationBusiness(ContextGuid) { ReceiptGuid = _receipt.Guid, CustomerGuid = p.Guid, CustomerName = p.Title });
                await _receipt.AddRangeToCustomerListAsync(companions.ToList());
                // The +1 counts the guest, so the example above gives a people count of 3.
                _receipt.PepolCount = _receipt.CustomerList.Count + 1;
                res.AddReturnedValue(await _receipt.SaveAsync(EnSystem.Hotel));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            // On error the messages are shown and the form stays open with the user's entries.
            // Only a clean save sets OK and closes.
            if (res.HasError)
            {
                await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
