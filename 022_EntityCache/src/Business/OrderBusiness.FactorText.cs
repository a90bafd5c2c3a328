using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using static PacketParser.Utilities;

namespace EntityCache.Business
{
    /// <summary>
    /// The invoice's discount and fare as the invoice window's boxes hold them: the amount as
    /// text, or as a percent of the rows' sum (setting the percent sets the amount).
    /// </summary>
    public partial class OrderBusiness
    {
        /// <summary>The rows that hold a product (an empty row the grid keeps for typing is left out).</summary>
        public IReadOnlyList<OrderDetailBusiness> ListValidKala
            => ListKala?.Where(p => p != null && p.ProductGuid != Guid.Empty).ToList() ?? new List<OrderDetailBusiness>();

        public string DiscountString
        {
            get => Discount.ToString("0.##", CultureInfo.InvariantCulture);
            set => Discount = ParseToDecimal(value);
        }

        public string DiscountPercentString
        {
            get => PercentOfSum(Discount);
            set => Discount = AmountOfSum(value);
        }

        public string KerayeString
        {
            get => Keraye.ToString("0.##", CultureInfo.InvariantCulture);
            set => Keraye = ParseToDecimal(value);
        }

        public string KerayePercentString
        {
            get => PercentOfSum(Keraye);
            set => Keraye = AmountOfSum(value);
        }

        /// <summary>12,000 of a 48,000 sum is "25"; with no rows it is "0".</summary>
        private string PercentOfSum(decimal amount)
            => Sum == 0 ? "0" : Math.Round(amount * 100 / Sum, 2).ToString("0.##", CultureInfo.InvariantCulture);

        /// <summary>"25" of a 48,000 sum is 12,000, rounded to a whole amount.</summary>
        private decimal AmountOfSum(string percent)
            => Math.Round(Sum * ParseToDecimal(percent) / 100, MidpointRounding.AwayFromZero);
    }
}
