/*
 * When the form loads, it reads one tafsil account's rows per moein, sorts them by moein code and
 * binds them to the grid as Row objects. Current reads the model back from the bound row. Enter or
 * a double-click runs ChooseAsync. In select mode it only closes the form with OK. Otherwise it
 * fetches the tafsil entity and opens the turnover report narrowed to the chosen row's moein.
 * Escape closes the form without setting a result.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Report;
using AccountingUi.UC;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coding;
using FormCustom;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Hesab
{
    /// <summary>
    /// The moeins a tafsil account stands under, with its balance in each. Chosen (Enter or a double click):
    /// in select mode the window closes with OK and Current holds the row; otherwise the account's turnover on
    /// that moein opens (FRMRPTGardeshPerson) between the dates, or of the last days, given.
    /// </summary>
    public class frmMoeinTafsil : AccountingBaseForm
    {
        private readonly Guid _tafsilGuid;
        private readonly bool _isSelectMode;
        private readonly DateTime? _dateFrom;
        private readonly DateTime? _dateTo;
        private readonly short? _count;
        private readonly DataGridView DGrid;

        public IMenuAccess Access { get; }
        /// <summary>
        /// This is null when no row is current, for example before binding or on an empty list.
        /// Callers read it after the dialog returns OK.
        /// </summary>
        public AccountTableViewModel Current => (DGrid.CurrentRow?.DataBoundItem as Row)?.Item;

        public frmMoeinTafsil(string contextGuid, Guid tafsilGuid, bool isSelectMode, IMenuAccess access = null, DateTime? dateFrom = null,
            DateTime? dateTo = null, short? count = null) : base(contextGuid)
        {
            _tafsilGuid = tafsilGuid;
            _isSelectMode = isSelectMode;
            _dateFrom = dateFrom;
            _dateTo = dateTo;
            _count = count;
            Access = access;
            DGrid = ListFormParts.NewGrid();
            // Columns are generated from Row's properties during binding, so they exist only once
            // binding completes. Item holds the whole model and is hidden, and the balance gets
            // group separators, for example 1234567 shows as 1,234,567.
            DGrid.DataBindingComplete += (s, e) =>
            {
                if (DGrid.Columns[nameof(Row.Item)] is DataGridViewColumn c)
                    c.Visible = false;
                if (DGrid.Columns[nameof(Row.Account)] is DataGridViewColumn a)
                    a.DefaultCellStyle.Format = "N0";
            };
            DGrid.CellDoubleClick += async (s, e) => { if (e.RowIndex >= 0) await ChooseAsync(); };
            Controls.Add(DGrid);
            ListFormParts.SetLook(this, "معین های حساب", 620, 380);
            KeyDown += async (s, e) =>
            {
                if (e.KeyCode == Keys.Enter)
                {
                    e.Handled = true;
                    await ChooseAsync();
                }
                else if (e.KeyCode == Keys.Escape)
                    Close();
            };
        }

        /// <summary>
        /// The override is async void, so every failure must be caught here. The IsDisposed check
        /// skips binding when the form was closed while the fetch was awaited.
        /// </summary>
        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                var list = await AccountBusiness.GetAllAsync(ContextGuid, _tafsilGuid, false, true);
                if (IsDisposed)
                    return;
                // A null result binds as an empty list. ToList gives the grid an IList, which
                // DataSource can bind and a bare LINQ sequence cannot.
                DGrid.DataSource = (list ?? Enumerable.Empty<AccountTableViewModel>()).OrderBy(q => q.MoeinCode)
                    .Select(q => new Row { Item = q, MoeinCode = q.MoeinCode, MoeinName = q.MoeinName, TafsilName = q.TafsilName, Account = q.Account })
                    .ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task ChooseAsync()
        {
            try
            {
                // Current is read once, before any await, so a later change of row cannot change
                // which moein opens.
                var current = Current;
                if (current == null)
                    return;
                if (_isSelectMode)
                {
                    // DialogResult is set before Close so that the caller sees OK and can then
                    // read Current.
                    DialogResult = DialogResult.OK;
                    Close();
                    return;
                }
                // The report takes the tafsil entity, not just its guid. If the account is not
                // found, nothing opens.
                var tafsil = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, _tafsilGuid);
                if (tafsil == null)
                    return;
                // The given dates and day count pass through unchanged. The row's MoeinGuid limits
                // the turnover to that moein.
                var frm = new FRMRPTGardeshPerson(ContextGuid, Access, tafsil, _dateFrom, _dateTo, true, _count, current.MoeinGuid);
                await frm.ShowAsync(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Row flattens the model into bindable columns whose DisplayName attributes become the
        /// Persian headers. Item keeps the source row for Current.
        /// </summary>
        private sealed class Row
        {
            public AccountTableViewModel Item { get; set; }
            [DisplayName("کد معین")] public long MoeinCode { get; set; }
            [DisplayName("نام معین")] public string MoeinName { get; set; }
            [DisplayName("حساب")] public string TafsilName { get; set; }
            [DisplayName("مانده")] public decimal Account { get; set; }
        }
    }
}
