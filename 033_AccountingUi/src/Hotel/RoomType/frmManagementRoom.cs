using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business.Accounting.Bill;
using EntityCache.Business.Accounting.Bill.Reports;
using FormCustom;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters.Hotel;
using Serilog;

namespace AccountingUi.Hotel.RoomType
{
    /// <summary>
    /// The rooms (placements) by number: hall, group, beds, price and state. New and Edit open the room
    /// dialog (frmRoom); Delete makes the room inactive.
    /// </summary>
    public class frmManagementRoom : AccountingBaseForm
    {
        private readonly DataGridView DGrid;

        public frmManagementRoom(string contextGuid) : base(contextGuid)
        {
            ListFormParts.SetLook(this, "مدیریت اتاق ها", 900, 500);
            DGrid = ListFormParts.NewGrid(false);
            DGrid.RowHeadersVisible = false;
            DGrid.AddBoundColumn(nameof(PlacementReportsBusiness.Number), "شماره");
            DGrid.AddBoundColumn(nameof(PlacementReportsBusiness.Title), "عنوان");
            DGrid.AddBoundColumn(nameof(PlacementReportsBusiness.HallName), "سالن");
            DGrid.AddBoundColumn(nameof(PlacementReportsBusiness.PlacementGroupName), "گروه");
            DGrid.AddBoundColumn(nameof(PlacementReportsBusiness.ItemCount), "تعداد تخت");
            DGrid.AddBoundColumn(nameof(PlacementReportsBusiness.SumPrice), "قیمت هر شب");
            DGrid.AddBoundColumn(nameof(PlacementReportsBusiness.StateForDisplay), "وضعیت");
            DGrid.CellDoubleClick += async (s, e) => await EditAsync();
            var bar = ListFormParts.NewButtonBar();
            var btnNew = ListFormParts.NewButton("جدید");
            var btnEdit = ListFormParts.NewButton("ویرایش");
            var btnDelete = ListFormParts.NewButton("حذف");
            btnNew.Click += async (s, e) => await OpenAsync(new PlacementBusiness(ContextGuid) { Guid = Guid.NewGuid() });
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
                var list = await PlacementBusiness.GetAllAsync(ContextGuid, new RoomFilter { Status = true });
                DGrid.DataSource = list?.OrderBy(p => p.Number).ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task<PlacementBusiness> GetCurrentAsync()
        {
            if (!(DGrid.CurrentRow?.DataBoundItem is PlacementReportsBusiness row))
                return null;
            return await PlacementBusiness.GetAsync(ContextGuid, row.Guid);
        }

        private async Task OpenAsync(PlacementBusiness room)
        {
            try
            {
                if (room == null)
                    return;
                if (new frmRoom(ContextGuid, room).ShowDialog(this) == DialogResult.OK)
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
                var room = await GetCurrentAsync();
                if (room == null)
                    return;
                if (MessageBox.Show(@"آیا برای حذف کردن مطمئن هستید؟", @"هشدار", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) != DialogResult.Yes)
                    return;
                room.Status = false;
                res.AddReturnedValue(await room.SaveAsync(EnSystem.Hotel));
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
