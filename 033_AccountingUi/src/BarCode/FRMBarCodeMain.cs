/*
 * Lists stored barcodes in a grid and lets the user delete one. The list loads when the form opens
 * and again on Enter in the search box or the search button; each load passes the trimmed search
 * text and the form's Token to BarcodeBusiness.GetAllAsync. The results become Row objects sorted
 * by name, then barcode. Delete asks for confirmation, calls RemoveAsync for the current row's
 * barcode and reloads on success. Exceptions in either path are logged and not shown.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business;
using FormCustom.Cache;
using Serilog;

namespace AccountingUi.BarCode
{
    /// <summary>
    /// Barcode management (مدیریت بارکدها): every stored barcode with its name, quantity, price and dates. The search
    /// box narrows the list by the words of a barcode or a name (BarcodeBusiness.GetAllAsync); Delete removes the
    /// chosen barcode.
    /// </summary>
    public class FRMBarCodeMain : CacheBaseForm
    {
        private readonly DataGridView DGrid;
        private readonly TextBox TXTSearch;
        private readonly Label LBLCount;

        public FRMBarCodeMain(string contextGuid) : base(contextGuid)
        {
            DGrid = ListFormParts.NewGrid();
            TXTSearch = new TextBox { Dock = DockStyle.Top };
            TXTSearch.KeyDown += async (s, e) =>
            {
                if (e.KeyCode != Keys.Enter) return;
                // Setting SuppressKeyPress as well as Handled keeps the Enter from also reaching
                // the text box as a key press once the search has been started.
                e.Handled = e.SuppressKeyPress = true;
                await LoadDataAsync();
            };
            var buttons = ListFormParts.NewButtonBar();
            var btnSearch = ListFormParts.NewButton("جستجو");
            var btnDelete = ListFormParts.NewButton("حذف");
            LBLCount = new Label { AutoSize = true, Padding = new Padding(0, 10, 0, 0) };
            btnSearch.Click += async (s, e) => await LoadDataAsync();
            btnDelete.Click += async (s, e) => await DeleteAsync();
            buttons.Controls.AddRange(new Control[] { btnSearch, btnDelete, LBLCount });
            // Docked controls are laid out from the last added inward, so the buttons, caption and
            // search box claim their edges before the grid. The caption label, added after the
            // text box, sits above it.
            Controls.Add(DGrid);
            Controls.Add(TXTSearch);
            Controls.Add(new Label { Dock = DockStyle.Top, Height = 22, Text = PacketParser.Utilities.GetTranslate("جستجو در بارکد و نام (Enter)") });
            Controls.Add(buttons);

            ListFormParts.SetLook(this, "مدیریت بارکدها", 900, 540, centerParent: false);
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
        }

        protected override async void OnLoad(EventArgs e)
        {
            // Base OnLoad runs first so the form's Load handlers fire before the first fetch.
            // Failures are caught inside LoadDataAsync, so none escape this async void override.
            base.OnLoad(e);
            await LoadDataAsync();
        }

        private async Task LoadDataAsync()
        {
            try
            {
                var list = await BarcodeBusiness.GetAllAsync(ContextGuid, TXTSearch.Text.Trim(), Token);
                // The form may have been closed during the await; returning here avoids setting a
                // disposed grid or label.
                if (IsDisposed)
                    return;
                // A null result is treated as empty, giving an empty grid and a count of 0.
                // Sorting by Name then BarCode puts two rows named the same, with codes "200" and
                // "100", in the order "100", "200".
                var rows = (list ?? Enumerable.Empty<BarcodeBusiness>())
                    .OrderBy(q => q.Name).ThenBy(q => q.BarCode)
                    .Select(q => new Row
                    {
                        BarCode = q.BarCode,
                        Name = q.Name,
                        Quantity = q.Quantity,
                        Price = q.Price,
                        CreateDate = PacketParser.Utilities.MiladiToCalendar(q.CreateDate),
                        ExpireDate = PacketParser.Utilities.MiladiToCalendar(q.ExpireDate),
                        Description = q.Description
                    })
                    .ToList();
                DGrid.DataSource = rows;
                // The count is taken from the projected rows, so it matches what the grid shows.
                LBLCount.Text = PacketParser.Utilities.GetTranslate("تعداد") + ": " + rows.Count;
            }
            catch (Exception ex)
            {
                // On failure the grid and count keep whatever the previous load put there.
                Log.Error(ex, "");
            }
        }

        private async Task DeleteAsync()
        {
            try
            {
                // With no current row, or a row not bound to a Row, nothing happens.
                if (DGrid.CurrentRow?.DataBoundItem is not Row row)
                    return;
                if (MessageBox.Show(this, PacketParser.Utilities.GetTranslate("آیا از حذف بارکد " + row.BarCode + " اطمینان دارید؟"),
                        Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;
                var res = await BarcodeBusiness.RemoveAsync(ContextGuid, row.BarCode, Token);
                // On failure the error is shown and the list is left as it is, with the row still
                // shown.
                if (res.HasError)
                {
                    MessageBox.Show(this, res.ErrorMessage, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // Reloading reuses the current search text, so the filter stays in effect after a
                // delete.
                await LoadDataAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Grid projection of a barcode: dates are already converted to display strings, and
        /// DisplayName supplies header text wherever the grid builds its columns from these
        /// properties.
        /// </summary>
        private sealed class Row
        {
            [DisplayName("بارکد")] public string BarCode { get; set; }
            [DisplayName("نام")] public string Name { get; set; }
            [DisplayName("تعداد")] public decimal Quantity { get; set; }
            [DisplayName("قیمت")] public decimal Price { get; set; }
            [DisplayName("تاریخ ایجاد")] public string CreateDate { get; set; }
            [DisplayName("تاریخ انقضا")] public string ExpireDate { get; set; }
            [DisplayName("توضیحات")] public string Description { get; set; }
        }
    }
}
