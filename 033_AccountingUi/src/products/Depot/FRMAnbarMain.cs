/*
 * Depots for the accounting system are loaded into a grid, sorted by name, and each one is wrapped
 * in a Row that keeps the business object next to the shown columns. LoadDataAsync is the only
 * refresh path. A new or edited depot reloads the grid only when FRMAnbar returns OK, and a delete
 * reloads it only when the removal reports no error. In select mode, SelectCurrent reads the Guid
 * from the current Row's business object before closing.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business;
using FormCustom.Cache;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Products.Depot
{
    /// <summary>
    /// The depots (انبارها): every depot with its description and state. New (F2) and Edit (F3, or a double click)
    /// open the depot window (FRMAnbar); Delete removes the chosen depot. Opened to pick one (selectMode), Enter or a
    /// double click closes with OK and SelectedGuid holds the depot.
    /// </summary>
    public class FRMAnbarMain : CacheBaseForm
    {
        /// <summary>
        /// Decides whether a double click selects or edits, and whether Enter does anything at all.
        /// </summary>
        private readonly bool _selectMode;
        private readonly IMenuAccess _access;
        private readonly DataGridView DGrid;

        public Guid SelectedGuid { get; private set; }

        public FRMAnbarMain(string contextGuid, bool selectMode, IMenuAccess access) : base(contextGuid)
        {
            _selectMode = selectMode;
            _access = access;
            DGrid = ListFormParts.NewGrid();
            // Hides the Item column after each binding, if the binding created one, so the
            // business object stays reachable through DataBoundItem without being shown.
            DGrid.DataBindingComplete += (s, e) => { if (DGrid.Columns[nameof(Row.Item)] is DataGridViewColumn c) c.Visible = false; };
            DGrid.CellDoubleClick += async (s, e) =>
            {
                // A double click on the column header has RowIndex -1 and is ignored.
                if (e.RowIndex < 0) return;
                if (_selectMode) SelectCurrent();
                else await EditAsync(false);
            };
            var buttons = ListFormParts.NewButtonBar();
            var btnNew = ListFormParts.NewButton("جدید (F2)");
            var btnEdit = ListFormParts.NewButton("ویرایش (F3)");
            var btnDelete = ListFormParts.NewButton("حذف");
            var btnSelect = ListFormParts.NewButton("انتخاب");
            btnSelect.Visible = selectMode;
            // With no access object all three buttons are enabled; otherwise the Depot flag
            // decides, so false disables New, Edit and Delete together.
            btnNew.Enabled = btnEdit.Enabled = btnDelete.Enabled = access?.Depot ?? true;
            btnNew.Click += async (s, e) => await EditAsync(true);
            btnEdit.Click += async (s, e) => await EditAsync(false);
            btnDelete.Click += async (s, e) => await DeleteAsync();
            btnSelect.Click += (s, e) => SelectCurrent();
            buttons.Controls.AddRange(new Control[] { btnSelect, btnNew, btnEdit, btnDelete });
            Controls.Add(DGrid);
            Controls.Add(buttons);

            ListFormParts.SetLook(this, "انبارها", 760, 480, centerParent: selectMode);
            KeyDown += async (s, e) =>
            {
                switch (e.KeyCode)
                {
                    // F2 and F3 act only while their buttons are enabled, so the keyboard follows
                    // the same access rule as the buttons.
                    case Keys.F2 when btnNew.Enabled:
                        e.Handled = true;
                        await EditAsync(true);
                        break;
                    case Keys.F3 when btnEdit.Enabled:
                        e.Handled = true;
                        await EditAsync(false);
                        break;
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
                var list = await DepotBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting, status: null);
                // The form may close while the query runs, so the grid is not bound after
                // disposal.
                if (IsDisposed)
                    return;
                // A null result binds an empty list instead of throwing.
                DGrid.DataSource = (list ?? Enumerable.Empty<DepotBusiness>())
                    .OrderBy(q => q.Name)
                    .Select(q => new Row { Item = q, Name = q.Name, Description = q.Description, Active = q.Status })
                    .ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void SelectCurrent()
        {
            // With no current row nothing happens: SelectedGuid keeps its previous value and the
            // form stays open.
            if (DGrid.CurrentRow?.DataBoundItem is not Row row)
                return;
            SelectedGuid = row.Item.Guid;
            DialogResult = DialogResult.OK;
            Close();
        }

        private async Task EditAsync(bool isNew)
        {
            try
            {
                DepotBusiness item;
                // A new depot is a fresh object, while an edit passes the bound object itself to
                // FRMAnbar.
                if (isNew)
                    item = new DepotBusiness(ContextGuid);
                else if (DGrid.CurrentRow?.DataBoundItem is Row row)
                    item = row.Item;
                else
                    return;

                using (var frm = new FRMAnbar(ContextGuid, item))
                {
                    // Any result other than OK skips the reload; the editor is disposed by the
                    // using block either way.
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

        private async Task DeleteAsync()
        {
            try
            {
                if (DGrid.CurrentRow?.DataBoundItem is not Row row)
                    return;
                if (MessageBox.Show(this, PacketParser.Utilities.GetTranslate("آیا از حذف انبار " + row.Name + " اطمینان دارید؟"),
                        Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;
                var res = await row.Item.RemoveAsync();
                // A failed removal shows its message and leaves the grid as it was.
                if (res.HasError)
                {
                    MessageBox.Show(this, res.ErrorMessage, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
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
        /// A display projection for the grid: the DisplayName attributes give the column headers,
        /// and Item links each row back to its depot.
        /// </summary>
        private sealed class Row
        {
            public DepotBusiness Item { get; set; }
            [DisplayName("نام انبار")] public string Name { get; set; }
            [DisplayName("توضیحات")] public string Description { get; set; }
            [DisplayName("فعال")] public bool Active { get; set; }
        }
    }
}
