using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.Cache;
using Serilog;

namespace AccountingUi.HesabGroup
{
    /// <summary>
    /// The account groups (گروه حساب ها): code, name and account type of each active group. New (F2), Edit (F3 or a
    /// double click) open the group window (frmHesabGroupMain); Delete (Del) removes the chosen group. The list
    /// reloads after each change.
    /// </summary>
    public class frmHesabGroupList : CacheBaseForm
    {
        private readonly DataGridView DGrid;

        public frmHesabGroupList(string contextGuid) : base(contextGuid)
        {
            DGrid = ListFormParts.NewGrid();
            DGrid.DataBindingComplete += (s, e) => { if (DGrid.Columns[nameof(Row.Item)] is DataGridViewColumn c) c.Visible = false; };
            DGrid.CellDoubleClick += async (s, e) => { if (e.RowIndex >= 0) await EditAsync(false); };
            var buttons = ListFormParts.NewButtonBar();
            var btnNew = ListFormParts.NewButton("جدید (F2)");
            var btnEdit = ListFormParts.NewButton("ویرایش (F3)");
            var btnDelete = ListFormParts.NewButton("حذف (Del)");
            btnNew.Click += async (s, e) => await EditAsync(true);
            btnEdit.Click += async (s, e) => await EditAsync(false);
            btnDelete.Click += async (s, e) => await DeleteAsync();
            buttons.Controls.AddRange(new Control[] { btnNew, btnEdit, btnDelete });
            Controls.Add(DGrid);
            Controls.Add(buttons);
            ListFormParts.SetLook(this, "گروه حساب ها", 640, 480, centerParent: false);
            KeyDown += async (s, e) =>
            {
                switch (e.KeyCode)
                {
                    case Keys.F2: e.Handled = true; await EditAsync(true); break;
                    case Keys.F3: e.Handled = true; await EditAsync(false); break;
                    case Keys.Delete: e.Handled = true; await DeleteAsync(); break;
                    case Keys.Escape: Close(); break;
                }
            };
            Load += async (s, e) => await LoadDataAsync();
        }

        private async Task LoadDataAsync()
        {
            try
            {
                var groups = await HesabGroupBusiness.GetAllAsync(ContextGuid, token: Token);
                var types = HesabTypeBusiness.GetAll(ContextGuid, false)?.ToDictionary(q => q.Guid, q => q.Name);
                if (IsDisposed)
                    return;
                DGrid.DataSource = (groups ?? Enumerable.Empty<HesabGroupBusiness>())
                    .OrderBy(q => q.Code)
                    .Select(q => new Row
                    {
                        Item = q, Code = q.Code, Name = q.Name,
                        Type = types != null && types.TryGetValue(q.TypeGuid, out var type) ? type : ""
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
                HesabGroupBusiness item;
                if (isNew)
                    item = new HesabGroupBusiness(ContextGuid);
                else if (DGrid.CurrentRow?.DataBoundItem is Row row)
                    item = row.Item;
                else
                    return;

                var frm = new frmHesabGroupMain(ContextGuid, item);
                if (await frm.ShowAsync(this) == DialogResult.OK)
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
                if (MessageBox.Show(this, PacketParser.Utilities.GetTranslate("مایل به حذف گروه حساب انتخاب شده هستید ؟"),
                        PacketParser.Utilities.GetTranslate("پیغام سیستم"), MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading) != DialogResult.Yes)
                    return;
                var res = await HesabGroupBusiness.RemoveAsync(ContextGuid, row.Item.Guid, token: Token);
                if (res.HasError)
                {
                    this.ShowError(await res.GetErrorMessageAsync());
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
            public HesabGroupBusiness Item { get; set; }
            [DisplayName("کد")] public int Code { get; set; }
            [DisplayName("نام گروه")] public string Name { get; set; }
            [DisplayName("نوع حساب")] public string Type { get; set; }
        }
    }
}
