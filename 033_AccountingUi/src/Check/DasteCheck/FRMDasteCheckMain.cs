/*
 * Lists registered cheque leaves in a grid, filtered by the bank chosen in a combo box, and can
 * act as a picker for one bank's unissued leaves. On Load, LoadBanksAsync fills the combo and the
 * bank-name map, then LoadDataAsync reads the leaves and projects them into Row objects for the
 * grid. NewAsync and DeleteAsync change the data and then call LoadDataAsync again. The
 * two-argument constructor builds the form. The three-argument one sets _selectBankGuid, which
 * turns on pick mode, locks the combo and hides issued leaves.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using FormCustom;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Check.DasteCheck
{
    /// <summary>
    /// The cheque books (دسته چک): every registered leaf with its bank, serial and whether it has been issued, for
    /// all banks or the one chosen above the list. New (F2) registers a range of serials through FRMDasteCheck;
    /// Delete removes the selected leaf when it has not been issued. Opened for one bank (from the cheque windows)
    /// it lists that bank's leaves not yet issued, and Enter or a double click returns the chosen one (Current,
    /// Serial) with DialogResult.OK.
    /// </summary>
    public class FRMDasteCheckMain : AccountingBaseForm
    {
        private readonly ComboBox CMBBank;
        private readonly DataGridView DGrid;

        private readonly Guid? _selectBankGuid;

        /// <summary>
        /// Runs the plain constructor first, so its controls and handlers exist before the
        /// pick-mode handlers are added.
        /// </summary>
        public FRMDasteCheckMain(string contextGuid, Guid? bankGuid, IMenuAccess menu) : this(contextGuid, menu)
        {
            // A null bank becomes Guid.Empty, so this constructor always enters pick mode; with
            // Guid.Empty the combo is then locked on the "all banks" entry.
            _selectBankGuid = bankGuid ?? Guid.Empty;
            // RowIndex is -1 for the header row, so double clicking a header does not pick
            // anything.
            DGrid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) SelectCurrent(); };
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter)
                {
                    e.Handled = true;
                    SelectCurrent();
                }
            };
        }

        public FRMDasteCheckMain(string contextGuid, IMenuAccess menu) : base(contextGuid)
        {
            Access = menu;
            ListFormParts.SetLook(this, "دسته چک", 700, 480, centerParent: false);
            CMBBank = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = nameof(BankItem.Name), ValueMember = nameof(BankItem.Guid) };
            // Each change of bank in the combo reloads the grid for that bank.
            CMBBank.SelectedIndexChanged += async (s, e) => await LoadDataAsync();
            DGrid = ListFormParts.NewGrid();
            // Runs after every rebind, so the Item column, which holds the whole business object,
            // stays hidden; the pattern match skips the step if no such column exists.
            DGrid.DataBindingComplete += (s, e) => { if (DGrid.Columns[nameof(Row.Item)] is DataGridViewColumn c) c.Visible = false; };
            var buttons = ListFormParts.NewButtonBar();
            var btnNew = ListFormParts.NewButton("جدید (F2)");
            var btnDelete = ListFormParts.NewButton("حذف (Del)");
            btnNew.Click += async (s, e) => await NewAsync();
            btnDelete.Click += async (s, e) => await DeleteAsync();
            buttons.Controls.AddRange(new Control[] { btnNew, btnDelete });
            Controls.Add(DGrid);
            Controls.Add(CMBBank);
            Controls.Add(buttons);
            KeyDown += async (s, e) =>
            {
                switch (e.KeyCode)
                {
                    case Keys.F2:
                        e.Handled = true;
                        await NewAsync();
                        break;
                    case Keys.Delete:
                        e.Handled = true;
                        await DeleteAsync();
                        break;
                    case Keys.Escape:
                        Close();
                        break;
                }
            };
            Load += async (s, e) => await LoadBanksAsync();
        }

        public IMenuAccess Access { get; }

        /// <summary>The leaf chosen when opened for one bank; null until one is chosen.</summary>
        public ChequeBookBusiness Current { get; private set; }

        /// <summary>
        /// Gives 0 while no leaf has been chosen.
        /// </summary>
        public int Serial => Current?.Serial ?? 0;

        /// <summary>
        /// Filled by LoadBanksAsync and read by LoadDataAsync to turn BankGuid into a name; until
        /// it is filled, the Bank column is blank.
        /// </summary>
        private Dictionary<Guid, string> _bankNames = new Dictionary<Guid, string>();

        /// <summary>
        /// Any non-Guid value, such as null before binding, is read as Guid.Empty, meaning all
        /// banks.
        /// </summary>
        private Guid SelectedBankGuid => CMBBank.SelectedValue is Guid g ? g : Guid.Empty;

        private async Task LoadBanksAsync()
        {
            try
            {
                // A null result from the service becomes an empty list.
                var banks = (await BankBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting))?.ToList() ?? new List<BankBusiness>();
                // The form may have closed during the await, so its controls are not touched then.
                if (IsDisposed)
                    return;
                // Grouping first keeps ToDictionary from throwing on a duplicate Guid; the first
                // bank's name wins.
                _bankNames = banks.GroupBy(q => q.Guid).ToDictionary(q => q.Key, q => q.First().Name);
                // Guid.Empty stands for "all banks", matching how SelectedBankGuid and
                // LoadDataAsync read it.
                var items = new List<BankItem> { new BankItem { Guid = Guid.Empty, Name = PacketParser.Utilities.GetTranslate("همه بانک ها") } };
                items.AddRange(banks.OrderBy(q => q.Name).Select(q => new BankItem { Guid = q.Guid, Name = q.Name }));
                CMBBank.DataSource = items;
                // This is only true for the pick-mode constructor; the list stays on "all banks"
                // otherwise.
                if (_selectBankGuid.HasValue)
                {
                    CMBBank.SelectedValue = _selectBankGuid.Value;
                    CMBBank.Enabled = false;
                }
                await LoadDataAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task LoadDataAsync()
        {
            try
            {
                var bankGuid = SelectedBankGuid;
                // Guid.Empty is passed as null so the service returns leaves for every bank.
                var list = await ChequeBookBusiness.GetAllAsync(ContextGuid, bankGuid == Guid.Empty ? (Guid?)null : bankGuid);
                if (IsDisposed)
                    return;
                // In pick mode issued leaves are dropped. Rows are sorted by bank Guid, then by
                // serial. A bank that is not in the map shows an empty name.
                DGrid.DataSource = (list ?? new List<ChequeBookBusiness>())
                    .Where(q => !_selectBankGuid.HasValue || !q.IsSaderShode)
                    .OrderBy(q => q.BankGuid).ThenBy(q => q.Serial)
                    .Select(q => new Row
                    {
                        Item = q,
                        Bank = _bankNames.TryGetValue(q.BankGuid, out var name) ? name : "",
                        SerialNumber = q.SerialNumber,
                        IsSaderShode = q.IsSaderShode
                    })
                    .ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void SelectCurrent()
        {
            // Does nothing outside pick mode or when no bound row is current.
            if (!_selectBankGuid.HasValue || !(DGrid.CurrentRow?.DataBoundItem is Row row))
                return;
            Current = row.Item;
            DialogResult = DialogResult.OK;
            Close();
        }

        private async Task NewAsync()
        {
            try
            {
                // With "all banks" selected, Guid.Empty is passed to the new-range dialog.
                using (var frm = new FRMDasteCheck(ContextGuid, SelectedBankGuid))
                {
                    // The list is reloaded only when the dialog confirms with OK.
                    if (frm.ShowDialog(this) != DialogResult.OK)
                        return;
                }
                await LoadDataAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task DeleteAsync()
        {
            try
            {
                if (!(DGrid.CurrentRow?.DataBoundItem is Row row))
                    return;
                // Issued leaves are refused before the user is asked to confirm.
                if (row.Item.IsSaderShode)
                {
                    MessageBox.Show(this, PacketParser.Utilities.GetTranslate("این برگ چک صادر شده است و حذف نمی شود"));
                    return;
                }
                if (MessageBox.Show(this, PacketParser.Utilities.GetTranslate("برگ چک انتخاب شده حذف شود؟"), Text,
                        MessageBoxButtons.YesNo) != DialogResult.Yes)
                    return;
                // On an error result the message is shown and the grid is left as it was.
                var res = await row.Item.RemoveAsync();
                if (res.HasError)
                {
                    MessageBox.Show(this, res.ErrorMessage);
                    return;
                }
                await LoadDataAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private sealed class BankItem
        {
            public Guid Guid { get; set; }
            public string Name { get; set; }
        }

        private sealed class Row
        {
            public ChequeBookBusiness Item { get; set; }
            /// <summary>
            /// The DisplayName attributes give the grid column headers; Item has none and is hidden
            /// after binding.
            /// </summary>
            [DisplayName("بانک")] public string Bank { get; set; }
            [DisplayName("سریال")] public string SerialNumber { get; set; }
            [DisplayName("صادر شده")] public bool IsSaderShode { get; set; }
        }
    }
}
