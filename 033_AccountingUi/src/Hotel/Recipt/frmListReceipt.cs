using System;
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
    public class frmListReceipt : AccountingBaseForm
    {
        private readonly DataGridView DGrid;

        public frmListReceipt(string contextGuid) : base(contextGuid)
        {
            ListFormParts.SetLook(this, "لیست پذیرش ها", 950, 500);
            DGrid = ListFormParts.NewGrid(false);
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
            DGrid.CellDoubleClick += async (s, e) => await EditAsync();
            var bar = ListFormParts.NewButtonBar();
            var btnNew = ListFormParts.NewButton("جدید");
            var btnEdit = ListFormParts.NewButton("ویرایش");
            var btnDelete = ListFormParts.NewButton("حذف");
            btnNew.Click += async (s, e) => await OpenAsync(new ReceiptBusiness(ContextGuid));
            btnEdit.Click += async (s, e) => await EditAsync();
            btnDelete.Click += async (s, e) => await DeleteAsync();
            bar.Controls.AddRange(new Control[] { btnNew, btnEdit, btnDelete });
            Controls.Add(DGrid);
            Controls.Add(bar);
            Load += async (s, e) => await LoadDataAsync();
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Escape)
                    Close();
            };
        }

        private async Task LoadDataAsync()
        {
            try
            {
                var list = await ReceiptBusiness.GetAllAsync(ContextGuid, new ReceiptFilter());
                DGrid.DataSource = list?.OrderByDescending(p => p.DateM).ThenByDescending(p => p.Number).ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task<ReceiptBusiness> GetCurrentAsync()
        {
            if (!(DGrid.CurrentRow?.DataBoundItem is ReceiptReportBusiness row))
                return null;
            return await ReceiptBusiness.GetAsync(ContextGuid, row.Guid);
        }

        private async Task OpenAsync(ReceiptBusiness receipt)
        {
            try
            {
                if (receipt == null)
                    return;
                if (new frmReceipt(ContextGuid, receipt).ShowDialog(this) == DialogResult.OK)
                    await LoadDataAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task EditAsync() => await OpenAsync(await GetCurrentAsync());

        private async Task DeleteAsync()
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var receipt = await GetCurrentAsync();
                if (receipt == null)
                    return;
                if (MessageBox.Show(@"آیا برای حذف کردن مطمئن هستید؟", @"هشدار", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) != DialogResult.Yes)
                    return;
                res.AddReturnedValue(await receipt.RemoveAsync(EnSystem.Hotel));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            if (res.HasError)
                await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
            await LoadDataAsync();
        }
    }
}
