using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business.Accounting;
using FormCustom.Cache;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Selection
{
    /// <summary>
    /// The chosen lists of products (لیست کالاهای منتخب): each list with its code, title, description and number of
    /// products. New (F2) and Edit (F3, or a double click) open the list window (FrmProductSelection); Delete removes
    /// the chosen list.
    /// </summary>
    public class FrmProductSelectionMain : CacheBaseForm
    {
        private readonly IMenuAccess _access;
        private readonly DataGridView DGrid;

        public FrmProductSelectionMain(string contextGuid, IMenuAccess access) : base(contextGuid)
        {
            _access = access;
            DGrid = ListFormParts.NewGrid();
            DGrid.DataBindingComplete += (s, e) => { if (DGrid.Columns[nameof(Row.Item)] is DataGridViewColumn c) c.Visible = false; };
            DGrid.CellDoubleClick += async (s, e) => { if (e.RowIndex >= 0) await EditAsync(false); };
            var buttons = ListFormParts.NewButtonBar();
            var btnNew = ListFormParts.NewButton("جدید (F2)");
            var btnEdit = ListFormParts.NewButton("ویرایش (F3)");
            var btnDelete = ListFormParts.NewButton("حذف");
            btnNew.Click += async (s, e) => await EditAsync(true);
            btnEdit.Click += async (s, e) => await EditAsync(false);
            btnDelete.Click += async (s, e) => await DeleteAsync();
            buttons.Controls.AddRange(new Control[] { btnNew, btnEdit, btnDelete });
            Controls.Add(DGrid);
            Controls.Add(buttons);

            ListFormParts.SetLook(this, "لیست کالاهای منتخب", 800, 480, centerParent: false);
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
            await LoadDataAsync();
        }

        private async Task LoadDataAsync()
        {
            try
            {
                var list = await PrdSelectedBusiness.GetAllAsync(ContextGuid, token: Token);
                if (IsDisposed)
                    return;
                DGrid.DataSource = (list ?? Enumerable.Empty<PrdSelectedBusiness>())
                    .OrderBy(q => q.Title)
                    .Select(q => new Row { Item = q, Code = q.Code, Title = q.Title, Description = q.Description, Count = q.SubItem })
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
                PrdSelectedBusiness item;
                if (isNew)
                    item = new PrdSelectedBusiness(ContextGuid) { ChangeStatus = EntityChangeSt.New };
                else if (DGrid.CurrentRow?.DataBoundItem is Row row)
                {
                    item = await PrdSelectedBusiness.GetAsync(ContextGuid, row.Item.Guid, Token) ?? row.Item;
                    item.ChangeStatus = EntityChangeSt.Edited;
                }
                else
                    return;

                using (var frm = new FrmProductSelection(ContextGuid, item, _access))
                    frm.ShowDialog(this);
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
                if (MessageBox.Show(this, PacketParser.Utilities.GetTranslate("آیا از حذف لیست " + row.Title + " اطمینان دارید؟"),
                        Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;
                var res = await PrdSelectedBusiness.RemoveAsync(ContextGuid, row.Item.Guid);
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

        private sealed class Row
        {
            public PrdSelectedBusiness Item { get; set; }
            [DisplayName("کد")] public string Code { get; set; }
            [DisplayName("عنوان")] public string Title { get; set; }
            [DisplayName("توضیحات")] public string Description { get; set; }
            [DisplayName("تعداد کالا")] public int Count { get; set; }
        }
    }
}
