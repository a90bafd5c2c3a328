/*
 * Works out how many base units one chosen unit of a product stands for. A private constructor
 * checks the compact product's main unit (quantity 1) and second unit (V2Qt). SetVahedAsync then
 * loads the full product and checks the third and fourth units. GetMiltiVahedInstanceAsync is the
 * only way to build an instance and runs both steps in order.
 */
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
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

        public string VahedName => Vahed?.Name ?? "";

        public Guid VahedGuid { get; set; }

        public decimal Quantity { get; set; }

        /// <summary>
        /// Looked up again on every access, with no caching; VahedName falls back to "" when the
        /// lookup returns null.
        /// </summary>
        public PrdVahedBusiness Vahed => PrdVahedBusiness.Get(ContextGuid, VahedGuid);

        private clsMultiVahed(string contextGuid, Guid vahedGuid, Guid prdGuid, ProductCompactBusiness product)
        {
            ContextGuid = contextGuid;
            VahedGuid = vahedGuid;
            this.PrdGuid = prdGuid;
            // A unit matching none of the checks here or in SetVahedAsync leaves Quantity at 0;
            // e.g. the second unit with V2Qt 12 gives 12.
            if (VahedGuid == product?.GuidVahed)
            {
                Quantity = 1;
            }
            else if (VahedGuid == product?.V2Guid)
            {
                Quantity = product?.V2Qt ?? 0;
            }
        }

        /// <summary>
        /// A match on V3Guid or V4Guid overwrites the constructor's quantity. Any exception is
        /// logged and swallowed, leaving the earlier value.
        /// </summary>
        private async Task SetVahedAsync()
        {
            try
            {

                var product = await ProductBusiness.GetAsync(ContextGuid, PrdGuid);
                if (VahedGuid == product.V3Guid)
                {
                    Quantity = product?.V3Qt ?? 0;
                }
                else if (VahedGuid == product.V4Guid)
                {
                    Quantity = product?.V4Qt ?? 0;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Loads the compact product, builds the instance from it, then awaits SetVahedAsync so all
        /// four unit slots are checked before returning.
        /// </summary>
        public static async Task<clsMultiVahed> GetMiltiVahedInstanceAsync(string contextGuid, Guid vahedGuid, Guid prdGuid, EnSystem system, CancellationToken token = default)
        {
            var product = await ProductCompactBusiness.GetAsync(contextGuid, prdGuid, system, null, "", token, true);

            var ret = new clsMultiVahed(contextGuid, vahedGuid, prdGuid, product);

            await ret.SetVahedAsync();
            return ret;
        }
    }
}
