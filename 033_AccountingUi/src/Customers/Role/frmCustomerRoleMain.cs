using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business.Customers;
using FormCustom;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Customers.Role
{
    /// <summary>
    /// The customer roles (name, description and the sale price level a role buys at), edited in the grid:
    /// a new row adds a role, Save stores the rows that changed, Delete makes the current one inactive.
    /// In select mode a double click chooses the current role (SelectedGuid, DialogResult.OK).
    /// </summary>
    public class frmCustomerRoleMain : AccountingBaseForm
    {
        private readonly bool _selectMode;
        private readonly DataGridView DGrid;
        private readonly BindingList<CustomerRoleBusiness> _list = new BindingList<CustomerRoleBusiness>();
        private readonly HashSet<CustomerRoleBusiness> _changed = new HashSet<CustomerRoleBusiness>();

        public Guid SelectedGuid { get; private set; }

        public frmCustomerRoleMain(string contextGuid, bool selectMode) : base(contextGuid)
        {
            _selectMode = selectMode;
            ListFormParts.SetLook(this, "نقش های مشتریان", 700, 450);
            DGrid = ListFormParts.NewGrid(false);
            DGrid.ReadOnly = false;
            DGrid.AllowUserToAddRows = true;
            DGrid.AddBoundColumn(nameof(CustomerRoleBusiness.Name), "عنوان");
            DGrid.AddBoundColumn(nameof(CustomerRoleBusiness.Description), "توضیحات");
            DGrid.Columns.Add(new DataGridViewComboBoxColumn
            {
                DataPropertyName = nameof(CustomerRoleBusiness.PriceType),
                HeaderText = PacketParser.Utilities.GetTranslate("سطح قیمت فروش"),
                DataSource = Enum.GetValues(typeof(EnPriceType)).Cast<EnPriceType>()
                    .Select(p => new { Value = p, Text = p.GetDisplay() }).ToList(),
                DisplayMember = "Text",
                ValueMember = "Value",
                ValueType = typeof(EnPriceType)
            });
            DGrid.DataError += (s, e) => e.ThrowException = false;
            DGrid.CellDoubleClick += (s, e) =>
            {
                if (!_selectMode || !(DGrid.CurrentRow?.DataBoundItem is CustomerRoleBusiness role) || !_list.Contains(role))
                    return;
                SelectedGuid = role.Guid;
                DialogResult = DialogResult.OK;
                Close();
            };
            _list.AllowNew = true;
            _list.AddingNew += (s, e) => e.NewObject = new CustomerRoleBusiness(ContextGuid) { Guid = Guid.NewGuid(), Status = true, Modified = DateTime.Now };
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
                var list = await CustomerRoleBusiness.GetAllAsync(ContextGuid, true);
                _list.RaiseListChangedEvents = false;
                _list.Clear();
                foreach (var item in list?.OrderBy(p => p.Name) ?? Enumerable.Empty<CustomerRoleBusiness>())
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
                {
                    item.Modified = DateTime.Now;
                    res.AddReturnedValue(await item.SaveAsync(system, default, true));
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
                if (!(DGrid.CurrentRow?.DataBoundItem is CustomerRoleBusiness item) || !_list.Contains(item))
                    return;
                if (MessageBox.Show(@"آیا برای حذف کردن مطمئن هستید؟", @"هشدار", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) != DialogResult.Yes)
                    return;
                item.Status = false;
                item.Modified = DateTime.Now;
                res.AddReturnedValue(await item.SaveAsync(system, default, true));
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
