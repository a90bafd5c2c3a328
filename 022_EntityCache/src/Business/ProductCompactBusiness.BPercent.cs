using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// The marketers' (bazaryab 1-4) percents of the product, read from its full record; the invoice
    /// window (033 FRM_Factor.RealFactor.cs) copies them onto the lines of a copied invoice that have none.
    /// </summary>
    public partial class ProductCompactBusiness
    {
        public async Task<decimal> GetBPercent1Async(CancellationToken token = default, string tranName = "")
            => (await ProductBusiness.GetAsync(ContextGuid, Guid, token, tranName))?.BPercent1 ?? 0;

        public async Task<decimal> GetBPercent2Async(CancellationToken token = default, string tranName = "")
            => (await ProductBusiness.GetAsync(ContextGuid, Guid, token, tranName))?.BPercent2 ?? 0;

        public async Task<decimal> GetBPercent3Async(CancellationToken token = default, string tranName = "")
            => (await ProductBusiness.GetAsync(ContextGuid, Guid, token, tranName))?.BPercent3 ?? 0;

        public async Task<decimal> GetBPercent4Async(CancellationToken token = default, string tranName = "")
            => (await ProductBusiness.GetAsync(ContextGuid, Guid, token, tranName))?.BPercent4 ?? 0;
    }
}
