using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business.Accounting.Hotel;
using FormCustom;
using PacketParser.BusinessLayer;
using PacketParser.Filters.Hotel;
using Serilog;

namespace AccountingUi.Hotel
{
    /// <summary>
    /// The halls (the places that hold the rooms), edited in the grid: the title and the hall it stands
    /// in. A new row adds a hall, Save stores the rows that changed, Delete makes the current one inactive.
    /// </summary>
    public class frmHallList : AccountingBaseForm
    {
        private readonly DataGridView DGrid;
        private readonly DataGridViewComboBoxColumn _colMaster;
        private readonly BindingList<HallBusiness> _list = new BindingList<HallBusiness>();
        private readonly HashSet<HallBusiness> _changed = new HashSet<HallBusiness>();

        public frmHallList(string contextGuid) : base(contextGuid)
        {
            ListFormParts.SetLook(this, "مدیریت سالن ها", 700, 450);
            DGrid = ListFormParts.NewGrid(false);
            DGrid.ReadOnly = false;
            DGrid.AllowUserToAddRows = true;
            DGrid.AddBoundColumn(nameof(HallBusiness.Title), "عنوان");
            _colMaster = new DataGridViewComboBoxColumn
            {
                DataPropertyName = nameof(HallBusiness.MasterGuid),
                HeaderText = PacketParser.Utilities.GetTranslate("زیر مجموعه"),
                DisplayMember = nameof(HallBusiness.Title),
                ValueMember = nameof(HallBusiness.Guid),
                ValueType = typeof(Guid)
            };
            DGrid.Columns.Add(_colMaster);
            DGrid.DataError += (s, e) => e.ThrowException = false;
            _list.AllowNew = true;
            _list.AddingNew += (s, e) => e.NewObject = new HallBusiness(ContextGuid) { Guid = Guid.NewGuid(), MasterGuid = Guid.Empty };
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
                var list = (await HallBusiness.GetAllAsync(ContextGuid, new HallFilter { Status = true, IsLoadGuidEmpty = true }))?.ToList()
                           ?? new List<HallBusiness>();
                if (list.All(p => p.Guid != Guid.Empty))
                    list.Add(new HallBusiness(ContextGuid) { Guid = Guid.Empty, Title = "[انتخاب نشده]" });
                // The halls to choose as the one a hall stands in: every hall, and "[not chosen]" (Guid.Empty).
                _colMaster.DataSource = list.Select(p => new HallBusiness(ContextGuid) { Guid = p.Guid, Title = p.FullName ?? p.Title }).ToList();
                _list.RaiseListChangedEvents = false;
                _list.Clear();
                foreach (var item in list.Where(p => p.Guid != Guid.Empty).OrderBy(p => p.FullName))
                {
                    item.MasterGuid ??= Guid.Empty;
                    _list.Add(item);
                }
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
                foreach (var item in _changed.Where(p => !string.IsNullOrWhiteSpace(p.Title)).ToList())
                {
                    if (item.MasterGuid == Guid.Empty || item.MasterGuid == item.Guid)
                        item.MasterGuid = null;
                    res.AddReturnedValue(await item.SaveAsync(system));
                }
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
                if (!(DGrid.CurrentRow?.DataBoundItem is HallBusiness item))
                    return;
                if (MessageBox.Show(@"آیا برای حذف کردن مطمئن هستید؟", @"هشدار", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) != DialogResult.Yes)
                    return;
                item.Status = false;
                if (item.MasterGuid == Guid.Empty)
                    item.MasterGuid = null;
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
