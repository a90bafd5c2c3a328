/*
 * Shows the production formulas in a grid of Row wrappers sorted by title, with a delete action
 * and, in select mode, a way to pick one. OnLoad starts LoadDataAsync, which runs again after each
 * successful delete. In select mode only formulas whose Status is true are listed. Enter, a double
 * click or the select button then sets SelectedGuid and closes the window with OK.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business.Accounting.Tolid;
using FormCustom.Cache;
using Serilog;

namespace AccountingUi.Tolid
{
    /// <summary>
    /// The production formulas (فرمول های تولید): each formula with its title, date, description, cost sum and state.
    /// Delete removes the chosen formula. Opened to pick one (selectMode), Enter or a double click closes with OK and
    /// SelectedGuid holds the formula.
    /// </summary>
    public class FRMFormulaMain : CacheBaseForm
    {
        private readonly bool _selectMode;
        private readonly DataGridView DGrid;

        /// <summary>
        /// This stays Guid.Empty unless SelectCurrent found a bound row.
        /// </summary>
        public Guid SelectedGuid { get; private set; }

        public FRMFormulaMain(string contextGuid, bool selectMode, IMenuAccess access) : base(contextGuid)
        {
            _selectMode = selectMode;
            DGrid = ListFormParts.NewGrid();
            // Each completed binding hides the Item column, when it exists, so only the display
            // properties appear as columns.
            DGrid.DataBindingComplete += (s, e) => { if (DGrid.Columns[nameof(Row.Item)] is DataGridViewColumn c) c.Visible = false; };
            // A double click on the header row (index -1) is ignored, and outside select mode
            // double clicks do nothing.
            DGrid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0 && _selectMode) SelectCurrent(); };
            var buttons = ListFormParts.NewButtonBar();
            var btnDelete = ListFormParts.NewButton("حذف");
            var btnSelect = ListFormParts.NewButton("انتخاب");
            btnSelect.Visible = selectMode;
            // Delete follows the Tolid permission. When no access object is given, Delete stays
            // enabled.
            btnDelete.Enabled = access?.Tolid ?? true;
            btnDelete.Click += async (s, e) => await DeleteAsync();
            btnSelect.Click += (s, e) => SelectCurrent();
            buttons.Controls.AddRange(new Control[] { btnSelect, btnDelete });
            Controls.Add(DGrid);
            Controls.Add(buttons);

            ListFormParts.SetLook(this, "فرمول های تولید", 800, 480, centerParent: selectMode);
            KeyDown += (s, e) =>
            {
                switch (e.KeyCode)
                {
                    // Enter selects only in select mode; outside it, the key is left unhandled
                    // here.
                    case Keys.Enter when _selectMode:
                        e.Handled = true;
                        SelectCurrent();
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
            await LoadDataAsync();
        }

        private async Task LoadDataAsync()
        {
            try
            {
                var list = await TolidFormulaBusiness.GetAllAsync(ContextGuid, Token);
                // The window may have closed during the fetch, so the grid is not touched then.
                if (IsDisposed)
                    return;
                // A null result binds an empty list. Outside select mode inactive formulas are
                // listed too, with Active showing their state.
                DGrid.DataSource = (list ?? Enumerable.Empty<TolidFormulaBusiness>())
                    .Where(q => !_selectMode || q.Status)
                    .OrderBy(q => q.Title)
                    .Select(q => new Row { Item = q, Title = q.Title, Date = q.DateSh, Description = q.Description, HazineSum = q.HazineSum, Active = q.Status })
                    .ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void SelectCurrent()
        {
            // With no current row, or a current row that is not a Row wrapper, nothing is selected
            // and the window stays open.
            if (DGrid.CurrentRow?.DataBoundItem is not Row row)
                return;
            SelectedGuid = row.Item.Guid;
            DialogResult = DialogResult.OK;
            Close();
        }

        private async Task DeleteAsync()
        {
            try
            {
                if (DGrid.CurrentRow?.DataBoundItem is not Row row)
                    return;
                // Only an explicit Yes goes on to the delete.
                if (MessageBox.Show(this, PacketParser.Utilities.GetTranslate("آیا از حذف فرمول " + row.Title + " اطمینان دارید؟"),
                        Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;
                var res = await row.Item.RemoveAsync(token: Token);
                // On failure the error is shown and the grid is not reloaded.
                if (res.HasError)
                {
                    MessageBox.Show(this, res.ErrorMessage, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // Reloading refetches and rebuilds the list, so the removed formula disappears.
                await LoadDataAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// A display wrapper whose DisplayName attributes become the grid's column headers. Item
        /// carries the formula for selecting and deleting, and its column is hidden.
        /// </summary>
        private sealed class Row
        {
            public TolidFormulaBusiness Item { get; set; }
            [DisplayName("عنوان")] public string Title { get; set; }
            [DisplayName("تاریخ")] public string Date { get; set; }
            [DisplayName("توضیحات")] public string Description { get; set; }
            [DisplayName("جمع هزینه ها")] public decimal HazineSum { get; set; }
            [DisplayName("فعال")] public bool Active { get; set; }
        }
    }
}
