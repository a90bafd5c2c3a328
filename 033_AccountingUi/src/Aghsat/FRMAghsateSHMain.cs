using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business.Accounting.Aghsat;
using FormCustom;
using PacketParser.Filters.Khazane;
using Serilog;

namespace AccountingUi.Aghsat
{
    /// <summary>
    /// The instalments to pay (اقساط پرداختنی): number, party, due date, amount and state, nearest due date first;
    /// the words typed above the list narrow it (Enter). New (F2) and Edit (F3, or a double click) open the
    /// instalment window FRMAghsateSH; the list reloads after it saves.
    /// </summary>
    public class FRMAghsateSHMain : AccountingBaseForm
    {
        private readonly TextBox TXTSearch;
        private readonly DataGridView DGrid;

        public FRMAghsateSHMain(string contextGuid, IMenuAccess menu) : base(contextGuid)
        {
            Access = menu;
            ListFormParts.SetLook(this, "اقساط پرداختنی", 900, 500, centerParent: false);
            TXTSearch = new TextBox { Dock = DockStyle.Top };
            TXTSearch.KeyDown += async (s, e) => { if (e.KeyCode == Keys.Enter) { e.Handled = true; await LoadDataAsync(); } };
            DGrid = ListFormParts.NewGrid();
            DGrid.DataBindingComplete += (s, e) => { if (DGrid.Columns[nameof(Row.Item)] is DataGridViewColumn c) c.Visible = false; };
            DGrid.CellDoubleClick += async (s, e) => { if (e.RowIndex >= 0) await EditAsync(false); };
            var buttons = ListFormParts.NewButtonBar();
            var btnNew = ListFormParts.NewButton("جدید (F2)");
            var btnEdit = ListFormParts.NewButton("ویرایش (F3)");
            btnNew.Click += async (s, e) => await EditAsync(true);
            btnEdit.Click += async (s, e) => await EditAsync(false);
            buttons.Controls.AddRange(new Control[] { btnNew, btnEdit });
            Controls.Add(DGrid);
            Controls.Add(TXTSearch);
            Controls.Add(buttons);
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
            Load += async (s, e) => await LoadDataAsync();
        }

        public IMenuAccess Access { get; }

        private async Task LoadDataAsync()
        {
            try
            {
                var list = await AghsatShBusiness.GetAllAsync(ContextGuid, new AghsatShFilter { SearchString = TXTSearch.Text ?? "" });
                if (IsDisposed)
                    return;
                DGrid.DataSource = (list ?? new System.Collections.Generic.List<AghsatShBusiness>())
                    .OrderBy(q => q.DateSarResid)
                    .Select(q => new Row
                    {
                        Item = q,
                        Number = q.ID2,
                        Party = q.FullName,
                        DateSarResid = PacketParser.Utilities.MiladiToCalendar(q.DateSarResid),
                        Price = q.Price,
                        State = PacketParser.Utilities.GetDisplay(q.St),
                        Description = q.Description
                    })
                    .ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task EditAsync(bool isNew)
        {
            try
            {
                AghsatShBusiness item;
                if (isNew)
                    item = await AghsatShBusiness.GenerateNewWithDefaultsAsync(ContextGuid);
                else if (DGrid.CurrentRow?.DataBoundItem is Row row)
                    item = row.Item;
                else
                    return;
                using (var frm = new FRMAghsateSH(ContextGuid, item, Access))
                {
                    if (frm.ShowDialog(this) != DialogResult.OK)
                        return;
                }
                await LoadDataAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private sealed class Row
        {
            public AghsatShBusiness Item { get; set; }
            [DisplayName("شماره")] public int Number { get; set; }
            [DisplayName("طرف حساب")] public string Party { get; set; }
            [DisplayName("سررسید")] public string DateSarResid { get; set; }
            [DisplayName("مبلغ")] public decimal Price { get; set; }
            [DisplayName("وضعیت")] public string State { get; set; }
            [DisplayName("توضیحات")] public string Description { get; set; }
        }
    }
}
