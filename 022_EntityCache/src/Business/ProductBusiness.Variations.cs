using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public partial class ProductBusiness
    {
        /// <summary>
        /// Sends the variations (child products of kind Variation) of this product to the server, each
        /// with the given login: one after another and awaited when await4send is set, else started in
        /// the background. The returned info holds the errors of the awaited sends.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SendVariationsToServerAsync(bool await4send, string customerUserName, string customerPassword,
            int timeout, CancellationToken token, EnSystem system)
        {
            var ret = new ReturnedSaveFuncInfo();
            var variations = await GetVariationProductAsync(token) ?? new List<ProductBusiness>();
            foreach (var variation in variations)
            {
                if (variation == null) continue;
                if (await4send)
                    ret.AddReturnedValue(await variation.Send2ServerAsync(token, customerPassword, customerUserName));
                else
                    _ = Task.Run(() => variation.Send2ServerAsync(token, customerPassword, customerUserName));
            }
            return ret;
        }
    }
}
