/*
 * Shows the product groups in a tree control. The user can pick one group or tick several, and can
 * add or edit groups through a separate edit form. The constructor builds the tree, a button bar
 * and the F5/F2/F3 shortcuts, and OnLoad fetches the active groups and fills the tree.
 * CurrentGroup follows the tree's selection through its change event, and both EditAsync and
 * SelectGroup read it. In multi-select mode SelectedGroupGuidList holds the ticks: it is copied
 * from the tree before a reload and pushed back afterwards, so ticks survive an edit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business;
using FormCustom.Cache;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.Products.products_group
{
    /// <summary>
    /// The product groups as a tree, to pick from and to keep: a group is added (under the current one), edited
    /// (FRMProductsGroup) from here. With isMultiSelect the groups are ticked (the given ones first) and OK leaves
    /// the ticked ones in SelectedGroupGuidList; otherwise OK leaves the current group in CurrentGroup.
    /// The type, when given, keeps the groups of that product type.
    /// </summary>
    public class frmProductGroupMainNew : CacheBaseForm
    {
        /// <summary>
        /// When set, this limits the loaded groups to this type and becomes the type of each new
        /// group.
        /// </summary>
        private readonly EnProductType? _type;
        private readonly bool _isMultiSelect;
        private readonly UcProductGroup ucProductGroup;
        private readonly Button BTNSelect;
        private readonly Button BTNNew;
        private readonly Button BTNEdit;
        private readonly Button BTNCancel;

        /// <summary>
        /// The SelectedGroupChanged handler keeps this in step with the tree's last selected group;
        /// it is null until the user selects one.
        /// </summary>
        public PrdGroupBusiness CurrentGroup { get; private set; }

        public List<Guid> SelectedGroupGuidList { get; private set; }

        public frmProductGroupMainNew(string contextGuid) : this(contextGuid, null, false, null)
        {
        }

        public frmProductGroupMainNew(string contextGuid, bool isMultiSelect, List<Guid> selectedGroupGuids)
            : this(contextGuid, null, isMultiSelect, selectedGroupGuids)
        {
        }

        public frmProductGroupMainNew(string contextGuid, EnProductType? type, bool isMultiSelect, List<Guid> selectedGroupGuids)
            : base(contextGuid)
        {
            _type = type;
            _isMultiSelect = isMultiSelect;
            // ToList copies the given list, so ticking here never changes the caller's list; null
            // becomes an empty list.
            SelectedGroupGuidList = selectedGroupGuids?.ToList() ?? new List<Guid>();

            ucProductGroup = new UcProductGroup { Dock = DockStyle.Fill, IsCheckBoxTree = isMultiSelect };
            ucProductGroup.SelectedGroupChanged += () => CurrentGroup = ucProductGroup.LastSelectedGroup;

            var buttons = ListFormParts.NewButtonBar();
            BTNSelect = ListFormParts.NewButton("انتخاب (F5)");
            BTNNew = ListFormParts.NewButton("جدید (F2)");
            BTNEdit = ListFormParts.NewButton("ویرایش (F3)");
            BTNCancel = new Button { Text = PacketParser.Utilities.GetTranslate("انصراف"), Width = 100, DialogResult = DialogResult.Cancel };
            BTNSelect.Click += (s, e) => SelectGroup();
            BTNNew.Click += async (s, e) => await EditAsync(true);
            BTNEdit.Click += async (s, e) => await EditAsync(false);
            buttons.Controls.AddRange(new Control[] { BTNSelect, BTNNew, BTNEdit, BTNCancel });
            Controls.Add(ucProductGroup);
            Controls.Add(buttons);

            Text = PacketParser.Utilities.GetTranslate("گروه های کالا");
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            StartPosition = FormStartPosition.CenterParent;
            Size = new System.Drawing.Size(520, 560);
            CancelButton = BTNCancel;
            // KeyPreview lets the form see F5, F2 and F3 even when the tree has focus, and setting
            // Handled stops the key from reaching the control.
            KeyPreview = true;
            KeyDown += async (s, e) =>
            {
                switch (e.KeyCode)
                {
                    case Keys.F5:
                        e.Handled = true;
                        SelectGroup();
                        break;
                    case Keys.F2:
                        e.Handled = true;
                        await EditAsync(true);
                        break;
                    case Keys.F3:
                        e.Handled = true;
                        await EditAsync(false);
                        break;
                }
            };
        }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // OnLoad is async void, so the form is shown before the groups arrive.
            await LoadGroupsAsync();
        }

        private async Task LoadGroupsAsync()
        {
            try
            {
                // The position is taken before Init rebuilds the tree and is put back afterwards,
                // so a reload keeps the user on the same group.
                var current = ucProductGroup.CurrentGroupGuid;
                var groups = await PrdGroupBusiness.GetAllAsync(ContextGuid, new ProductGroupFilter { Type = _type, Status = true });
                // The form can be closed while the fetch is awaited; returning here avoids filling
                // a disposed control.
                if (IsDisposed)
                    return;
                ucProductGroup.Init(ContextGuid, groups, default);
                // The ticks are reapplied after Init from SelectedGroupGuidList, so that list must
                // already hold the latest ticks (see EditAsync).
                if (_isMultiSelect)
                    ucProductGroup.SelectedGroupGuids = SelectedGroupGuidList;
                ucProductGroup.CurrentGroupGuid = current;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task EditAsync(bool isNew)
        {
            try
            {
                PrdGroupBusiness group;
                if (isNew)
                {
                    // A new group goes under the current one, or at the top when nothing is
                    // selected. Its type comes from the form's type first, else from the current
                    // group, else it keeps the new object's default.
                    group = new PrdGroupBusiness(ContextGuid) { ParentGuid = CurrentGroup?.Guid };
                    if (_type.HasValue)
                        group.Type = _type.Value;
                    else if (CurrentGroup != null)
                        group.Type = CurrentGroup.Type;
                }
                else
                {
                    if (CurrentGroup == null)
                        return;
                    // A fresh copy is read so the edit form starts from the stored values; when
                    // the lookup returns null, the cached CurrentGroup is edited instead.
                    group = await PrdGroupBusiness.GetAsync(ContextGuid, CurrentGroup.Guid) ?? CurrentGroup;
                }

                // Without this copy, the reload after saving would reapply the older list and drop
                // any ticks made since the last load.
                if (_isMultiSelect)
                    SelectedGroupGuidList = ucProductGroup.SelectedGroupGuids;
                var frm = new FRMProductsGroup(group);
                // Cancelling the edit form leaves the tree untouched; only OK reloads it.
                if (await frm.ShowAsync(this) != DialogResult.OK)
                    return;
                await LoadGroupsAsync();
                // This overrides the position restored by LoadGroupsAsync, so the group just saved
                // becomes current.
                ucProductGroup.CurrentGroupGuid = frm.PrdGroupGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void SelectGroup()
        {
            // In multi-select mode the ticked list is returned even when it is empty. In single
            // mode nothing happens until a group is selected, and then the list holds just that
            // group.
            if (_isMultiSelect)
                SelectedGroupGuidList = ucProductGroup.SelectedGroupGuids;
            else if (CurrentGroup == null)
                return;
            else
                SelectedGroupGuidList = new List<Guid> { CurrentGroup.Guid };
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
