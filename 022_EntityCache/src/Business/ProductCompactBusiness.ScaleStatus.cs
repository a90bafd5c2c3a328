using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public partial class ProductCompactBusiness
    {
        /// <summary>
        /// Whether the product is sold by the scale (its ScaleSt), read from the full product (false without it).
        /// </summary>
        public async Task<bool> GetScaleStatusAsync(CancellationToken token = default, string tranName = "")
        {
            return (await GetFullProductAsync(token, tranName))?.ScaleSt ?? false;
        }
    }
}
