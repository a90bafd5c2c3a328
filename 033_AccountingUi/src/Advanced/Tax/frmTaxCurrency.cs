/*
 * Loads the tax system's currency list into _all, and on each keystroke ShowList filters it by the
 * search text into the grid. The chosen row becomes Current and closes the dialog with OK. OnLoad
 * asks for the cached list and the refresh button asks for a fresh one, both through LoadAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using FormCustom.Cache;
using PacketParser.Entities.Accounting.TaxService;
using Serilog;

namespace AccountingUi.Advanced.Tax
{
    /// <summary>
    /// Picks a currency of the tax system's list (kept in the local settings, read from the tax service when the
    /// settings hold none or on "refresh"). Typing narrows the list by country, currency or code; OK leaves the
    /// chosen one in Current.
    /// </summary>
    public class frmTaxCurrency : CacheBaseForm
    {
        private readonly TextBox TXTSearch;
        private readonly DataGridView DGrid;
        private readonly Button BTNSelect;
        private readonly Button BTNRefresh;
        private readonly Button BTNCancel;
        /// <summary>
        /// The full list; the grid only ever shows a filtered, sorted copy of it.
        /// </summary>
        private List<WebTaxCurrency> _all = new List<WebTaxCurrency>();

        public WebTaxCurrency Current { get; private set; }

        public frmTaxCurrency(string contextGuid) : base(contextGuid)
        {
            TXTSearch = new TextBox { Dock = DockStyle.Top };
            TXTSearch.TextChanged += (s, e) => ShowList();
            DGrid = ListFormParts.NewGrid(false);
            DGrid.AddBoundColumn(nameof(WebTaxCurrency.CountryName), "کشور");
            DGrid.AddBoundColumn(nameof(WebTaxCurrency.Currency), "ارز");
            DGrid.AddBoundColumn(nameof(WebTaxCurrency.AlphabeticCode), "نماد");
            DGrid.AddBoundColumn(nameof(WebTaxCurrency.NumericCode), "کد");
            DGrid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) SelectCurrent(); };

            var buttons = ListFormParts.NewButtonBar();
            BTNSelect = ListFormParts.NewButton("انتخاب");
            BTNRefresh = ListFormParts.NewButton("بروزرسانی از سامانه", 140);
            BTNCancel = ListFormParts.NewButton("انصراف");
            // The cancel button, or Esc through CancelButton, closes with Cancel and leaves
            // Current null.
            BTNCancel.DialogResult = DialogResult.Cancel;
            BTNSelect.Click += (s, e) => SelectCurrent();
            BTNRefresh.Click += async (s, e) => await LoadAsync(false);
            buttons.Controls.AddRange(new Control[] { BTNSelect, BTNRefresh, BTNCancel });
            Controls.Add(DGrid);
            Controls.Add(TXTSearch);
            Controls.Add(buttons);

            ListFormParts.SetLook(this, "ارزهای سامانه مودیان", 560, 480);
            CancelButton = BTNCancel;
            KeyDown += (s, e) =>
            {
                if (e.KeyCode != Keys.Enter) return;
                e.Handled = true;
                SelectCurrent();
            };
        }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The first load allows the cached list; refresh passes false.
            await LoadAsync(true);
            TXTSearch.Focus();
        }

        private async Task LoadAsync(bool isLoadCache)
        {
            try
            {
                // Disabled so that a second refresh cannot start while one is running.
                BTNRefresh.Enabled = false;
                // A null result becomes an empty list; on an exception _all keeps the list it
                // already had.
                _all = await TaxServiceSetting.GetAllCurrencyAsync(ContextGuid, isLoadCache) ?? new List<WebTaxCurrency>();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                // The form may have closed during the await, and then its controls are not
                // touched.
                if (!IsDisposed)
                    BTNRefresh.Enabled = true;
            }

            if (!IsDisposed)
                ShowList();
        }

        private void ShowList()
        {
            var text = TXTSearch.Text.Trim();
            // Empty text shows everything. Country and currency match case-sensitively, the letter
            // code matches in any case, and the numeric code matches only in full. For example,
            // "usd" matches "USD", but "84" does not match "840".
            DGrid.DataSource = _all
                .Where(q => text.Length == 0
                            || (q.CountryName ?? "").Contains(text)
                            || (q.Currency ?? "").Contains(text)
                            || (q.AlphabeticCode ?? "").IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0
                            || (q.NumericCode ?? "") == text)
                .OrderBy(q => q.CountryName)
                .ToList();
        }

        private void SelectCurrent()
        {
            // With no row selected, or a row not bound to a currency, nothing happens and the
            // dialog stays open.
            if (!(DGrid.CurrentRow?.DataBoundItem is WebTaxCurrency currency))
                return;
            Current = currency;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
