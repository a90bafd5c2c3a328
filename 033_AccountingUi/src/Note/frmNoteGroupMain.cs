using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business.Accounting.Note;
using FormCustom;
using Serilog;

namespace AccountingUi.Note
{
    /// <summary>
    /// The note groups: picks one (Enter, a double click or "انتخاب" closes with OK and Current);
    /// New (F2) and Edit (F3) open the group window (frmNoteGroup) and the list reloads after it.
    /// Written from its caller (frmNoteNew).
    /// </summary>
    public class frmNoteGroupMain : AccountingBaseForm
    {
        private readonly DataGridView DGrid;

        public NoteGroupBusiness Current => (DGrid.CurrentRow?.DataBoundItem as Row)?.Item;

        public frmNoteGroupMain(string contextGuid) : base(contextGuid)
        {
            DGrid = ListFormParts.NewGrid();
            DGrid.DataBindingComplete += (s, e) => { if (DGrid.Columns[nameof(Row.Item)] is DataGridViewColumn c) c.Visible = false; };
            DGrid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) Select(); };
            var buttons = ListFormParts.NewButtonBar();
            var btnSelect = ListFormParts.NewButton("انتخاب");
            var btnNew = ListFormParts.NewButton("جدید (F2)");
            var btnEdit = ListFormParts.NewButton("ویرایش (F3)");
            btnSelect.Click += (s, e) => Select();
            btnNew.Click += async (s, e) => await EditAsync(true);
            btnEdit.Click += async (s, e) => await EditAsync(false);
            buttons.Controls.AddRange(new Control[] { btnSelect, btnNew, btnEdit });
            Controls.Add(DGrid);
            Controls.Add(buttons);
            ListFormParts.SetLook(this, "گروه یادداشت ها", 500, 420);
            KeyDown += async (s, e) =>
            {
                switch (e.KeyCode)
                {
                    case Keys.Enter: e.Handled = true; Select(); break;
                    case Keys.F2: e.Handled = true; await EditAsync(true); break;
                    case Keys.F3: e.Handled = true; await EditAsync(false); break;
                    case Keys.Escape: Close(); break;
                }
            };
            Load += async (s, e) => await LoadDataAsync();
        }

        private new void Select()
        {
            if (Current == null) return;
            DialogResult = DialogResult.OK;
            Close();
        }

        private async Task LoadDataAsync()
        {
            try
            {
                var list = await NoteGroupBusiness.GetAllAsync(ContextGuid);
                if (IsDisposed) return;
                DGrid.DataSource = (list ?? Enumerable.Empty<NoteGroupBusiness>())
                    .OrderBy(q => q.Name)
                    .Select(q => new Row { Item = q, Name = q.Name })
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
                var item = isNew ? new NoteGroupBusiness(ContextGuid) : Current;
                if (item == null) return;
                using (var frm = new frmNoteGroup(ContextGuid, item))
                {
                    if (await frm.ShowAsync(this) != DialogResult.OK) return;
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
            public NoteGroupBusiness Item { get; set; }
            [DisplayName("نام گروه")] public string Name { get; set; }
        }
    }
}
