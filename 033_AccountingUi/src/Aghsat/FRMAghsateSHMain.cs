/*
 * Lists payable instalments in a ListWindowBase window and opens them for adding or editing.
 * ReadAsync reads the instalments matching the search text and maps each to a Row that keeps the
 * business object; pressing Enter in the search box reads again. EditAsync, handed to the base
 * window's New and Edit buttons, opens FRMAghsateSH on a new or the selected instalment and
 * reloads the list when that window returns OK.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business.Accounting.Aghsat;
using FormCustom;
using PacketParser.Filters.Khazane;
using Serilog;

namespace AccountingUi.Aghsat
{
    /// <summary>
    /// The instalments to pay (اقساط پرداختنی): number, party, due date, amount and state, nearest due date first;
    /// the words typed above the list narrow it (Enter). New (F2) and Edit (F3, or a double click) open the
    /// instalment window FRMAghsateSH; the list reloads after it saves.
    /// </summary>
    public class FRMAghsateSHMain : ListWindowBase
    {
        private readonly TextBox TXTSearch;

        public FRMAghsateSHMain(string contextGuid, IMenuAccess menu)
            : base(contextGuid, "اقساط پرداختنی", 900, 500, centerParent: false, autoColumns: true)
        {
            Access = menu;
            TXTSearch = new TextBox { Dock = DockStyle.Top };
            // Only Enter reloads, and it is marked handled; other keys just type.
            TXTSearch.KeyDown += async (s, e) => { if (e.KeyCode == Keys.Enter) { e.Handled = true; await ReloadAsync(); } };
            Controls.Add(TXTSearch);
            AddNewEditButtons(EditAsync);
        }

        public IMenuAccess Access { get; }

        protected override async Task<IList> ReadAsync()
        {
            // A null search text is sent as an empty string.
            var list = await AghsatShBusiness.GetAllAsync(ContextGuid, new AghsatShFilter { SearchString = TXTSearch.Text ?? "" });
            return (list ?? new System.Collections.Generic.List<AghsatShBusiness>())
                .OrderBy(q => q.DateSarResid)
                .Select(q => new Row
                {
                    Item = q,
                    Number = q.ID2,
                    Party = q.FullName,
                    DateSarResid = PacketParser.Utilities.MiladiToCalendar(q.DateSarResid),
                    Price = q.Price,
                    State = PacketParser.Utilities.GetDisplay(q.St),
                    Description = q.Description
                })
                .ToList();
        }

        private async Task EditAsync(bool isNew)
        {
            try
            {
                AghsatShBusiness item;
                // New starts from an instalment with default values; Edit uses the Item of the
                // current row, and with no current row nothing opens.
                if (isNew)
                    item = await AghsatShBusiness.GenerateNewWithDefaultsAsync(ContextGuid);
                else if (DGrid.CurrentRow?.DataBoundItem is Row row)
                    item = row.Item;
                else
                    return;
                // The dialog is disposed when it closes; only an OK result reloads the list, so
                // Cancel leaves it as it was.
                using (var frm = new FRMAghsateSH(ContextGuid, item, Access))
                {
                    if (frm.ShowDialog(this) != DialogResult.OK)
                        return;
                }
                await ReloadAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private sealed class Row
        {
            /// <summary>
            /// The business object behind the row, passed as it is to the edit window.
            /// </summary>
            public AghsatShBusiness Item { get; set; }
            [DisplayName("شماره")] public int Number { get; set; }
            [DisplayName("طرف حساب")] public string Party { get; set; }
            [DisplayName("سررسید")] public string DateSarResid { get; set; }
            [DisplayName("مبلغ")] public decimal Price { get; set; }
            [DisplayName("وضعیت")] public string State { get; set; }
            [DisplayName("توضیحات")] public string Description { get; set; }
        }
    }
}
