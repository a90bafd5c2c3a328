/*
 * Edits the PrdGroupBusiness it is given, in place. OnLoad copies the group's fields into the
 * controls and builds the parent list. SaveAsync copies them back, sets the change state, saves
 * and closes with OK on success. A group whose Guid was empty at construction counts as new for
 * the whole life of the window, even after SaveAsync gives it a Guid. Errors from the save, thrown
 * or returned, are gathered in one ReturnedSaveFuncInfo and shown, leaving the window open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;
using AccountingUi.UC;
using FormCustom;
using FormCustom.Cache;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.Products.products_group
{
    /// <summary>
    /// Adds or edits one product group: its name, short name, parent group (only groups of the same type, never the
    /// group itself or one under it) and description. Save checks and stores the group (a new group gets its Guid
    /// here) and sends it to the server when the buffer is on; on success the window closes with OK and
    /// PrdGroupGuid holds the saved group.
    /// </summary>
    public class FRMProductsGroup : CacheBaseForm
    {
        private readonly PrdGroupBusiness _group;
        private readonly bool _isNew;
        private readonly TextBox TXTName;
        private readonly TextBox TXTShortName;
        private readonly ComboBox CMBParent;
        private readonly TextBox TXTDescription;
        private readonly Button BTNSave;
        private readonly Button BTNCancel;

        public Guid PrdGroupGuid { get; private set; }

        /// <summary>
        /// The null-conditional lets a null group reach the ArgumentNullException below, instead of
        /// failing inside the base call first.
        /// </summary>
        public FRMProductsGroup(PrdGroupBusiness group) : base(group?.ContextGuid)
        {
            _group = group ?? throw new ArgumentNullException(nameof(group));
            // Fixed at construction. It chooses the window title and the New or Edited state at
            // save time.
            _isNew = group.Guid == Guid.Empty;

            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 5, Padding = new Padding(8) };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            TXTName = new TextBox { Dock = DockStyle.Fill };
            TXTShortName = new TextBox { Dock = DockStyle.Fill };
            CMBParent = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
            TXTDescription = new TextBox { Dock = DockStyle.Fill, Multiline = true, Height = 60 };
            AddRow(table, 0, "نام گروه", TXTName);
            AddRow(table, 1, "نام کوتاه", TXTShortName);
            AddRow(table, 2, "گروه والد", CMBParent);
            AddRow(table, 3, "توضیحات", TXTDescription);

            var buttons = ListFormParts.NewButtonBar();
            BTNSave = ListFormParts.NewButton("ثبت (F5)");
            BTNCancel = new Button { Text = PacketParser.Utilities.GetTranslate("انصراف"), Width = 100, DialogResult = DialogResult.Cancel };
            BTNSave.Click += async (s, e) => await SaveAsync();
            buttons.Controls.Add(BTNSave);
            buttons.Controls.Add(BTNCancel);
            Controls.Add(table);
            Controls.Add(buttons);

            ListFormParts.SetDialogLook(this, _isNew ? "تعریف گروه کالا" : "ویرایش گروه کالا", 460, 290);
            CancelButton = BTNCancel;
            KeyDown += async (s, e) =>
            {
                if (e.KeyCode != Keys.F5) return;
                e.Handled = true;
                await SaveAsync();
            };
        }

        /// <summary>
        /// Puts the caption in column 0 and the control in column 1 of the given row.
        /// </summary>
        private static void AddRow(TableLayoutPanel table, int row, string caption, Control control)
        {
            table.Controls.Add(new Label { Text = PacketParser.Utilities.GetTranslate(caption), Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleRight }, 0, row);
            table.Controls.Add(control, 1, row);
        }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                TXTName.Text = _group.Name ?? "";
                TXTShortName.Text = _group.ShortName ?? "";
                TXTDescription.Text = _group.Description ?? "";

                // Only active groups of the same Type are offered. FillFullGroupName is requested
                // so each group can be shown by its full path.
                var groups = (await PrdGroupBusiness.GetAllAsync(ContextGuid,
                    new ProductGroupFilter { Type = _group.Type, Status = true, FillFullGroupName = true }))?.ToList() ?? new List<PrdGroupBusiness>();
                var excluded = new HashSet<Guid>();
                // A new group has no descendants yet, so nothing needs excluding.
                if (_group.Guid != Guid.Empty)
                {
                    excluded.Add(_group.Guid);
                    // a group cannot move under one of its own descendants
                    bool added;
                    // Each pass adds the groups whose parent is already excluded, and the loop
                    // stops when a pass adds nothing. For A with child B and grandchild C, the
                    // first pass adds B, the second adds C, and the third adds nothing.
                    do
                    {
                        added = false;
                        foreach (var g in groups.Where(g => g.ParentGuid is Guid p && excluded.Contains(p) && !excluded.Contains(g.Guid)).ToList())
                            added |= excluded.Add(g.Guid);
                    } while (added);
                }

                // The first item, keyed by Guid.Empty, stands for having no parent; SaveAsync
                // turns it into null.
                var items = new List<KeyValuePair<Guid, string>> { new KeyValuePair<Guid, string>(Guid.Empty, PacketParser.Utilities.GetTranslate("بدون گروه والد")) };
                // The groups are sorted and shown by their full path when they have one, and by
                // their name otherwise.
                items.AddRange(groups.Where(g => !excluded.Contains(g.Guid))
                    .OrderBy(g => g.FullGroupParentName ?? g.Name)
                    .Select(g => new KeyValuePair<Guid, string>(g.Guid, string.IsNullOrEmpty(g.FullGroupParentName) ? g.Name : g.FullGroupParentName)));
                if (IsDisposed)
                    return;
                CMBParent.DisplayMember = "Value";
                CMBParent.ValueMember = "Key";
                CMBParent.DataSource = items;
                // A group without a parent selects the no-parent item.
                CMBParent.SelectedValue = _group.ParentGuid ?? Guid.Empty;
                TXTName.Focus();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task SaveAsync()
        {
            // The disabled button doubles as a busy flag, so F5 pressed again during a save is
            // ignored.
            if (!BTNSave.Enabled)
                return;
            BTNSave.Enabled = false;
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                _group.Name = PacketParser.Text.FixString(TXTName.Text).Trim();
                _group.ShortName = PacketParser.Text.FixString(TXTShortName.Text).Trim();
                _group.Description = TXTDescription.Text.Trim();
                // Guid.Empty from the no-parent item, or no selection at all, becomes a null
                // ParentGuid.
                var parent = CMBParent.SelectedValue is Guid p && p != Guid.Empty ? p : (Guid?)null;
                _group.ParentGuid = parent;
                // A new group gets its Guid before the save, so a retry after a failed save reuses
                // the same Guid.
                if (_group.Guid == Guid.Empty)
                    _group.Guid = Guid.NewGuid();
                _group.ChangeStatus = _isNew ? EntityChangeSt.New : EntityChangeSt.Edited;

                // The save's returned result is merged into ret, so a reported failure is handled
                // the same way as a thrown one below.
                ret.AddReturnedValue(await _group.SaveAsync(system, true));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // The button is re-enabled before any message is shown, so the user can try again
                // after closing it.
                BTNSave.Enabled = true;
            }

            if (ret.HasError)
            {
                await this.ShowReturnedSavedFuncInfoAsync(ret);
                return;
            }

            // PrdGroupGuid is set only on success, so callers should read it after an OK result.
            PrdGroupGuid = _group.Guid;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
