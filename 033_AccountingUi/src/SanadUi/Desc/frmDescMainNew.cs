/*
 * The constructor builds the search box and grid in code and wires their events, then Load fetches
 * the section's descriptions once into _all and shows them. ShowList filters from _all, not from
 * the rows already in the grid, so each keystroke rebuilds the grid and deleting characters widens
 * the list again. Pick reads the row bound to the grid's current cell, so nothing can be picked
 * until loading has filled the grid.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using EntityCache.Business;
using FormCustom;
using FormCustom.Cache;
using AccountingUi.UC;
using PacketParser.Entities;

namespace AccountingUi.Desc.Forms
{
    /// <summary>
    /// Picks one of the stored descriptions of a section (the voucher's, the note's ...): the
    /// list narrows as the user types; a double click or Enter picks the current one and closes
    /// with OK, SelectedDescription holding its text.
    /// </summary>
    public class frmDescMainNew : CacheBaseForm
    {
        private readonly DescSection _section;
        private readonly TextBox txtSearch;
        private readonly DataGridView dgDesc;
        /// <summary>
        /// Starts empty, so typing before Load has finished shows an empty grid rather than
        /// failing.
        /// </summary>
        private System.Collections.Generic.List<DescBusiness> _all = new();

        public string SelectedDescription { get; private set; } = "";

        public frmDescMainNew(string contextGuid, DescSection section) : base(contextGuid)
        {
            _section = section;
            txtSearch = new TextBox { Dock = DockStyle.Top, RightToLeft = RightToLeft.Yes };
            dgDesc = ListFormParts.NewGrid(false);
            dgDesc.AddBoundColumn(nameof(DescBusiness.Description), "شرح");
            ClientSize = new System.Drawing.Size(600, 400);
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            // Lets the form's KeyDown see Enter and Escape while the search box or the grid has
            // focus.
            KeyPreview = true;
            Text = PacketParser.Utilities.GetTranslate("انتخاب شرح");
            Controls.Add(dgDesc);
            Controls.Add(txtSearch);
            txtSearch.TextChanged += (s, e) => ShowList();
            // Row index -1 is the header row, so a double click there picks nothing.
            dgDesc.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) Pick(); };
            KeyDown += frmDescMainNew_KeyDown;
            Load += frmDescMainNew_Load;
        }

        private async void frmDescMainNew_Load(object sender, EventArgs e)
        {
            try
            {
                // A null result from the fetch becomes an empty list.
                _all = (await DescBusiness.GetAllAsync(ContextGuid, _section, true, Token))?.ToList() ?? new();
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
            // Matching is a case-insensitive substring test on the trimmed text, and a null
            // Description counts as empty: "rent" finds "Office Rent", and a blank box shows every
            // description.
            dgDesc.DataSource = _all.Where(p => search.Length == 0 ||
                                                 (p.Description ?? "").IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0)
                .ToSortableBindingList();
        }

        private void frmDescMainNew_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                Pick();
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
            // An empty grid has no current row, so Enter then leaves the dialog open.
            if (dgDesc.CurrentRow?.DataBoundItem is not DescBusiness desc) return;
            SelectedDescription = desc.Description ?? "";
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
