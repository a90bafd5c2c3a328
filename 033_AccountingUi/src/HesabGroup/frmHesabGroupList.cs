/*
 * Shows account groups in a grid of Row objects. Each Row holds the group itself plus its code,
 * its name and the name of its account type, which is looked up by the group's TypeGuid. ReadAsync
 * supplies the rows the base window binds. EditAsync and DeleteAsync both act on the Row under the
 * grid's current row, and each calls ReloadAsync only after its change succeeds. The Delete button
 * and the Delete key go through the same DeleteAsync. Exceptions are logged and swallowed, so the
 * user sees an error only when the removal result itself reports one.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business.Accounting;
using FormCustom;
using Serilog;

namespace AccountingUi.HesabGroup
{
    /// <summary>
    /// The account groups (گروه حساب ها): code, name and account type of each active group. New (F2), Edit (F3 or a
    /// double click) open the group window (frmHesabGroupMain); Delete (Del) removes the chosen group. The list
    /// reloads after each change.
    /// </summary>
    public class frmHesabGroupList : ListWindowBase
    {
        public frmHesabGroupList(string contextGuid)
            : base(contextGuid, "گروه حساب ها", 640, 480, centerParent: false, autoColumns: true)
        {
            AddNewEditButtons(EditAsync);
            AddButton("حذف (Del)", DeleteAsync);
            // The key is marked handled before the await, so no other handling of the Delete key
            // runs for this press.
            KeyDown += async (s, e) => { if (e.KeyCode == Keys.Delete) { e.Handled = true; await DeleteAsync(); } };
        }

        protected override async Task<IList> ReadAsync()
        {
            var groups = await HesabGroupBusiness.GetAllAsync(ContextGuid, token: Token);
            // The type names become a Guid-to-name map so each group's type is found without
            // searching. ToDictionary throws if two types share a Guid, and the whole map is null
            // when GetAll returns null.
            var types = HesabTypeBusiness.GetAll(ContextGuid, false)?.ToDictionary(q => q.Guid, q => q.Name);
            // A null group list gives an empty grid rather than an exception. A group whose
            // TypeGuid is not in the map, or any group when the map is null, shows an empty type.
            return (groups ?? Enumerable.Empty<HesabGroupBusiness>())
                .OrderBy(q => q.Code)
                .Select(q => new Row
                {
                    Item = q, Code = q.Code, Name = q.Name,
                    Type = types != null && types.TryGetValue(q.TypeGuid, out var type) ? type : ""
                })
                .ToList();
        }

        private async Task EditAsync(bool isNew)
        {
            try
            {
                HesabGroupBusiness item;
                // Edit needs a current Row. With no row selected, nothing opens.
                if (isNew)
                    item = new HesabGroupBusiness(ContextGuid);
                else if (DGrid.CurrentRow?.DataBoundItem is Row row)
                    item = row.Item;
                else
                    return;

                var frm = new frmHesabGroupMain(ContextGuid, item);
                // The list reloads only when the dialog ends with OK, so a cancelled dialog leaves
                // the grid untouched.
                if (await frm.ShowAsync(this) == DialogResult.OK)
                    await ReloadAsync();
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
                // No is the default button (Button2), so pressing Enter on the question does not
                // delete.
                if (MessageBox.Show(this, PacketParser.Utilities.GetTranslate("مایل به حذف گروه حساب انتخاب شده هستید ؟"),
                        PacketParser.Utilities.GetTranslate("پیغام سیستم"), MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading) != DialogResult.Yes)
                    return;
                // The group is removed by its Guid. If the result has errors, they are shown and
                // the grid is not reloaded.
                var res = await HesabGroupBusiness.RemoveAsync(ContextGuid, row.Item.Guid, token: Token);
                if (res.HasError)
                {
                    this.ShowError(await res.GetErrorMessageAsync());
                    return;
                }
                await ReloadAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Item keeps the business object behind each line so edit and delete can reach it. The
        /// DisplayName captions label the other three values.
        /// </summary>
        private sealed class Row
        {
            public HesabGroupBusiness Item { get; set; }
            [DisplayName("کد")] public int Code { get; set; }
            [DisplayName("نام گروه")] public string Name { get; set; }
            [DisplayName("نوع حساب")] public string Type { get; set; }
        }
    }
}
