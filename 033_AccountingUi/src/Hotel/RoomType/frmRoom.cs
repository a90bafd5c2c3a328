/*
 * Edits the PlacementBusiness held in _room. LoadDataAsync runs on Load and fills the hall,
 * service-group and facility lists. It checks the room's current facilities by Guid and copies the
 * room's values into the controls, clamped to their ranges. SaveAsync writes the values back and
 * replaces the room's facilities with the checked ones. It saves with EnSystem.Hotel, shows any
 * errors and stays open, and closes with OK only on success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business;
using EntityCache.Business.Accounting.Bill;
using EntityCache.Business.Accounting.Hotel;
using FormCustom;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Filters.Hotel;
using Serilog;

namespace AccountingUi.Hotel.RoomType
{
    /// <summary>
    /// One room (placement): its number, title, hall, room group, night price, extra-bed price, beds,
    /// description and facilities. OK saves it; the dialog closes with OK once the save succeeds.
    /// </summary>
    public class frmRoom : AccountingBaseForm
    {
        /// <summary>
        /// Never null after the constructor. A null room is replaced by a new one with a fresh
        /// Guid.
        /// </summary>
        private readonly PlacementBusiness _room;
        /// <summary>
        /// Room numbers run from 0 to 99999, and LoadDataAsync caps a larger stored number at
        /// 99999.
        /// </summary>
        private readonly NumericUpDown txtNumber = NewNumber(0, 99999);
        private readonly TextBox txtTitle = new TextBox { Dock = DockStyle.Fill };
        private readonly ComboBox cmbHall = NewCombo();
        private readonly ComboBox cmbGroup = NewCombo();
        private readonly NumericUpDown txtPrice = NewNumber(0, 999999999999);
        private readonly NumericUpDown txtExtraPrice = NewNumber(0, 999999999999);
        private readonly NumericUpDown txtItemCount = NewNumber(0, 100);
        private readonly TextBox txtDescription = new TextBox { Dock = DockStyle.Fill };
        /// <summary>
        /// The items are the FacilitiesBusiness objects themselves, since SaveAsync casts the
        /// checked items back to that type.
        /// </summary>
        private readonly CheckedListBox lstFacilities = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, Height = 120 };

        public frmRoom(string contextGuid, PlacementBusiness room) : base(contextGuid)
        {
            _room = room ?? new PlacementBusiness(contextGuid) { Guid = Guid.NewGuid() };
            ListFormParts.SetDialogLook(this, "اتاق", 450, 520);
            var table = ListFormParts.NewFieldTable(120);
            table.AutoScroll = true;
            ListFormParts.AddRow(table, "شماره اتاق", txtNumber);
            ListFormParts.AddRow(table, "عنوان", txtTitle);
            ListFormParts.AddRow(table, "سالن", cmbHall);
            ListFormParts.AddRow(table, "گروه اتاق", cmbGroup);
            ListFormParts.AddRow(table, "قیمت هر شب", txtPrice);
            ListFormParts.AddRow(table, "قیمت نفر اضافه", txtExtraPrice);
            ListFormParts.AddRow(table, "تعداد تخت", txtItemCount);
            ListFormParts.AddRow(table, "توضیحات", txtDescription);
            ListFormParts.AddRow(table, "امکانات", lstFacilities);
            var bar = ListFormParts.NewButtonBar();
            var btnOk = ListFormParts.NewButton("تایید");
            var btnCancel = ListFormParts.NewButton("انصراف");
            btnOk.Click += async (s, e) => await SaveAsync();
            btnCancel.Click += (s, e) => Close();
            bar.Controls.AddRange(new Control[] { btnOk, btnCancel });
            Controls.Add(table);
            Controls.Add(bar);
            Load += async (s, e) => await LoadDataAsync();
        }

        private static NumericUpDown NewNumber(decimal min, decimal max)
            => new NumericUpDown { Dock = DockStyle.Fill, Minimum = min, Maximum = max, ThousandsSeparator = true };

        private static ComboBox NewCombo() => new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };

        private async Task LoadDataAsync()
        {
            try
            {
                // A null hall list becomes empty, so the combo is bound either way.
                var halls = (await HallBusiness.GetAllAsync(ContextGuid, new HallFilter { Status = true }))?.ToList() ?? new List<HallBusiness>();
                cmbHall.DisplayMember = nameof(HallBusiness.FullName);
                cmbHall.ValueMember = nameof(HallBusiness.Guid);
                cmbHall.DataSource = halls;
                // Only groups of type Service are offered. These are the groups the room group
                // list creates and shows.
                var groups = (await PrdGroupBusiness.GetAllAsync(ContextGuid, new ProductGroupFilter { Type = EnProductType.Service }))?.List
                             ?? new List<PrdGroupBusiness>();
                cmbGroup.DisplayMember = nameof(PrdGroupBusiness.Name);
                cmbGroup.ValueMember = nameof(PrdGroupBusiness.Guid);
                cmbGroup.DataSource = groups.ToList();
                var facilities = (await FacilitiesBusiness.GetAllAsync(ContextGuid, true))?.ToList() ?? new List<FacilitiesBusiness>();
                lstFacilities.DisplayMember = nameof(FacilitiesBusiness.Name);
                // No ValueMember is set because facilities are matched by Guid in code, not
                // through SelectedValue.
                lstFacilities.DataSource = facilities;
                // A null FacilitiesList leaves every box unchecked. Matching uses Guid, not object
                // identity, because these items come from a separate lookup.
                var chosen = new HashSet<Guid>(_room.FacilitiesList?.Select(p => p.Guid) ?? Enumerable.Empty<Guid>());
                for (var i = 0; i < facilities.Count; i++)
                    lstFacilities.SetItemChecked(i, chosen.Contains(facilities[i].Guid));

                // The number from GetNumberAsync is capped at the control's maximum so the Value
                // setter does not throw.
                txtNumber.Value = Math.Min(txtNumber.Maximum, await _room.GetNumberAsync(EnSystem.Hotel));
                txtTitle.Text = _room.Title;
                // When the room has no hall yet, the combo keeps the first hall that binding
                // selected, and that hall is saved unless the user changes it.
                if (_room.MasterGuid != Guid.Empty)
                    cmbHall.SelectedValue = _room.MasterGuid;
                if (_room.GroupGuid != Guid.Empty)
                    cmbGroup.SelectedValue = _room.GroupGuid;
                // Prices and bed counts are clamped into range. For example, a stored price of
                // -100 shows as 0.
                txtPrice.Value = Math.Min(txtPrice.Maximum, Math.Max(0, _room.Price));
                txtExtraPrice.Value = Math.Min(txtExtraPrice.Maximum, Math.Max(0, _room.ExtraPrice));
                txtItemCount.Value = Math.Min(txtItemCount.Maximum, Math.Max(0, _room.ItemCount));
                txtDescription.Text = _room.Description;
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
                _room.SetNumber((int)txtNumber.Value);
                // A blank title falls back to the room number. For example, number 105 with an
                // empty title saves the title "105".
                _room.Title = string.IsNullOrWhiteSpace(txtTitle.Text) ? txtNumber.Value.ToString() : txtTitle.Text;
                // When no hall or group is selected, Guid.Empty is saved.
                _room.MasterGuid = cmbHall.SelectedValue is Guid hall ? hall : Guid.Empty;
                _room.GroupGuid = cmbGroup.SelectedValue is Guid group ? group : Guid.Empty;
                _room.Price = txtPrice.Value;
                _room.ExtraPrice = txtExtraPrice.Value;
                _room.ItemCount = (int)txtItemCount.Value;
                _room.Description = txtDescription.Text;
                // The current facilities are removed one by one over a ToList snapshot, because
                // the removal changes the list, and the checked ones are then added.
                foreach (var old in _room.FacilitiesList?.ToList() ?? new List<FacilitiesBusiness>())
                    await _room.RemoveFacilitieslist(old.Guid);
                await _room.AddRengeFacilities(lstFacilities.CheckedItems.Cast<FacilitiesBusiness>().ToList());
                res.AddReturnedValue(await _room.SaveAsync(EnSystem.Hotel));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            // On error the messages are shown and the dialog stays open. Only a clean save sets OK
            // and closes.
            if (res.HasError)
            {
                await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
