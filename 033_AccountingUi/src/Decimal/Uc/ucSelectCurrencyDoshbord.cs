using EntityCache.Business.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace AccountingUi.Decimal.Uc
{
    /// <summary>
    /// The currencies a user group sees on the currency dashboard: every active currency with a
    /// tick box; the ticked ones are the selection.
    /// </summary>
    public class ucSelectCurrencyDoshbord : UserControl
    {
        private readonly CheckedListBox _list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };

        public ucSelectCurrencyDoshbord()
        {
            Controls.Add(_list);
        }

        public string ContextGuid { get; set; }

        /// <summary>The Guids of the ticked currencies.</summary>
        public List<Guid> SelectGuidCurrency => _list.CheckedItems.OfType<DecimalBusiness>().Select(q => q.Guid).ToList();

        /// <summary>Lists the active currencies and ticks those whose Guid is in selected.</summary>
        public async void Init(string contextGuid, List<Guid> selected)
        {
            try
            {
                ContextGuid = contextGuid;
                var currencies = await DecimalBusiness.GetAllAsync(contextGuid, true);
                if (IsDisposed) return;
                _list.Items.Clear();
                _list.DisplayMember = nameof(DecimalBusiness.NameForDisplay);
                foreach (var currency in currencies ?? Enumerable.Empty<DecimalBusiness>())
                    _list.Items.Add(currency, selected?.Contains(currency.Guid) == true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
