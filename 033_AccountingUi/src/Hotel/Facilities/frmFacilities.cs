using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business.Accounting.Bill;
using FormCustom;
using PacketParser.BusinessLayer;
using Serilog;

namespace AccountingUi.Hotel.Facilities
{
    /// <summary>
    /// The hotel's facilities (name and price), edited in the grid: a new row adds one, Save stores the rows
    /// that changed, Delete makes the current one inactive.
    /// </summary>
    public class frmFacilities : AccountingBaseForm
    {
        private readonly DataGridView DGrid;
        private readonly BindingList<FacilitiesBusiness> _list = new BindingList<FacilitiesBusiness>();
        private readonly HashSet<FacilitiesBusiness> _changed = new HashSet<FacilitiesBusiness>();

        public frmFacilities(string contextGuid) : base(contextGuid)
        {
            ListFormParts.SetLook(this, "مدیریت امکانات", 600, 450);
            DGrid = ListFormParts.NewGrid(false);
            DGrid.ReadOnly = false;
            DGrid.AllowUserToAddRows = true;
            DGrid.AddBoundColumn(nameof(FacilitiesBusiness.Name), "عنوان");
            DGrid.AddBoundColumn(nameof(FacilitiesBusiness.Price), "مبلغ");
            _list.AllowNew = true;
            _list.AddingNew += (s, e) => e.NewObject = new FacilitiesBusiness(ContextGuid) { Guid = Guid.NewGuid() };
            _list.ListChanged += (s, e) =>
            {
                if (e.NewIndex >= 0 && e.NewIndex < _list.Count && e.ListChangedType != ListChangedType.ItemDeleted)
                    _changed.Add(_list[e.NewIndex]);
            };
            var bar = ListFormParts.NewButtonBar();
            var btnSave = ListFormParts.NewButton("ذخیره");
            var btnDelete = ListFormParts.NewButton("حذف");
            btnSave.Click += async (s, e) => await SaveAsync();
            btnDelete.Click += async (s, e) => await DeleteAsync();
            bar.Controls.AddRange(new Control[] { btnSave, btnDelete });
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
                var list = await FacilitiesBusiness.GetAllAsync(ContextGuid, true);
                _list.RaiseListChangedEvents = false;
                _list.Clear();
                foreach (var item in list?.OrderBy(p => p.Name) ?? Enumerable.Empty<FacilitiesBusiness>())
                    _list.Add(item);
                _list.RaiseListChangedEvents = true;
                _changed.Clear();
                DGrid.DataSource = null;
                DGrid.DataSource = _list;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task SaveAsync()
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                DGrid.EndEdit();
                foreach (var item in _changed.Where(p => !string.IsNullOrWhiteSpace(p.Name)).ToList())
                    res.AddReturnedValue(await item.SaveAsync(system));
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

        private async Task DeleteAsync()
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (!(DGrid.CurrentRow?.DataBoundItem is FacilitiesBusiness item))
                    return;
                if (MessageBox.Show(@"آیا برای حذف کردن مطمئن هستید؟", @"هشدار", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) != DialogResult.Yes)
                    return;
                item.Status = false;
                res.AddReturnedValue(await item.SaveAsync(system));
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
