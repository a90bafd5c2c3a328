using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business.Accounting;
using FormCustom.Cache;
using Serilog;

namespace AccountingUi.Selection
{
    /// <summary>
    /// The chosen lists of persons (لیست اشخاص منتخب): each list with its code, title, description and number of
    /// persons (TafsilSelectedBusiness). Delete removes the chosen list. Opened to choose (isSelect), Select (Enter, or a
    /// double click) closes it with OK and gives the list's Guid and title (SelecteGuid, CurrentTitle).
    /// </summary>
    public class FrmCustomerSelectionMain : CacheBaseForm
    {
        private readonly bool _isSelect;
        private readonly DataGridView DGrid;

        /// <summary>The chosen list's Guid once Select closed the window with OK.</summary>
        public Guid SelecteGuid { get; private set; }

        /// <summary>The chosen list's title once Select closed the window with OK.</summary>
        public string CurrentTitle { get; private set; } = "";

        public FrmCustomerSelectionMain(string contextGuid, bool isSelect) : base(contextGuid)
        {
            _isSelect = isSelect;
            DGrid = ListFormParts.NewGrid();
            DGrid.DataBindingComplete += (s, e) => { if (DGrid.Columns[nameof(Row.Item)] is DataGridViewColumn c) c.Visible = false; };
            DGrid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) SelectCurrent(); };
            var buttons = ListFormParts.NewButtonBar();
            var btnDelete = ListFormParts.NewButton("حذف");
            btnDelete.Click += async (s, e) => await DeleteAsync();
            if (_isSelect)
            {
                var btnSelect = ListFormParts.NewButton("انتخاب");
                btnSelect.Click += (s, e) => SelectCurrent();
                buttons.Controls.Add(btnSelect);
            }
            buttons.Controls.Add(btnDelete);
            Controls.Add(DGrid);
            Controls.Add(buttons);

            ListFormParts.SetLook(this, "لیست اشخاص منتخب", 800, 480, centerParent: isSelect);
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter && _isSelect)
                {
                    e.Handled = true;
                    SelectCurrent();
                }
                else if (e.KeyCode == Keys.Escape)
                    Close();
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
                var list = await TafsilSelectedBusiness.GetAllAsync(ContextGuid, Token);
                if (IsDisposed)
                    return;
                DGrid.DataSource = (list ?? Enumerable.Empty<TafsilSelectedBusiness>())
                    .OrderBy(q => q.Title)
                    .Select(q => new Row { Item = q, Code = q.Code, Title = q.Title, Description = q.Description, Count = q.SubItem })
                    .ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void SelectCurrent()
        {
            if (!_isSelect || !(DGrid.CurrentRow?.DataBoundItem is Row row))
                return;
            SelecteGuid = row.Item.Guid;
            CurrentTitle = row.Title;
            DialogResult = DialogResult.OK;
            Close();
        }

        private async Task DeleteAsync()
        {
            try
            {
                if (!(DGrid.CurrentRow?.DataBoundItem is Row row))
                    return;
                if (MessageBox.Show(this, PacketParser.Utilities.GetTranslate("آیا از حذف لیست " + row.Title + " اطمینان دارید؟"),
                        Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;
                var res = await TafsilSelectedBusiness.RemoveAsync(ContextGuid, row.Item.Guid);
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
            public TafsilSelectedBusiness Item { get; set; }
            [DisplayName("کد")] public string Code { get; set; }
            [DisplayName("عنوان")] public string Title { get; set; }
            [DisplayName("توضیحات")] public string Description { get; set; }
            [DisplayName("تعداد اشخاص")] public int Count { get; set; }
        }
    }
}
