/*
 * Lists rooms read with RoomFilter { Status = true }, ordered by number. The grid's items are
 * expected to be PlacementReportsBusiness rows, so GetCurrentAsync reloads the full
 * PlacementBusiness by Guid. New and Edit, including a double click, open frmRoom modally and
 * reload only after OK. Delete, confirmed through the base window, sets Status to false and saves
 * with EnSystem.Hotel. The next reload then no longer returns that room, since only rooms with
 * Status true are read.
 */
using System;
using System.Collections;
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
    public class frmManagementRoom : ListWindowBase
    {
        public frmManagementRoom(string contextGuid) : base(contextGuid, "مدیریت اتاق ها", 900, 500)
        {
            DGrid.RowHeadersVisible = false;
            DGrid.AddBoundColumn(nameof(PlacementReportsBusiness.Number), "شماره");
            DGrid.AddBoundColumn(nameof(PlacementReportsBusiness.Title), "عنوان");
            DGrid.AddBoundColumn(nameof(PlacementReportsBusiness.HallName), "سالن");
            DGrid.AddBoundColumn(nameof(PlacementReportsBusiness.PlacementGroupName), "گروه");
            DGrid.AddBoundColumn(nameof(PlacementReportsBusiness.ItemCount), "تعداد تخت");
            DGrid.AddBoundColumn(nameof(PlacementReportsBusiness.SumPrice), "قیمت هر شب");
            DGrid.AddBoundColumn(nameof(PlacementReportsBusiness.StateForDisplay), "وضعیت");
            // The new room gets its Guid here, before the dialog opens.
            AddButton("جدید", () => OpenAsync(new PlacementBusiness(ContextGuid) { Guid = Guid.NewGuid() }));
            AddButton("ویرایش", EditAsync);
            AddButton("حذف", () => RemoveConfirmedAsync(GetCurrentAsync, room =>
            {
                // The room is only marked inactive and saved, not deleted.
                room.Status = false;
                return room.SaveAsync(EnSystem.Hotel);
            }));
        }

        protected override async Task<IList> ReadAsync()
            => (await PlacementBusiness.GetAllAsync(ContextGuid, new RoomFilter { Status = true }))?.OrderBy(p => p.Number).ToList();

        protected override Task OnRowDoubleClickAsync() => EditAsync();

        private async Task<PlacementBusiness> GetCurrentAsync()
        {
            // With no current row this returns null, and OpenAsync ignores null.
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
                // ShowDialog blocks until frmRoom closes, and only an OK result reloads the grid.
                if (new frmRoom(ContextGuid, room).ShowDialog(this) == DialogResult.OK)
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
