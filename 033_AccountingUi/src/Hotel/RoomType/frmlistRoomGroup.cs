using System;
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
    public class frmlistRoomGroup : AccountingBaseForm
    {
        private readonly DataGridView DGrid;

        public frmlistRoomGroup(string contextGuid) : base(contextGuid)
        {
            ListFormParts.SetLook(this, "گروه بندی اتاق ها", 700, 450);
            DGrid = ListFormParts.NewGrid(false);
            DGrid.RowHeadersVisible = false;
            DGrid.AddBoundColumn(nameof(PrdGroupBusiness.Code), "کد");
            DGrid.AddBoundColumn(nameof(PrdGroupBusiness.Name), "عنوان");
            DGrid.AddBoundColumn(nameof(PrdGroupBusiness.Description), "توضیحات");
            DGrid.CellDoubleClick += async (s, e) => await EditAsync();
            var bar = ListFormParts.NewButtonBar();
            var btnNew = ListFormParts.NewButton("جدید");
            var btnEdit = ListFormParts.NewButton("ویرایش");
            var btnDelete = ListFormParts.NewButton("حذف");
            btnNew.Click += async (s, e) => await OpenAsync(new PrdGroupBusiness(ContextGuid)
            {
                Guid = Guid.NewGuid(),
                ChangeStatus = EntityChangeSt.New,
                Type = EnProductType.Service
            });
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
                var model = await PrdGroupBusiness.GetAllAsync(ContextGuid, new ProductGroupFilter { Type = EnProductType.Service });
                DGrid.DataSource = model?.List?.OrderBy(p => p.Code).ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task EditAsync()
        {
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
                await LoadDataAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task DeleteAsync()
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (!(DGrid.CurrentRow?.DataBoundItem is PrdGroupBusiness group))
                    return;
                if (MessageBox.Show(@"آیا برای حذف کردن مطمئن هستید؟", @"هشدار", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) != DialogResult.Yes)
                    return;
                group.Status = false;
                group.ChangeStatus = EntityChangeSt.Edited;
                res.AddReturnedValue(await group.SaveAsync(system));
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
