/*
 * Describes a quantity change for a product in a depot within one context. It loads the product's
 * compact record and the depot's name on demand through EntityCache lookups scoped by ContextGuid.
 */
using EntityCache.Business;
using PacketParser.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.BusinessLayer
{
    public class ProductsChanges : PacketParser.Entities.Interfaces.IHasContext
    {

        /// <summary>
        /// Holds the last loaded product and is reused while its Guid still equals PrdGuid.
        /// </summary>
        private ProductCompactBusiness _prdInfo;

        public Guid PrdGuid { get; set; } = Guid.Empty;
        public Guid depGuid { get; set; } = Guid.Empty;
        public decimal qt { get; set; }
        public string ContextGuid { get; set; }

        /// <summary>
        /// Fetches from ProductCompactBusiness only when PrdGuid differs from the cached record's
        /// Guid, so repeated calls with the same product load it once. An empty PrdGuid clears the
        /// cache and returns null. A failed fetch is logged, and whatever _prdInfo already held is
        /// returned.
        /// </summary>
        public async Task<ProductCompactBusiness> GetPrdInfoAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            try
            {
                if (PrdGuid == Guid.Empty)
                {
                    _prdInfo = null;
                    return _prdInfo;
                }

                if (_prdInfo?.Guid != PrdGuid && PrdGuid != Guid.Empty)
                    _prdInfo = await ProductCompactBusiness.GetAsync(ContextGuid, PrdGuid, system, null, tranName, token, true);

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return _prdInfo;
        }

        /// <summary>
        /// Returns "Null!!" when no depot or no name comes back, and an empty string when the
        /// lookup throws.
        /// </summary>
        internal  async Task<string> DepotNameAsync(CancellationToken token,string tranName)
        {
            try
            {
                var dep = await DepotBusiness.GetAsync(ContextGuid, depGuid,token, tranName);
                return dep?.Name??"Null!!";
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return "";
            }
        }

        public ProductsChanges(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

    }
}
