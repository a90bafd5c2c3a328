/*
 * Edits the product group selection lists in one window, with a grid of lists beside an editor
 * panel of title and ticked group tree. _current follows the grid's current row through
 * ShowCurrent, and NewList clears it so that the next save creates a list. SaveAsync reconciles
 * the list's detail rows with the ticked groups, saves, and then reloads the grid and selects the
 * saved list again. In pick mode, Enter on the grid, a double click or the Select button closes
 * the form with OK and sets SelectedGuid. F2 starts a new list, F5 saves and Escape closes.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Products.products_group;
using EntityCache.Business.Accounting.Selection.ProductGroup;
using AccountingUi.UC;
using FormCustom.Cache;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Selection.ProductGroup
{
    /// <summary>
    /// The chosen lists of product groups (لیست گروه های منتخب کالا): each list has a title and its groups. A list is
    /// added or edited (title, and the groups ticked on the group tree) and deleted here. Opened to pick one
    /// (isForSelect), Enter or a double click closes with OK and SelectedGuid holds the list.
    /// </summary>
    public class FrmProductGroupSelectionMain : CacheBaseForm
    {
        private readonly bool _isForSelect;
        private readonly DataGridView DGrid;
        private readonly TextBox TXTTitle;
        private readonly UcProductGroup UcGroups;
        private readonly Button BTNNew;
        private readonly Button BTNSave;
        private readonly Button BTNDelete;
        private readonly Button BTNSelect;
        /// <summary>
        /// The list shown in the editor; null means the next save creates a new list.
        /// </summary>
        private PrdGroupSelectedListBusiness _current;

        public Guid SelectedGuid { get; private set; }

        public FrmProductGroupSelectionMain(string contextGuid, bool isForSelect = false) : base(contextGuid)
        {
            _isForSelect = isForSelect;
            DGrid = ListFormParts.NewGrid();
            // Hides the Item column if binding created one, since it only carries the business
            // object.
            DGrid.DataBindingComplete += (s, e) => { if (DGrid.Columns[nameof(Row.Item)] is DataGridViewColumn c) c.Visible = false; };
            DGrid.SelectionChanged += (s, e) => ShowCurrent();
            // Header clicks have row index −1 and are ignored.
            DGrid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0 && _isForSelect) SelectCurrent(); };

            var editor = new Panel { Dock = DockStyle.Left, Width = 320 };
            TXTTitle = new TextBox { Dock = DockStyle.Top };
            // Check boxes let several groups be ticked for one list.
            UcGroups = new UcProductGroup { Dock = DockStyle.Fill, IsCheckBoxTree = true };
            editor.Controls.Add(UcGroups);
            editor.Controls.Add(TXTTitle);
            editor.Controls.Add(new Label { Dock = DockStyle.Top, Text = PacketParser.Utilities.GetTranslate("عنوان لیست و گروه های آن"), Height = 22 });

            var buttons = ListFormParts.NewButtonBar();
            BTNNew = ListFormParts.NewButton("جدید (F2)");
            BTNSave = ListFormParts.NewButton("ثبت (F5)");
            BTNDelete = ListFormParts.NewButton("حذف");
            BTNSelect = ListFormParts.NewButton("انتخاب");
            // The Select button appears only in pick mode.
            BTNSelect.Visible = isForSelect;
            BTNNew.Click += (s, e) => NewList();
            BTNSave.Click += async (s, e) => await SaveAsync();
            BTNDelete.Click += async (s, e) => await DeleteAsync();
            BTNSelect.Click += (s, e) => SelectCurrent();
            buttons.Controls.AddRange(new Control[] { BTNSelect, BTNNew, BTNSave, BTNDelete });
            Controls.Add(DGrid);
            Controls.Add(editor);
            Controls.Add(buttons);

            ListFormParts.SetLook(this, "لیست گروه های منتخب کالا", 900, 560);
            KeyDown += async (s, e) =>
            {
                switch (e.KeyCode)
                {
                    case Keys.F2:
                        e.Handled = true;
                        NewList();
                        break;
                    case Keys.F5:
                        e.Handled = true;
                        await SaveAsync();
                        break;
                    // Enter selects only while the grid has focus, so pressing Enter in the title
                    // box does not close the form.
                    case Keys.Enter when _isForSelect && DGrid.Focused:
                        e.Handled = true;
                        SelectCurrent();
                        break;
                    case Keys.Escape:
                        Close();
                        break;
                }
            };
        }

        /// <summary>
        /// The group tree gets the context before the data loads, so it is ready when ShowCurrent
        /// sets its ticks.
        /// </summary>
        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            UcGroups.SetContextGuid(ContextGuid);
            // Guid.Empty asks for no particular row to be selected.
            await LoadDataAsync(Guid.Empty);
        }

        private async Task LoadDataAsync(Guid current)
        {
            try
            {
                var lists = await PrdGroupSelectedListBusiness.GetAllAsync(ContextGuid);
                // If the form closed during the await, no control is touched.
                if (IsDisposed)
                    return;
                var rows = (lists ?? Enumerable.Empty<PrdGroupSelectedListBusiness>())
                    .OrderBy(q => q.Title)
                    .Select(q => new Row { Item = q, Code = q.Code, Title = q.Title, Count = q.SubItem, Description = q.Description })
                    .ToList();
                DGrid.DataSource = rows;
                var index = rows.FindIndex(r => r.Item.Guid == current);
                // CurrentCell must be a visible cell, so the first visible cell of the matching
                // row is used. When no row matches, the current cell is left as the grid set it.
                if (index >= 0)
                    DGrid.CurrentCell = DGrid.Rows[index].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
                // Rebinding may leave another row current, so the editor is refreshed from
                // whatever row is current now.
                ShowCurrent();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void ShowCurrent()
        {
            // With no current row, or one not bound to a Row, _current becomes null and the editor
            // is cleared.
            _current = (DGrid.CurrentRow?.DataBoundItem as Row)?.Item;
            TXTTitle.Text = _current?.Title ?? "";
            // Null clears the ticks, as NewList does.
            UcGroups.SelectedGroupGuids = _current?.DetList.Select(d => d.GetGroupGuid()).ToList();
        }

        private void NewList()
        {
            // Clearing the selection may run ShowCurrent through SelectionChanged, so the editor
            // is reset after it.
            DGrid.ClearSelection();
            _current = null;
            TXTTitle.Text = "";
            UcGroups.SelectedGroupGuids = null;
            TXTTitle.Focus();
        }

        private async Task SaveAsync()
        {
            var ret = new ReturnedSaveFuncInfo();
            var list = _current;
            try
            {
                // A new list gets its Guid at once, so its detail rows can carry it as MasterGuid
                // and the reload can select it again. An existing list is marked Edited instead.
                if (list == null)
                    list = new PrdGroupSelectedListBusiness(ContextGuid) { Guid = Guid.NewGuid(), Status = true };
                else
                    list.ChangeStatus = EntityChangeSt.Edited;
                // The title is normalized and trimmed; an empty result is an error and nothing is
                // saved.
                list.Title = PacketParser.Text.FixString(TXTTitle.Text).Trim();
                if (string.IsNullOrEmpty(list.Title))
                    ret.AddError(PacketParser.Utilities.GetTranslate("عنوان لیست را وارد نمایید"));
                else
                {
                    var ticked = UcGroups.SelectedGroupGuids;
                    // Drops detail rows whose group is no longer ticked; the snapshot is needed
                    // because RemoveFromDetList changes DetList.
                    foreach (var det in list.DetList.Where(d => !ticked.Contains(d.GetGroupGuid())).ToList())
                        list.RemoveFromDetList(det);
                    // Adds a detail row only for ticked groups the list lacks. For example, if the
                    // list holds A and B and B and C are ticked, A is removed, C is added and B is
                    // kept.
                    foreach (var groupGuid in ticked.Where(g => list.DetList.All(d => d.GetGroupGuid() != g)))
                    {
                        var det = new PrdGroupSelectedDetListBusiness(ContextGuid) { MasterGuid = list.Guid, Status = true };
                        await det.SetGroupGuid(groupGuid);
                        list.AddToDetList(det);
                    }
                    ret.AddReturnedValue(await list.SaveAsync(system, default));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            // On any error, including an empty title, the result is shown and the editor keeps the
            // user's input; nothing reloads.
            if (ret.HasError)
            {
                await this.ShowReturnedSavedFuncInfoAsync(ret);
                return;
            }
            // Reloads and selects the saved list by its Guid.
            await LoadDataAsync(list.Guid);
        }

        private async Task DeleteAsync()
        {
            if (_current == null)
                return;
            // Only a Yes answer deletes the list.
            if (MessageBox.Show(this, PacketParser.Utilities.GetTranslate($"لیست {_current.Title} حذف شود؟"), Text, MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;
            var ret = await PrdGroupSelectedListBusiness.RemoveAsync(ContextGuid, _current.Guid);
            if (ret.HasError)
            {
                await this.ShowReturnedSavedFuncInfoAsync(ret);
                return;
            }
            // After a delete, no particular row is selected.
            await LoadDataAsync(Guid.Empty);
        }

        private void SelectCurrent()
        {
            // With no current list, nothing happens and the window stays open.
            if (_current == null)
                return;
            SelectedGuid = _current.Guid;
            DialogResult = DialogResult.OK;
            Close();
        }

        private sealed class Row
        {
            public PrdGroupSelectedListBusiness Item { get; set; }
            [DisplayName("کد")] public string Code { get; set; }
            [DisplayName("عنوان")] public string Title { get; set; }
            [DisplayName("تعداد گروه")] public int Count { get; set; }
            [DisplayName("توضیحات")] public string Description { get; set; }
        }
    }
}
