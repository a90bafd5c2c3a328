using PacketParser.Entities;

using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// What the invoice grid (033 ClsFactorGrid) reads and sets on a line: the depot's name for its
    /// column, the row tick, and the quantity, price and product code typed into its cells.
    /// </summary>
    public partial class OrderDetailBusiness
    {
        /// <summary>The name of the line's depot ("" without one).</summary>
        public string DepotName => (DepotInfo ?? (DepotGuid == Guid.Empty ? null : DepotBusiness.Get(ContextGuid, DepotGuid)))?.Name ?? "";

        /// <summary>Ticked rows are the ones the grid's barcode/serial prints take.</summary>
        public bool IsChecked { get; set; }

        public Task SetQuantityStringAsync(EnSystem system, string value, CancellationToken token = default, string tranName = "")
            => SetQuantityAsync(system, ParseAmount(value), token, tranName);

        public Task SetPriceStringAsync(EnSystem system, string value, CancellationToken token = default, string tranName = "")
            => SetPriceAsync(system, ParseAmount(value), token, tranName);

        /// <summary>Puts the product with this code on the line; an unknown code leaves the line as it is.</summary>
        public async Task SetCodeAsync(string code, EnSystem system, bool isLoadOriginalPrice, CancellationToken token = default, string tranName = "")
        {
            if (string.IsNullOrWhiteSpace(code)) return;
            var prd = await ProductCompactBusiness.GetAsync(ContextGuid, code.Trim(), system, true, tranName, DepotGuid == Guid.Empty ? (Guid?)null : DepotGuid, token);
            if (prd == null || prd.Guid == Guid.Empty) return;
            await SetProductGuidAsync(system, prd.Guid, isLoadOriginalPrice, tranName, token);
        }

        private static decimal ParseAmount(string value)
        {
            var text = (value ?? "").Replace(",", "").Replace("٬", "").Trim();
            return decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out var d) ? d : decimal.Zero;
        }
    }
}
