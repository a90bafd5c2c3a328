/*
 * Shows the product selection lists through ListWindowBase. ReadAsync supplies the rows sorted by
 * title, and a null result from the business layer counts as an empty list. New and Edit both go
 * through EditAsync, which opens FrmProductSelection modally and reloads the list once that window
 * closes, whatever its result. Delete asks for confirmation and removes the current list.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Selection
{
    /// <summary>
    /// The chosen lists of products (لیست کالاهای منتخب): each list with its code, title, description and number of
    /// products. New (F2) and Edit (F3, or a double click) open the list window (FrmProductSelection); Delete removes
    /// the chosen list.
    /// </summary>
    public class FrmProductSelectionMain : ListWindowBase
    {
        /// <summary>
        /// Passed on unchanged to every FrmProductSelection this window opens.
        /// </summary>
        private readonly IMenuAccess _access;

        public FrmProductSelectionMain(string contextGuid, IMenuAccess access)
            : base(contextGuid, "لیست کالاهای منتخب", 800, 480, centerParent: false, autoColumns: true)
        {
            _access = access;
            // EditAsync serves both buttons; its flag chooses between a new list and the current
            // row's list.
            AddNewEditButtons(EditAsync);
            AddButton("حذف", DeleteAsync);
        }

        /// <summary>
        /// Each row keeps its business object in Item for Edit and Delete; Count is taken from
        /// SubItem.
        /// </summary>
        protected override async Task<IList> ReadAsync()
            => (await PrdSelectedBusiness.GetAllAsync(ContextGuid, token: Token) ?? Enumerable.Empty<PrdSelectedBusiness>())
                .OrderBy(q => q.Title)
                .Select(q => new Row { Item = q, Code = q.Code, Title = q.Title, Description = q.Description, Count = q.SubItem })
                .ToList();

        private async Task EditAsync(bool isNew)
        {
            try
            {
                PrdSelectedBusiness item;
                // A new list starts with the New change status; an existing list is read again so
                // the editor gets a fresh copy. If that read returns null, the row's own object is
                // used, and either way it is marked Edited.
                if (isNew)
                    item = new PrdSelectedBusiness(ContextGuid) { ChangeStatus = EntityChangeSt.New };
                else if (DGrid.CurrentRow?.DataBoundItem is Row row)
                {
                    // The current row's list is read again so the editor gets a fresh copy; the
                    // row's own object is used when the read returns null.
                    item = await PrdSelectedBusiness.GetAsync(ContextGuid, row.Item.Guid, Token) ?? row.Item;
                    item.ChangeStatus = EntityChangeSt.Edited;
                }
                else
                    return;

                // The editor is disposed once it closes.
                using (var frm = new FrmProductSelection(ContextGuid, item, _access))
                    frm.ShowDialog(this);
                // The list reloads whatever the editor's result, so saved changes appear.
                await ReloadAsync();
            }
            catch (Exception ex)
            {
                // Exceptions are only logged.
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// With no selected row, nothing happens.
        /// </summary>
        private Task DeleteAsync()
            => Selected<Row>() is Row row
                ? RemoveAskedAsync("آیا از حذف لیست " + row.Title + " اطمینان دارید؟", () => PrdSelectedBusiness.RemoveAsync(ContextGuid, row.Item.Guid))
                : Task.CompletedTask;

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
