/*
 * Lists the cashiers in a grid and, in select mode, hands one back to the caller. The constructor
 * builds the grid, adds a Select/Cancel bar in select mode, and hooks the keys. On Load it starts
 * an async fetch of all cashiers, sorted by name and bound as Row wrappers. Each Row's hidden Item
 * column carries the cashier object. SelectCurrent reads it back into SelectedCashier and closes
 * with DialogResult.OK, but only when the form was opened in select mode.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingDal.SqlServerMaliYearClass;
using AccountingUi.UC;
using EntityCache.Business.Accounting;
using FormCustom;
using Serilog;

namespace AccountingUi.Cashier
{
    /// <summary>
    /// The cashiers (users of the program): name, user name, description and state. Opened from the main windows'
    /// user menu it lists them; opened to pick one (justSelectCashier, from the user window) Select or a double click
    /// returns the chosen cashier in SelectedCashier with DialogResult.OK.
    /// </summary>
    public class FRMCashierMain : AccountingBaseForm
    {
        private readonly bool _justSelectCashier;
        // The program version and the fiscal year, for the cashier entry window (frmCashierNew) once it is built.
        private readonly string _version;
        private readonly SqlMaliYears _current;
        private readonly bool _isAccounting;
        private readonly DataGridView DGrid;

        public FRMCashierMain(string contextGuid, bool justSelectCashier, string version, SqlMaliYears current,
            IMenuAccess Access, bool isAccounting = true) : base(contextGuid)
        {
            _justSelectCashier = justSelectCashier;
            _version = version;
            _current = current;
            _isAccounting = isAccounting;
            this.Access = Access;

            // The window is centered on its parent only when it is opened to pick a cashier.
            ListFormParts.SetLook(this, justSelectCashier ? "انتخاب کاربر" : "کاربران", 700, 450, centerParent: justSelectCashier);
            DGrid = ListFormParts.NewGrid();
            // Runs after every binding. It hides the generated column for the Row's cashier
            // object; the pattern match skips the step if no such column exists.
            DGrid.DataBindingComplete += (s, e) => { if (DGrid.Columns[nameof(Row.Item)] is DataGridViewColumn c) c.Visible = false; };
            // A RowIndex of -1 is the header row, so double-clicking a header selects nothing.
            DGrid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) SelectCurrent(); };
            Controls.Add(DGrid);
            if (justSelectCashier)
            {
                var buttons = ListFormParts.NewButtonBar();
                var btnSelect = ListFormParts.NewButton("انتخاب");
                var btnCancel = ListFormParts.NewButton("انصراف");
                btnSelect.Click += (s, e) => SelectCurrent();
                btnCancel.Click += (s, e) => { DialogResult = DialogResult.Cancel; Close(); };
                buttons.Controls.AddRange(new Control[] { btnSelect, btnCancel });
                Controls.Add(buttons);
            }
            // Escape closes the form in both modes and leaves SelectedCashier null. Enter selects
            // only in select mode and is marked handled so it goes no further.
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Escape)
                    Close();
                else if (e.KeyCode == Keys.Enter && _justSelectCashier)
                {
                    e.Handled = true;
                    SelectCurrent();
                }
            };
            Load += async (s, e) => await LoadDataAsync();
        }

        public IMenuAccess Access { get; }

        /// <summary>The cashier chosen in select mode; null until one is chosen.</summary>
        public CashierBusiness SelectedCashier { get; private set; }

        private async Task LoadDataAsync()
        {
            try
            {
                var list = await CashierBusiness.GetAllAsync(ContextGuid, null);
                // The form may have been closed while the cashiers were loading; binding then
                // would touch a disposed grid.
                if (IsDisposed)
                    return;
                // A null result binds an empty list. Ordering by name makes the grid start sorted,
                // for example "Ali" before "Reza".
                DGrid.DataSource = (list ?? Enumerable.Empty<CashierBusiness>())
                    .OrderBy(q => q.Name)
                    .Select(q => new Row { Item = q, Name = q.Name, UserName = q.UserName, Description = q.Description, Active = q.Status })
                    .ToList();
            }
            catch (Exception ex)
            {
                // A failed load is only logged; the grid keeps whatever it showed before.
                Log.Error(ex, "");
            }
        }

        private void SelectCurrent()
        {
            // Does nothing outside select mode or with no current row. DataBoundItem is a Row
            // because the grid is bound to a list of Rows.
            if (!_justSelectCashier || !(DGrid.CurrentRow?.DataBoundItem is Row row))
                return;
            SelectedCashier = row.Item;
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// The property names and DisplayName captions become the grid's columns and headers when
        /// the list is bound.
        /// </summary>
        private sealed class Row
        {
            public CashierBusiness Item { get; set; }
            [DisplayName("نام")] public string Name { get; set; }
            [DisplayName("نام کاربری")] public string UserName { get; set; }
            [DisplayName("توضیحات")] public string Description { get; set; }
            [DisplayName("فعال")] public bool Active { get; set; }
        }
    }
}
