/*
 * Turns a product unit into a quantity of the product's base unit. The private constructor handles
 * the main unit (1) and the second unit (V2Qt) from a compact product. SetVahedAsync loads the
 * full product for the third and fourth units. GetMiltiVahedInstanceAsync is the only public entry
 * point and runs the two steps in that order.
 */
using EntityCache.Cache;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Order;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.OrderDepot
{
    public class clsMultiVahed : IHasContext
    {
        public Guid PrdGuid { get; set; }
        public string ContextGuid { get; set; }

        public string VahedName
        {
            get
            {
                return Vahed?.Name ?? "";
            }
        }

        public Guid VahedGuid { get; set; }

        public decimal Quantity { get; set; }

        /// <summary>
        /// Each access calls PrdVahedBusiness.Get again; VahedName turns a null result into "".
        /// </summary>
        public PrdVahedBusiness Vahed
        {
            get
            {
                return PrdVahedBusiness.Get(this.ContextGuid, VahedGuid);
            }
        }

        private clsMultiVahed(string contextGuid, Guid vahedGuid, Guid prdGuid, ProductCompactBusiness product)
        {
            ContextGuid = contextGuid;
            VahedGuid = vahedGuid;
            PrdGuid = prdGuid;

            // Checks stop at the first match. With no match, Quantity stays 0 until SetVahedAsync
            // possibly sets it; e.g. a second unit with V2Qt 6 gives 6.
            if (this.VahedGuid == product?.GuidVahed)
            {
                Quantity = 1;
                return;
            }

            if (this.VahedGuid == product?.V2Guid)
            {
                Quantity = product?.V2Qt ?? 0;
                return;
            }
        }

        /// <summary>
        /// A match on V3Guid or V4Guid replaces whatever the constructor set. Errors from loading
        /// or reading the product are logged and not rethrown, so the earlier quantity stays.
        /// </summary>
        private async Task SetVahedAsync()
        {
            try
            {
                var prd = await ProductBusiness.GetAsync(ContextGuid, PrdGuid);

                if (this.VahedGuid == prd.V3Guid)
                {
                    Quantity = prd?.V3Qt ?? 0;
                    return;
                }

                if (this.VahedGuid == prd.V4Guid)
                {
                    Quantity = prd?.V4Qt ?? 0;
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The private constructor forces callers through here, so SetVahedAsync always runs before
        /// the instance is returned.
        /// </summary>
        public async static Task<clsMultiVahed> GetMiltiVahedInstanceAsync(string contextGuid, Guid vahedGuid, Guid prdGuid, EnSystem system, CancellationToken token = default)
        {
            var prd = await ProductCompactBusiness.GetAsync(contextGuid, prdGuid, system, null, "", token, true);
            var ret = new clsMultiVahed(contextGuid, vahedGuid, prdGuid, prd);
            await ret.SetVahedAsync();
            return ret;
        }
    }
}
