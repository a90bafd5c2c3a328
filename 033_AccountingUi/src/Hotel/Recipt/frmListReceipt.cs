/*
 * Loads receptions with an unset ReceiptFilter and orders them by DateM, then by Number, both
 * descending. The grid's items are expected to be ReceiptReportBusiness report rows, so
 * GetCurrentAsync reloads the full ReceiptBusiness by Guid before any edit or delete. OpenAsync
 * shows frmReceipt modally and reloads only when it returns OK. Delete hands GetCurrentAsync and
 * RemoveAsync(EnSystem.Hotel) to the base RemoveConfirmedAsync.
 */
using System;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business.Accounting.Hotel;
using EntityCache.Business.Accounting.Hotel.ReportsT;
using FormCustom;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters.Hotel;
using Serilog;

namespace AccountingUi.Hotel.Recipt
{
    /// <summary>
    /// The receptions, newest first: number, date, guest, presenter, people, total, discount and user.
    /// New and Edit open frmReceipt; Delete removes the reception (and its order) through
    /// ReceiptBusiness.RemoveAsync.
    /// </summary>
    public class frmListReceipt : ListWindowBase
    {
        public frmListReceipt(string contextGuid) : base(contextGuid, "لیست پذیرش ها", 950, 500)
        {
            DGrid.RowHeadersVisible = false;
            DGrid.AddBoundColumn(nameof(ReceiptReportBusiness.Number), "شماره");
            DGrid.AddBoundColumn(nameof(ReceiptReportBusiness.DateSh), "تاریخ");
            DGrid.AddBoundColumn(nameof(ReceiptReportBusiness.CustomerName), "مهمان");
            DGrid.AddBoundColumn(nameof(ReceiptReportBusiness.ProsenterName), "معرف");
            DGrid.AddBoundColumn(nameof(ReceiptReportBusiness.PeopleCount), "نفرات");
            DGrid.AddBoundColumn(nameof(ReceiptReportBusiness.TotalPrice), "مبلغ");
            DGrid.AddBoundColumn(nameof(ReceiptReportBusiness.Discount), "تخفیف");
            DGrid.AddBoundColumn(nameof(ReceiptReportBusiness.UserName), "کاربر");
            DGrid.AddBoundColumn(nameof(ReceiptReportBusiness.Description), "توضیحات");
            // A new ReceiptBusiness starts with no number. frmReceipt fetches the next free number
            // when Number is zero or less.
            AddButton("جدید", () => OpenAsync(new ReceiptBusiness(ContextGuid)));
            AddButton("ویرایش", EditAsync);
            AddButton("حذف", () => RemoveConfirmedAsync(GetCurrentAsync, receipt => receipt.RemoveAsync(EnSystem.Hotel)));
        }

        protected override async Task<IList> ReadAsync()
            => (await ReceiptBusiness.GetAllAsync(ContextGuid, new ReceiptFilter()))
                ?.OrderByDescending(p => p.DateM).ThenByDescending(p => p.Number).ToList();

        protected override Task OnRowDoubleClickAsync() => EditAsync();

        private async Task<ReceiptBusiness> GetCurrentAsync()
        {
            // With no current row, or a row of another type, this returns null, and OpenAsync then
            // does nothing.
            if (!(DGrid.CurrentRow?.DataBoundItem is ReceiptReportBusiness row))
                return null;
            return await ReceiptBusiness.GetAsync(ContextGuid, row.Guid);
        }

        private async Task OpenAsync(ReceiptBusiness receipt)
        {
            try
            {
                // This also covers GetAsync returning null for a Guid it cannot load.
                if (receipt == null)
                    return;
                // ShowDialog blocks until frmReceipt closes, and only an OK result reloads the
                // list.
                if (new frmReceipt(ContextGuid, receipt).ShowDialog(this) == DialogResult.OK)
                    await ReloadAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task EditAsync() => await OpenAsync(await GetCurrentAsync());
    }
}
