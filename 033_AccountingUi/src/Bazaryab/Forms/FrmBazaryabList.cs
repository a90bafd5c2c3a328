/*
 * Lets the user pick a marketer from a grid of codes and names. On Load, the marketers are read
 * once into _all. Every change to the search box refilters that in-memory list and rebinds the
 * grid, with no new query. A double click on a data row, Enter or the select button calls Pick,
 * which stores the current row's Guid and closes with OK. Escape or cancel closes with Cancel and
 * leaves the Guid empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business;
using FormCustom;
using FormCustom.Cache;
using PacketParser.Entities;

namespace AccountingUi.Bazaryab.Forms
{
    /// <summary>
    /// Picks a marketer (bazaryab): the active marketers are listed, narrowed as the user types; a
    /// double click, Enter or the select button closes with OK and SelectedGuid holding the one
    /// picked.
    /// </summary>
    public class FrmBazaryabList : CacheBaseForm
    {
        private readonly TextBox txtSearch;
        private readonly DataGridView DGrid;
        /// <summary>
        /// Holds the full list so typing never re-queries. It starts empty, so a filter before
        /// loading finishes shows nothing.
        /// </summary>
        private List<CusCompactBusiness> _all = new();

        /// <summary>
        /// After OK, Guid.Empty means the "no marketer" row was picked. After cancel it keeps its
        /// initial Guid.Empty.
        /// </summary>
        public Guid SelectedGuid { get; private set; } = Guid.Empty;

        public FrmBazaryabList(string contextGuid) : base(contextGuid)
        {
            txtSearch = new TextBox { Dock = DockStyle.Top };
            DGrid = ListFormParts.NewGrid(false);
            DGrid.AddBoundColumn(nameof(CusCompactBusiness.Code), "کد");
            DGrid.AddBoundColumn(nameof(CusCompactBusiness.Name), "نام بازاریاب");
            var bar = ListFormParts.NewButtonBar();
            var btnSelect = ListFormParts.NewButton("انتخاب");
            var btnCancel = ListFormParts.NewButton("انصراف");
            bar.Controls.Add(btnSelect);
            bar.Controls.Add(btnCancel);
            Controls.Add(DGrid);
            Controls.Add(txtSearch);
            Controls.Add(bar);
            ListFormParts.SetDialogLook(this, "انتخاب بازاریاب", 520, 420);
            txtSearch.TextChanged += (s, e) => ShowList();
            // A header double click has RowIndex -1 and is ignored.
            DGrid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) Pick(); };
            btnSelect.Click += (s, e) => Pick();
            btnCancel.Click += (s, e) => { DialogResult = DialogResult.Cancel; Close(); };
            KeyDown += FrmBazaryabList_KeyDown;
            Load += FrmBazaryabList_Load;
        }

        private async void FrmBazaryabList_Load(object sender, EventArgs e)
        {
            try
            {
                // The list's first entry is the business class's "no marketer" row (an empty guid).
                _all = (await CusCompactBusiness.GetAllVisitorsAsync(ContextGuid, EnSystem.Accounting, true, Token))?.ToList() ?? new();
                ShowList();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void ShowList()
        {
            var search = txtSearch.Text.Trim();
            // A row matches when its name contains the text, ignoring case, or its code starts
            // with it. Searching "12" shows code 125, and a name containing "12", but not code
            // 312. A non-empty search can hide the "no marketer" row.
            DGrid.DataSource = _all.Where(p => search.Length == 0 ||
                                               (p.Name ?? "").IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0 ||
                                               p.Code.ToString().StartsWith(search))
                .ToSortableBindingList();
        }

        private void FrmBazaryabList_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                Pick();
                // Handled is set even when Pick found no row and the form stays open.
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }

        private void Pick()
        {
            // With no current row, for instance when the filter leaves the grid empty, the dialog
            // stays open.
            if (DGrid.CurrentRow?.DataBoundItem is not CusCompactBusiness bazaryab) return;
            SelectedGuid = bazaryab.Guid;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
