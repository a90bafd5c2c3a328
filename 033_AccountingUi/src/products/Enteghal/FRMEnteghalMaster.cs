/*
 * Edits one depot transfer and its lines, held in a single DepEnteghalBusiness object that every
 * handler reads and changes. OnLoad fills both depot lists and, for a new transfer, gives it a
 * Guid, the next number and the New status before copying its header into the fields. AddLineAsync
 * validates the product code and depots, builds a line and appends it to the object. Delete
 * removes the selected line, and both paths rebuild the grid through ShowLines. SaveAsync copies
 * the header fields back, refuses an empty transfer and saves with the number the transfer had
 * when opened. Print becomes available only after a successful save.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using AccountingDal.Access.Interfaces;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom.Cache;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Products.Enteghal
{
    /// <summary>
    /// A transfer of goods between depots (انتقال کالا بین انبارها): its number, date, description, carrier and receiver,
    /// and its lines (product, source depot, destination depot, quantity). A line is added by product code with the
    /// depots and quantity chosen above it, and removed with Delete. Save (F5) stores the transfer (a new one takes the
    /// next number); Print opens the transfer's print.
    /// </summary>
    public class FRMEnteghalMaster : CacheBaseForm
    {
        /// <summary>
        /// The transfer being edited. Its line list is the only source for the grid, and the Row
        /// objects are rebuilt from it each time.
        /// </summary>
        private readonly DepEnteghalBusiness _ent;
        /// <summary>
        /// Set once from the Guid passed in. OnLoad gives a new transfer a real Guid later, yet
        /// this stays true, so Save keeps the New status instead of switching to Edited.
        /// </summary>
        private readonly bool _isNew;
        /// <summary>
        /// The number at open time, passed to SaveAsync so the save knows which number the transfer
        /// had even if the user changes NUMNo.
        /// </summary>
        private readonly int _oldNumber;
        private readonly NumericUpDown NUMNo;
        private readonly DateTimePicker DTPDate;
        private readonly TextBox TXTDescription;
        private readonly TextBox TXTDriver;
        private readonly TextBox TXTCar;
        private readonly TextBox TXTReceiver;
        private readonly ComboBox CMBSrc;
        private readonly ComboBox CMBDst;
        private readonly TextBox TXTCode;
        private readonly NumericUpDown NUMQuantity;
        private readonly DataGridView DGrid;
        private readonly Button BTNSave;
        private readonly Button BTNPrint;

        public IMenuAccess Access { get; private set; }

        public FRMEnteghalMaster(string contextGuid, DepEnteghalBusiness ent, IMenuAccess access) : base(contextGuid)
        {
            // A null transfer means a new one is being created.
            _ent = ent ?? new DepEnteghalBusiness(contextGuid);
            _isNew = _ent.Guid == Guid.Empty;
            _oldNumber = _ent.No;
            Access = access;

            // Six columns hold three caption and control pairs per row. AddCell maps a pair index
            // to its two columns.
            var header = new TableLayoutPanel { Dock = DockStyle.Top, Height = 100, ColumnCount = 6, RowCount = 3, Padding = new Padding(4) };
            NUMNo = new NumericUpDown { Maximum = int.MaxValue, Dock = DockStyle.Fill };
            DTPDate = new DateTimePicker { Dock = DockStyle.Fill };
            TXTDescription = new TextBox { Dock = DockStyle.Fill };
            TXTDriver = new TextBox { Dock = DockStyle.Fill };
            TXTCar = new TextBox { Dock = DockStyle.Fill };
            TXTReceiver = new TextBox { Dock = DockStyle.Fill };
            AddCell(header, 0, 0, "شماره", NUMNo);
            AddCell(header, 0, 1, "تاریخ", DTPDate);
            AddCell(header, 0, 2, "شرح", TXTDescription);
            AddCell(header, 1, 0, "راننده", TXTDriver);
            AddCell(header, 1, 1, "شماره ماشین", TXTCar);
            AddCell(header, 1, 2, "تحویل گیرنده", TXTReceiver);

            var line = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            CMBSrc = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 150, DisplayMember = nameof(DepotBusiness.Name), ValueMember = nameof(DepotBusiness.Guid) };
            CMBDst = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 150, DisplayMember = nameof(DepotBusiness.Name), ValueMember = nameof(DepotBusiness.Guid) };
            TXTCode = new TextBox { Width = 120 };
            // Three decimal places allow fractional quantities. Each added line takes the current
            // value, which starts at 1.
            NUMQuantity = new NumericUpDown { Width = 90, DecimalPlaces = 3, Maximum = 100000000, Value = 1 };
            var BTNAdd = new Button { Text = PacketParser.Utilities.GetTranslate("افزودن"), Width = 80 };
            line.Controls.AddRange(new Control[]
            {
                Caption("از انبار"), CMBSrc, Caption("به انبار"), CMBDst, Caption("کد کالا"), TXTCode, Caption("مقدار"), NUMQuantity, BTNAdd
            });

            DGrid = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                RightToLeft = RightToLeft.Yes
            };
            // The Guid column stays bound so Delete can find the line, but it is hidden from the
            // user.
            DGrid.DataBindingComplete += (s, e) => { if (DGrid.Columns[nameof(Row.Guid)] is DataGridViewColumn c) c.Visible = false; };
            DGrid.KeyDown += (s, e) =>
            {
                // Only Delete on a bound Row acts. The line is removed by its Guid from the
                // transfer itself, and the grid is rebuilt from what remains.
                if (e.KeyCode != Keys.Delete || !(DGrid.CurrentRow?.DataBoundItem is Row row)) return;
                _ent.RemoveFromListDet(row.Guid);
                ShowLines();
            };

            var buttons = ListFormParts.NewButtonBar();
            BTNSave = ListFormParts.NewButton("ثبت (F5)");
            // A new transfer has nothing stored to print yet. SaveAsync enables this button once a
            // save succeeds.
            BTNPrint = new Button { Text = PacketParser.Utilities.GetTranslate("چاپ"), Width = 100, Enabled = !_isNew };
            buttons.Controls.AddRange(new Control[] { BTNSave, BTNPrint });

            // The Fill grid is added first and the Top panels after it, so the panels claim their
            // space at the top and the grid takes what is left. The header, added after the line
            // panel, sits above it.
            Controls.Add(DGrid);
            Controls.Add(line);
            Controls.Add(header);
            Controls.Add(buttons);

            BTNAdd.Click += async (s, e) => await AddLineAsync();
            // Enter in the code box adds the line at once. Handled stops the key from going on to
            // the control.
            TXTCode.KeyDown += async (s, e) =>
            {
                if (e.KeyCode != Keys.Enter) return;
                e.Handled = true;
                await AddLineAsync();
            };
            BTNSave.Click += async (s, e) => await SaveAsync();
            BTNPrint.Click += (s, e) =>
            {
                using (var frm = new FRMEnteghalPrint(ContextGuid, _ent.Guid))
                    frm.ShowDialog(this);
            };
            // Lets the form see F5 and Escape even while a child control has the focus.
            KeyPreview = true;
            KeyDown += async (s, e) =>
            {
                if (e.KeyCode == Keys.F5)
                {
                    e.Handled = true;
                    await SaveAsync();
                }
                else if (e.KeyCode == Keys.Escape)
                    Close();
            };

            Text = PacketParser.Utilities.GetTranslate("انتقال کالا بین انبارها");
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            Size = new System.Drawing.Size(980, 600);
        }

        /// <summary>
        /// The top padding of 6 lowers the label to line up with the combo boxes next to it in the
        /// flow panel.
        /// </summary>
        private static Label Caption(string text) =>
            new Label { Text = PacketParser.Utilities.GetTranslate(text), AutoSize = true, Padding = new Padding(0, 6, 0, 0) };

        /// <summary>
        /// Example: pair 2 on row 1 puts the caption in column 4 and the control in column 5.
        /// </summary>
        private static void AddCell(TableLayoutPanel table, int row, int pair, string caption, Control control)
        {
            table.Controls.Add(new Label { Text = PacketParser.Utilities.GetTranslate(caption), Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleRight }, pair * 2, row);
            table.Controls.Add(control, pair * 2 + 1, row);
        }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                // A null depot result falls back to an empty list, so both combos stay empty and
                // AddLineAsync returns early.
                var depots = (await DepotBusiness.GetAllAsync(ContextGuid, system))?.ToList() ?? new List<DepotBusiness>();
                // Each combo gets its own copy. Binding one list instance to both would make them
                // share a position, so picking a source would also move the destination.
                CMBSrc.DataSource = depots.ToList();
                CMBDst.DataSource = depots.ToList();
                // Starting the destination at the second depot keeps the default pair from being
                // rejected as the same depot.
                if (depots.Count > 1)
                    CMBDst.SelectedIndex = 1;

                if (_isNew)
                {
                    _ent.Guid = Guid.NewGuid();
                    // The next number is fetched only for a new transfer. An existing one keeps
                    // its stored number.
                    _ent.No = await DepEnteghalBusiness.NextNoAsync(ContextGuid);
                    _ent.ChangeStatus = EntityChangeSt.New;
                }
                // NumericUpDown's minimum is 0, so a negative number would throw when assigned.
                NUMNo.Value = Math.Max(0, _ent.No);
                // An unset date, DateTime's default, shows today instead.
                DTPDate.Value = _ent.DateM == default ? DateTime.Now : _ent.DateM;
                TXTDescription.Text = _ent.Description ?? "";
                TXTDriver.Text = _ent.RanandehName ?? "";
                TXTCar.Text = _ent.MashinNo ?? "";
                TXTReceiver.Text = _ent.GirandeName ?? "";
                ShowLines();
                TXTCode.Focus();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Rebuilds the display rows from the transfer's line list. It is called after load, add
        /// and delete, so the grid never holds lines of its own.
        /// </summary>
        private void ShowLines()
        {
            DGrid.DataSource = _ent.LstEnteghalDet
                .Select(d => new Row { Guid = d.Guid, Code = d.PrdCode, Name = d.PrdName, Src = d.DptSrcName, Dst = d.DptDstName, Quantity = d.Quantity })
                .ToList();
        }

        private async Task AddLineAsync()
        {
            try
            {
                // The code is normalized and trimmed before lookup. A blank code does nothing.
                var code = PacketParser.Text.FixString(TXTCode.Text).Trim();
                if (code.Length == 0)
                    return;
                // SelectedValue is a Guid only while a depot is selected in a bound list, so
                // either combo being empty ends the add silently.
                if (!(CMBSrc.SelectedValue is Guid src) || !(CMBDst.SelectedValue is Guid dst))
                    return;
                // A transfer line must move goods between two different depots.
                if (src == dst)
                {
                    MessageBox.Show(this, PacketParser.Utilities.GetTranslate("انبار مبدا و مقصد یکی است"));
                    return;
                }
                var product = await ProductCompactBusiness.GetAsync(ContextGuid, code);
                // Either a null result or an empty Guid counts as not found.
                if (product == null || product.Guid == Guid.Empty)
                {
                    MessageBox.Show(this, PacketParser.Utilities.GetTranslate($"کالایی با کد {code} یافت نشد"));
                    return;
                }

                // The line is created for this transfer, then given the product, depots and
                // quantity chosen above it.
                var det = await DepEnteghalDetBusiness.GetFactoryAsync(ContextGuid, _ent);
                await det.SetPrdGuidAsync(product.Guid, system, default);
                det.DptGuidSrc = src;
                det.DptGuidDst = dst;
                det.Quantity = NUMQuantity.Value;
                det.Status = true;
                // Example: with two lines already in the list, the new line gets ordinal 3.
                det.Ordinal = (short)(_ent.LstEnteghalDet.Count + 1);
                _ent.AddToDetList(det);
                ShowLines();
                // The code box is cleared and refocused so the next code can be typed or scanned
                // straight away.
                TXTCode.Clear();
                TXTCode.Focus();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Gathers the outcome in one ReturnedSaveFuncInfo, so a validation error, a save result or
        /// an exception all reach the user through the same call.
        /// </summary>
        private async Task SaveAsync()
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                _ent.No = (int)NUMNo.Value;
                _ent.DateM = DTPDate.Value;
                _ent.Description = TXTDescription.Text.Trim();
                _ent.RanandehName = TXTDriver.Text.Trim();
                _ent.MashinNo = TXTCar.Text.Trim();
                _ent.GirandeName = TXTReceiver.Text.Trim();
                // A new transfer keeps the New status set in OnLoad. Only an opened one is marked
                // Edited.
                if (!_isNew)
                    _ent.ChangeStatus = EntityChangeSt.Edited;
                // A transfer with no lines is never sent to the business layer.
                if (!_ent.LstEnteghalDet.Any())
                    ret.AddError(PacketParser.Utilities.GetTranslate("هیچ ردیفی برای انتقال وارد نشده است"));
                else
                    ret.AddReturnedValue(await _ent.SaveAsync(system, _oldNumber));
            }
            catch (Exception ex)
            {
                // The exception is added to the result as well as logged, so the user sees it.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            await this.ShowReturnedSavedFuncInfoAsync(ret);
            // Print is enabled only after a save without errors, and it then prints by the
            // transfer's Guid.
            if (!ret.HasError)
                BTNPrint.Enabled = true;
        }

        /// <summary>
        /// One display row per transfer line. Guid carries the line's identity for Delete and is
        /// hidden once bound.
        /// </summary>
        private sealed class Row
        {
            public Guid Guid { get; set; }
            [DisplayName("کد کالا")] public string Code { get; set; }
            [DisplayName("کالا")] public string Name { get; set; }
            [DisplayName("از انبار")] public string Src { get; set; }
            [DisplayName("به انبار")] public string Dst { get; set; }
            [DisplayName("مقدار")] public decimal Quantity { get; set; }
        }
    }
}
