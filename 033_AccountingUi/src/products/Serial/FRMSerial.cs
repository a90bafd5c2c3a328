/*
 * Shows a product's serials in a checked list and returns the checked ones through ListData when
 * OK closes the dialog. On Load, LoadSerialsAsync fills _items and the list side by side, so list
 * index i is _items[i]. AddNew appends to both lists in the same way. The row's current serials
 * from the filter start checked. New serials can be typed in only when the filter's
 * AddNewSerialOnSell is set; they are created in memory, checked, and returned with the rest. The
 * caller reads ListData after a DialogResult of OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.Accounting;
using FormCustom.Cache;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.Products.Serial
{
    /// <summary>
    /// Choosing the serial numbers of one document row: the product's serials of the filter
    /// (the row's own serials already checked) and, when the filter allows it, new serials typed
    /// in; OK needs exactly filter.Count of them when a count is given. The choice is ListData.
    /// </summary>
    public class FRMSerial : CacheBaseForm
    {
        /// <summary>
        /// Never null, because the constructor substitutes an empty filter, so later reads of
        /// Count, CurrentSerial and ProductGuid need no null check.
        /// </summary>
        private readonly ProductSerialFilter _filter;
        private readonly CheckedListBox _list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
        private readonly TextBox _txtNew = new TextBox { Width = 200 };
        private readonly Label _lblCount = new Label { AutoSize = true };
        /// <summary>
        /// Parallel to _list.Items: entry i is the serial shown at list index i. The OK handler
        /// relies on this to map checked positions back to serial objects.
        /// </summary>
        private readonly List<PrdSerialBusiness> _items = new List<PrdSerialBusiness>();

        public Document AsType { get; }
        public Guid DetailGuid { get; }
        public DateTime? DateM { get; }
        /// <summary>
        /// Set only by OK after the count check passes; it stays null on Cancel.
        /// </summary>
        public List<PrdSerialBusiness> ListData { get; private set; }

        public FRMSerial(string contextGuid, ProductSerialFilter filter, Document asType, Guid detailGuid, bool checkCount)
            : this(contextGuid, filter, asType, detailGuid, null, checkCount)
        {
        }

        public FRMSerial(string contextGuid, ProductSerialFilter filter, Document asType, Guid detailGuid, DateTime? dateM, bool checkCount)
            : base(contextGuid)
        {
            _filter = filter ?? new ProductSerialFilter();
            AsType = asType;
            DetailGuid = detailGuid;
            DateM = dateM;
            Text = PacketParser.Utilities.GetTranslate("انتخاب سریال کالا");
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            Size = new System.Drawing.Size(420, 480);
            var top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            // The add button and the text box below are both disabled unless the filter allows new
            // serials, which is the only gate in front of AddNew.
            var btnAdd = new Button { Text = PacketParser.Utilities.GetTranslate("افزودن سریال"), AutoSize = true, Enabled = _filter.AddNewSerialOnSell };
            _txtNew.Enabled = _filter.AddNewSerialOnSell;
            btnAdd.Click += (s, e) => AddNew();
            // SuppressKeyPress stops the Enter from being passed on as a key press after AddNew
            // has handled it.
            _txtNew.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) { e.SuppressKeyPress = true; AddNew(); } };
            top.Controls.AddRange(new Control[] { _txtNew, btnAdd, _lblCount });
            var bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };
            var ok = new Button { Text = PacketParser.Utilities.GetTranslate("تایید"), AutoSize = true };
            var cancel = new Button { Text = PacketParser.Utilities.GetTranslate("انصراف"), AutoSize = true, DialogResult = DialogResult.Cancel };
            ok.Click += (s, e) =>
            {
                // Checked list positions are mapped back to serial objects through the parallel
                // _items list.
                var chosen = _list.CheckedIndices.Cast<int>().Select(i => _items[i]).ToList();
                // The count rule applies only when the caller asked for it and the filter gives a
                // positive count. With Count 3 and two checked, the message shows and the dialog
                // stays open; with Count 0, any number passes.
                if (checkCount && _filter.Count > 0 && chosen.Count != _filter.Count)
                {
                    MessageBox.Show(this, PacketParser.Utilities.GetTranslate("تعداد سریال های انتخاب شده باید") + " " + _filter.Count + " " +
                                          PacketParser.Utilities.GetTranslate("باشد"), Text);
                    return;
                }
                ListData = chosen;
                DialogResult = DialogResult.OK;
                Close();
            };
            bottom.Controls.AddRange(new Control[] { ok, cancel });
            Controls.Add(_list);
            Controls.Add(top);
            Controls.Add(bottom);
            CancelButton = cancel;
            // ItemCheck fires before the check state changes, so ShowCount is queued with
            // BeginInvoke to read CheckedItems after the change.
            _list.ItemCheck += (s, e) => BeginInvoke(new Action(ShowCount));
            Load += async (s, e) => await LoadSerialsAsync();
        }

        private async Task LoadSerialsAsync()
        {
            try
            {
                // A null result from the query is treated as no serials.
                var serials = (await PrdSerialBusiness.GetAllAsync(ContextGuid, _filter, default))?.ToList() ?? new List<PrdSerialBusiness>();
                var current = new HashSet<Guid>((_filter.CurrentSerial ?? new List<IPrdSerial>()).Select(q => q.Guid));
                // Any serial whose Guid is already in _items is skipped, so a Guid repeated in the
                // result appears once. Each added serial starts checked when it is one of the
                // row's current serials.
                foreach (var serial in serials.Where(q => !_items.Any(i => i.Guid == q.Guid)))
                {
                    _items.Add(serial);
                    _list.Items.Add(serial.Serial, current.Contains(serial.Guid));
                }
                // Current serials that the query did not return are still added and checked, so
                // the row's existing choice stays in the list. Only PrdSerialBusiness instances
                // can be added, since _items holds that type.
                foreach (var serial in (_filter.CurrentSerial ?? new List<IPrdSerial>()).OfType<PrdSerialBusiness>()
                             .Where(q => !_items.Any(i => i.Guid == q.Guid)))
                {
                    _items.Add(serial);
                    _list.Items.Add(serial.Serial, true);
                }
                ShowCount();
            }
            catch (Exception ex)
            {
                // A failed load is only logged; the list keeps whatever was added before the
                // failure.
                Log.Error(ex, "");
            }
        }

        private void AddNew()
        {
            var text = _txtNew.Text.Trim();
            if (text.Length == 0) return;
            // Duplicates are matched against every listed serial ignoring case, so "ab12" is
            // refused when "AB12" is shown.
            if (_items.Any(i => string.Equals(i.Serial, text, StringComparison.OrdinalIgnoreCase)))
            {
                MessageBox.Show(this, PacketParser.Utilities.GetTranslate("این سریال در لیست هست"), Text);
                return;
            }
            // The new serial gets a fresh Guid, the filter's product and DateM as its start date;
            // DateM is null when the shorter constructor was used. The serial exists only in
            // memory and reaches the caller through ListData if it is still checked at OK.
            var serial = new PrdSerialBusiness(ContextGuid)
            {
                Guid = Guid.NewGuid(), Serial = text, ProductGuid = _filter.ProductGuid, Status = true, IsMojod = true,
                InsertDate = DateTime.Now, StartDate = DateM
            };
            _items.Add(serial);
            _list.Items.Add(serial.Serial, true);
            _txtNew.Clear();
            ShowCount();
        }

        private void ShowCount()
        {
            // Shows the checked count, followed by the required count when one is set: two checked
            // of 3 gives "2 / 3", and with no count just "2".
            _lblCount.Text = _list.CheckedItems.Count + (_filter.Count > 0 ? " / " + _filter.Count : "");
        }
    }
}
