/*
 * Lists product groups of type Service ordered by code. New builds a PrdGroupBusiness with a fresh
 * Guid, ChangeStatus New and Type Service. Edit reloads the selected group by Guid, while Delete
 * uses the bound row object from Selected<T> directly: it sets Status to false and ChangeStatus to
 * Edited, then saves with system. OpenAsync awaits frmRoomGroupCreate and reloads afterwards,
 * whatever the dialog's result.
 */
using System;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business;
using FormCustom;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.Hotel.RoomType
{
    /// <summary>
    /// The room groups (the service product groups the rooms are filed under): code, name and
    /// description. New and Edit open frmRoomGroupCreate; Delete makes the group inactive.
    /// </summary>
    public class frmlistRoomGroup : ListWindowBase
    {
        public frmlistRoomGroup(string contextGuid) : base(contextGuid, "گروه بندی اتاق ها", 700, 450)
        {
            DGrid.RowHeadersVisible = false;
            DGrid.AddBoundColumn(nameof(PrdGroupBusiness.Code), "کد");
            DGrid.AddBoundColumn(nameof(PrdGroupBusiness.Name), "عنوان");
            DGrid.AddBoundColumn(nameof(PrdGroupBusiness.Description), "توضیحات");
            // Type Service makes the new group match this list's filter and the group lookup in
            // frmRoom.
            AddButton("جدید", () => OpenAsync(new PrdGroupBusiness(ContextGuid)
            {
                Guid = Guid.NewGuid(),
                ChangeStatus = EntityChangeSt.New,
                Type = EnProductType.Service
            }));
            AddButton("ویرایش", EditAsync);
            AddButton("حذف", () => RemoveConfirmedAsync(() => Task.FromResult(Selected<PrdGroupBusiness>()), group =>
            {
                group.Status = false;
                // ChangeStatus is set to Edited so the status change is saved as an update to the
                // group.
                group.ChangeStatus = EntityChangeSt.Edited;
                return group.SaveAsync(system);
            }));
        }

        protected override async Task<IList> ReadAsync()
            => (await PrdGroupBusiness.GetAllAsync(ContextGuid, new ProductGroupFilter { Type = EnProductType.Service }))
                ?.List?.OrderBy(p => p.Code).ToList();

        protected override Task OnRowDoubleClickAsync() => EditAsync();

        private async Task EditAsync()
        {
            // Edit does nothing without a current row. Otherwise it opens a fresh copy loaded by
            // Guid, not the grid's object.
            if (DGrid.CurrentRow?.DataBoundItem is PrdGroupBusiness row)
                await OpenAsync(await PrdGroupBusiness.GetAsync(ContextGuid, row.Guid));
        }

        private async Task OpenAsync(PrdGroupBusiness group)
        {
            try
            {
                if (group == null)
                    return;
                await new frmRoomGroupCreate(ContextGuid, group).ShowAsync(this);
                // The list reloads every time the dialog closes, including after a cancel.
                await ReloadAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
