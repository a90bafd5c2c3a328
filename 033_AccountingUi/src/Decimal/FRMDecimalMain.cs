/*
 * Lists the currencies in a grid and opens the currency editor for a new currency or the selected
 * one. OnLoad fills the grid through LoadDataAsync, which wraps each DecimalBusiness in a private
 * Row so the grid shows only the display columns while the hidden Item column carries the entity.
 * The two buttons, F2 and F3, and a double click all go through EditAsync. EditAsync reloads the
 * whole list only when the editor returns OK.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.Accounting;
using AccountingUi.UC;
using FormCustom.Cache;
using Serilog;

namespace AccountingUi.Decimal
{
    /// <summary>
    /// The currencies (ارزها): every currency with its country, sign, last rate and state. New (F2) and Edit (F3, or a
    /// double click) open the currency window (frmDecimalNew); the list reloads after it is saved.
    /// </summary>
    public class FRMDecimalMain : CacheBaseForm
    {
        private readonly DataGridView DGrid;
        private readonly Button BTNNew;
        private readonly Button BTNEdit;

        public FRMDecimalMain(string contextGuid) : base(contextGuid)
        {
            DGrid = ListFormParts.NewGrid();
            // Item carries the whole entity for EditAsync, so its column is hidden again after
            // every bind; the pattern check skips this when no column of that name exists.
            DGrid.DataBindingComplete += (s, e) => { if (DGrid.Columns[nameof(Row.Item)] is DataGridViewColumn c) c.Visible = false; };
            // RowIndex is -1 for the header row, so double-clicking a column header opens nothing.
            DGrid.CellDoubleClick += async (s, e) => { if (e.RowIndex >= 0) await EditAsync(false); };
            var buttons = ListFormParts.NewButtonBar();
            BTNNew = ListFormParts.NewButton("جدید (F2)");
            BTNEdit = ListFormParts.NewButton("ویرایش (F3)");
            BTNNew.Click += async (s, e) => await EditAsync(true);
            BTNEdit.Click += async (s, e) => await EditAsync(false);
            buttons.Controls.AddRange(new Control[] { BTNNew, BTNEdit });
            Controls.Add(DGrid);
            Controls.Add(buttons);

            ListFormParts.SetLook(this, "ارزها", 760, 480, centerParent: false);
            // F2 and F3 do what the New and Edit buttons do, and Handled stops the key from going
            // any further; Escape closes the list without asking.
            KeyDown += async (s, e) =>
            {
                switch (e.KeyCode)
                {
                    case Keys.F2:
                        e.Handled = true;
                        await EditAsync(true);
                        break;
                    case Keys.F3:
                        e.Handled = true;
                        await EditAsync(false);
                        break;
                    case Keys.Escape:
                        Close();
                        break;
                }
            };
        }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // OnLoad is async void, so any failure is caught and logged inside LoadDataAsync
            // rather than here.
            await LoadDataAsync();
        }

        private async Task LoadDataAsync()
        {
            try
            {
                var list = await DecimalBusiness.GetAllAsync(ContextGuid, null);
                // The form may have closed while the query ran, and in that case the result is
                // dropped instead of being bound to a disposed grid.
                if (IsDisposed)
                    return;
                // A null result gives an empty grid; rows are sorted by Name, Sign takes the
                // entity's Abstract, and LastUpdate shows the string that MiladiToCalendar
                // returns.
                DGrid.DataSource = (list ?? Enumerable.Empty<DecimalBusiness>())
                    .OrderBy(q => q.Name)
                    .Select(q => new Row { Item = q, Name = q.Name, Country = q.Country, Sign = q.Abstract, LastPrice = q.LastPrice, LastUpdate = PacketParser.Utilities.MiladiToCalendar(q.LastUpdate), Active = q.Status })
                    .ToList();
            }
            catch (Exception ex)
            {
                // On failure the grid keeps whatever it showed before.
                Log.Error(ex, "");
            }
        }

        private async Task EditAsync(bool isNew)
        {
            try
            {
                DecimalBusiness item;
                // A new currency starts from a fresh entity with defaults, while Edit uses the
                // entity behind the current row; with no current row, nothing opens.
                if (isNew)
                    item = await DecimalBusiness.GenerateNewWithDefaultsAsync(ContextGuid);
                else if (DGrid.CurrentRow?.DataBoundItem is Row row)
                    item = row.Item;
                else
                    return;

                // The editor is disposed once ShowAsync completes, and a result other than OK
                // returns before the reload, so a cancelled edit leaves the grid as it was.
                using (var frm = new frmDecimalNew(ContextGuid, item))
                {
                    if (await frm.ShowAsync(this) != DialogResult.OK)
                        return;
                }
                await LoadDataAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// This is the grid's row shape: each DisplayName becomes a column header, and Item is the
        /// source entity.
        /// </summary>
        private sealed class Row
        {
            public DecimalBusiness Item { get; set; }
            [DisplayName("نام ارز")] public string Name { get; set; }
            [DisplayName("کشور")] public string Country { get; set; }
            [DisplayName("نماد")] public string Sign { get; set; }
            [DisplayName("آخرین نرخ")] public decimal LastPrice { get; set; }
            [DisplayName("تاریخ نرخ")] public string LastUpdate { get; set; }
            [DisplayName("فعال")] public bool Active { get; set; }
        }
    }
}
