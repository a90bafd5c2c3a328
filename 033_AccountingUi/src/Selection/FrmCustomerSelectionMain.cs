using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business.Accounting;
using Serilog;

namespace AccountingUi.Selection
{
    /// <summary>
    /// The chosen lists of persons (لیست اشخاص منتخب): each list with its code, title, description and number of
    /// persons (TafsilSelectedBusiness). Delete removes the chosen list. Opened to choose (isSelect), Select (Enter, or a
    /// double click) closes it with OK and gives the list's Guid and title (SelecteGuid, CurrentTitle).
    /// </summary>
    public class FrmCustomerSelectionMain : ListWindowBase
    {
        private readonly bool _isSelect;

        /// <summary>The chosen list's Guid once Select closed the window with OK.</summary>
        public Guid SelecteGuid { get; private set; }

        /// <summary>The chosen list's title once Select closed the window with OK.</summary>
        public string CurrentTitle { get; private set; } = "";

        public FrmCustomerSelectionMain(string contextGuid, bool isSelect)
            : base(contextGuid, "لیست اشخاص منتخب", 800, 480, centerParent: isSelect, autoColumns: true)
        {
            _isSelect = isSelect;
            if (_isSelect)
                AddButton("انتخاب", () => { SelectCurrent(); return Task.CompletedTask; });
            AddButton("حذف", DeleteAsync);
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter && _isSelect)
                {
                    e.Handled = true;
                    SelectCurrent();
                }
            };
        }

        protected override async Task<IList> ReadAsync()
            => (await TafsilSelectedBusiness.GetAllAsync(ContextGuid, Token) ?? Enumerable.Empty<TafsilSelectedBusiness>())
                .OrderBy(q => q.Title)
                .Select(q => new Row { Item = q, Code = q.Code, Title = q.Title, Description = q.Description, Count = q.SubItem })
                .ToList();

        protected override Task OnRowDoubleClickAsync()
        {
            SelectCurrent();
            return Task.CompletedTask;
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

        private Task DeleteAsync()
            => Selected<Row>() is Row row
                ? RemoveAskedAsync("آیا از حذف لیست " + row.Title + " اطمینان دارید؟", () => TafsilSelectedBusiness.RemoveAsync(ContextGuid, row.Item.Guid))
                : Task.CompletedTask;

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
