/*
 * Shows the distribution lists in a grid and routes its three actions to a detail form or to
 * removal. LoadReportAsync turns each loaded list into a Row. Each action finds the selected list
 * by the hidden Guid of the current row and fetches a fresh business object with it, rather than
 * acting on the grid row. Every action that reaches the detail form, and every confirmed delete
 * that finds its list, ends with ReloadAsync, so the grid shows the result.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using EntityCache.Business.Accounting.TozieList;

namespace AccountingUi.Report.TozieeList
{
    /// <summary>
    /// The distribution lists (لیست های توزیع), newest first: number, date, time, driver, car, cashier and the count
    /// and sum of their sales, returns and receipts. New (Insert) opens an empty list and Edit (Enter or a double
    /// click) the chosen one in FRMTozieeList_Detail; Delete (Del) removes the chosen list; the list reloads after.
    /// </summary>
    public class FRMTozieeList_Main : ReportGridForm
    {
        /// <summary>
        /// The hiddenColumn argument hides Row.Guid, so the Guid stays in each row for the actions
        /// but never shows as a column.
        /// </summary>
        public FRMTozieeList_Main(string contextGuid, IMenuAccess access)
            : base(contextGuid, access, "لیست های توزیع", 980, 520, "N0", withSum: false, centerParent: false, hiddenColumn: nameof(Row.Guid))
        {
            // A new list takes the same ShowDetailAsync path as Edit, so the grid also reloads
            // after it.
            AddAction("جدید (Insert)", Keys.Insert, async () => await ShowDetailAsync(await TozieListBusiness.GenerateWithDefualtsAsync(ContextGuid)));
            AddAction("ویرایش (Enter)", Keys.Enter, EditAsync, onDoubleClick: true);
            AddAction("حذف (Del)", Keys.Delete, DeleteAsync);
        }

        private async Task EditAsync()
        {
            // Both tests must pass: a Row is selected and a list is still found by its Guid.
            // Otherwise nothing opens, for example when the list was deleted elsewhere after the
            // last load.
            if (DGrid.CurrentRow?.DataBoundItem is Row row && await TozieListBusiness.GetAsync(ContextGuid, row.Guid) is TozieListBusiness item)
                await ShowDetailAsync(item);
        }

        private async Task ShowDetailAsync(TozieListBusiness item)
        {
            // The detail form is disposed once ShowAsync finishes. The reload below runs whether
            // the user saved or not.
            using (var frm = new FRMTozieeList_Detail(ContextGuid, item, Access))
                await frm.ShowAsync(this);
            await ReloadAsync();
        }

        protected override async Task LoadReportAsync()
        {
            var list = await TozieListBusiness.GetAllAsync(ContextGuid);
            // The form can close during the await; this skips binding to a grid that is already
            // disposed.
            if (IsDisposed)
                return;
            // A null result gives an empty grid. Sorting uses DateM instead of the DateSh display
            // text, so the newest list comes first by its real date.
            DGrid.DataSource = (list ?? Enumerable.Empty<TozieListRepostBusiness>())
                .OrderByDescending(q => q.DateM)
                .Select(q => new Row
                {
                    Guid = q.Guid, Number = q.Number, DateSh = q.DateSh, Time = q.Time, DriverName = q.DriverName, CarNumber = q.CarNumber,
                    CashierName = q.CashierName, SellCount = q.SellCount, SellSum = q.SellSum, BackSellCount = q.BackSellCount,
                    BackSellSum = q.BackSellSum, ReceptionCount = q.ReceptionCount, ReceptionSum = q.ReceptionSum, Description = q.Description
                })
                .ToList();
        }

        private async Task DeleteAsync()
        {
            // With no row selected, Delete does nothing and asks no question.
            if (DGrid.CurrentRow?.DataBoundItem is not Row row)
                return;
            if (MessageBox.Show(this, PacketParser.Utilities.GetTranslate("لیست توزیع انتخاب شده حذف شود؟"), Text,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            // The list is fetched again after confirmation; if it is gone, the method returns
            // without reloading.
            var item = await TozieListBusiness.GetAsync(ContextGuid, row.Guid);
            if (item == null)
                return;
            var ret = await item.RemoveAsync();
            // A failed removal shows its message, but the grid still reloads.
            if (ret.HasError)
                MessageBox.Show(this, ret.ErrorMessage, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            await ReloadAsync();
        }

        /// <summary>
        /// Each property becomes a grid column with its DisplayName as the header. Guid has none
        /// and is hidden through the base constructor.
        /// </summary>
        private sealed class Row
        {
            public Guid Guid { get; set; }
            [DisplayName("شماره")] public int Number { get; set; }
            [DisplayName("تاریخ")] public string DateSh { get; set; }
            [DisplayName("ساعت")] public string Time { get; set; }
            [DisplayName("راننده")] public string DriverName { get; set; }
            [DisplayName("پلاک")] public string CarNumber { get; set; }
            [DisplayName("صندوقدار")] public string CashierName { get; set; }
            [DisplayName("تعداد فروش")] public int SellCount { get; set; }
            [DisplayName("جمع فروش")] public decimal SellSum { get; set; }
            [DisplayName("تعداد برگشت")] public int BackSellCount { get; set; }
            [DisplayName("جمع برگشت")] public decimal BackSellSum { get; set; }
            [DisplayName("تعداد دریافت")] public int ReceptionCount { get; set; }
            [DisplayName("جمع دریافت")] public decimal ReceptionSum { get; set; }
            [DisplayName("شرح")] public string Description { get; set; }
        }
    }
}
