/*
 * Shows the due-date averaging of one RasGiriBusiness and lets the user edit its rows. The form
 * holds no totals of its own. Each edit goes to the business object: the base date, the percent,
 * an added row or a disposed row. ShowData then rebinds the grid from its Items and reads the
 * average date, day count, total and profit back out of it. SaveAsync stores the object as it
 * stands.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business;
using FormCustom;
using FormCustom.Cache;
using FormCustom.CurrencyTextBox;
using Serilog;

namespace AccountingUi.RasGiri
{
    /// <summary>
    /// The due-date averaging (راس گیری) of a set of amounts: each row a date and an amount (the cheques chosen in the
    /// cheque window, or rows added here); the business class works out the average date (راس), the days from the
    /// base date, the total and the partnership profit at the given percent. Rows are added (date and amount) and
    /// removed (Del); Save stores the calculation.
    /// </summary>
    public class FRMRasgiri : CacheBaseForm
    {
        /// <summary>
        /// The calculation this form edits and shows. It is never null because the constructor
        /// throws on null.
        /// </summary>
        private readonly RasGiriBusiness _rasgiri;
        private readonly DataGridView DGrid = ListFormParts.NewGrid(false);
        private readonly DateBoxFa txtBaseDate = new DateBoxFa { Width = 110 };
        private readonly NumericUpDown txtPercent = new NumericUpDown { Width = 70, DecimalPlaces = 2, Maximum = 1000 };
        private readonly DateBoxFa txtDate = new DateBoxFa { Width = 110 };
        private readonly NumericUpDown txtPrice = new NumericUpDown { Width = 150, Maximum = 999999999999999m, ThousandsSeparator = true };
        private readonly Label lblResult = new Label { Dock = DockStyle.Bottom, Height = 70, TextAlign = System.Drawing.ContentAlignment.MiddleRight };

        public FRMRasgiri(string contextGuid, RasGiriBusiness rasgiri) : base(contextGuid)
        {
            _rasgiri = rasgiri ?? throw new ArgumentNullException(nameof(rasgiri));
            ListFormParts.SetLook(this, "راس گیری", 760, 520, centerParent: false);
            DGrid.AddBoundColumn(nameof(RasGiriDetBusiness.DateSh), "تاریخ");
            DGrid.AddBoundColumn(nameof(RasGiriDetBusiness.Price), "مبلغ");
            DGrid.AddBoundColumn(nameof(RasGiriDetBusiness.Enheraf), "روز تا تاریخ مبنا");
            DGrid.AddBoundColumn(nameof(RasGiriDetBusiness.EnherafAsRas), "روز تا راس");
            DGrid.AddBoundColumn(nameof(RasGiriDetBusiness.Description), "شرح");
            DGrid.Columns[nameof(RasGiriDetBusiness.Price)].DefaultCellStyle.Format = "N0";

            var top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 70, FlowDirection = FlowDirection.RightToLeft };
            var btnAdd = ListFormParts.NewButton("افزودن", 80);
            top.Controls.AddRange(new Control[]
            {
                NewLabel("تاریخ مبنا"), txtBaseDate, NewLabel("درصد سود ماهانه"), txtPercent,
                NewLabel("تاریخ"), txtDate, NewLabel("مبلغ"), txtPrice, btnAdd
            });
            var buttons = ListFormParts.NewButtonBar();
            var btnDelete = ListFormParts.NewButton("حذف ردیف (Del)");
            var btnSave = ListFormParts.NewButton("ذخیره (F2)");
            buttons.Controls.AddRange(new Control[] { btnSave, btnDelete });
            Controls.Add(DGrid);
            Controls.Add(top);
            Controls.Add(lblResult);
            Controls.Add(buttons);

            // A calculation with no base date yet shows today in the box. BaseDateM itself is only
            // set when the box loses focus.
            txtBaseDate.MiladiDate = _rasgiri.BaseDateM == default ? DateTime.Now : _rasgiri.BaseDateM;
            txtDate.MiladiDate = DateTime.Now;
            // Setting NumericUpDown.Value outside its range throws, so the stored percent is
            // clamped to 0..1000. For example, 1500 becomes 1000 and -5 becomes 0. The
            // ValueChanged handler is attached after this line, so this first assignment neither
            // writes back nor redraws.
            txtPercent.Value = Math.Min(txtPercent.Maximum, Math.Max(0, _rasgiri.Sood_Percent));
            // An empty date box leaves the old base date in place. Only a real date changes it and
            // refreshes the results.
            txtBaseDate.Leave += (s, e) => { if (txtBaseDate.MiladiDate != default) { _rasgiri.BaseDateM = txtBaseDate.MiladiDate; ShowData(); } };
            txtPercent.ValueChanged += (s, e) => { _rasgiri.Sood_Percent = txtPercent.Value; ShowData(); };
            btnAdd.Click += (s, e) => AddRow();
            btnDelete.Click += (s, e) => DeleteRow();
            btnSave.Click += async (s, e) => await SaveAsync();
            KeyDown += async (s, e) =>
            {
                switch (e.KeyCode)
                {
                    // Delete removes a row only while the grid has focus, so the key still deletes
                    // text in the boxes.
                    case Keys.Delete when DGrid.Focused: DeleteRow(); break;
                    // Marking F2 handled keeps it from also reaching the focused control.
                    case Keys.F2: e.Handled = true; await SaveAsync(); break;
                    case Keys.Escape: Close(); break;
                }
            };
            // The first fill waits for Load, so it runs with the calculation's existing rows and
            // results.
            Load += (s, e) => ShowData();
        }

        private static Label NewLabel(string text)
            => new Label { Text = PacketParser.Utilities.GetTranslate(text), AutoSize = true, Margin = new Padding(3, 8, 3, 3) };

        /// <summary>
        /// Shows every row sorted by date in a new list, so Items keeps its own order. It then
        /// rewrites the results line from the values the business object holds now. Clearing the
        /// source first makes the grid drop the old rows before the new list is bound.
        /// </summary>
        private void ShowData()
        {
            DGrid.DataSource = null;
            DGrid.DataSource = _rasgiri.Items.OrderBy(q => q.DateM).ToList();
            lblResult.Text = $"{PacketParser.Utilities.GetTranslate("تاریخ راس")}: {_rasgiri.DateSh}   " +
                             $"{PacketParser.Utilities.GetTranslate("تعداد روز")}: {_rasgiri.DayCount}   " +
                             $"{PacketParser.Utilities.GetTranslate("جمع مبالغ")}: {_rasgiri.Total_Sum:N0}   " +
                             $"{PacketParser.Utilities.GetTranslate("سود")}: {_rasgiri.Sood_Total:N0}   " +
                             $"{PacketParser.Utilities.GetTranslate("سود ماهانه")}: {_rasgiri.Sood_Mounthly:N0}\r\n{_rasgiri.Description}";
        }

        private void AddRow()
        {
            // A row needs both a date and an amount above zero. Otherwise the click does nothing.
            if (txtDate.MiladiDate == default || txtPrice.Value <= 0)
                return;
            // Each row gets its own guid and is tied to the calculation by MasterGuid. It takes
            // the base date the calculation has at the moment it is added.
            _rasgiri.AddItem(new RasGiriDetBusiness(ContextGuid, _rasgiri.BaseDateM)
            {
                Guid = Guid.NewGuid(),
                Modified = DateTime.Now,
                MasterGuid = _rasgiri.Guid,
                DateM = txtDate.MiladiDate,
                Price = txtPrice.Value
            });
            // Resetting the amount to 0 makes a second click of Add do nothing until a new amount
            // is typed.
            txtPrice.Value = 0;
            ShowData();
        }

        private void DeleteRow()
        {
            // With no current row, or a row that is not a detail item, nothing is removed.
            if (DGrid.CurrentRow?.DataBoundItem is not RasGiriDetBusiness item)
                return;
            // Disposing the row takes it out of the calculation and works the average out again.
            item.Dispose();
            ShowData();
        }

        private async Task SaveAsync()
        {
            try
            {
                // A calculation that has never been saved gets its guid here, just before its
                // first save.
                if (_rasgiri.Guid == Guid.Empty)
                    _rasgiri.Guid = Guid.NewGuid();
                var res = await _rasgiri.SaveAsync(Token);
                if (res.HasError)
                {
                    // A failed save shows its message and skips the success note. An exception is
                    // only logged.
                    this.ShowError(await res.GetErrorMessageAsync());
                    return;
                }
                this.ShowMessage(PacketParser.Utilities.GetTranslate("راس گیری ذخیره شد"));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
