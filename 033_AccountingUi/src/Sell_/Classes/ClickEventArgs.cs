/*
 * Event data for a product click when selling. It carries the product guid, unit price, name and
 * context guid, and GetProduct loads the product from these.
 */
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Threading.Tasks;

namespace AccountingUi.Sell_.Classes
{
    public class ClickEventArgs : EventArgs, IHasContext
    {
        // این ورودی را نباید حذف مثلا برای کد گیری تو سرس می رود
        public ClickEventArgs(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        /// <summary>
        /// Loads the product asynchronously by passing the context guid, PrdGuid and the Accounting
        /// system value, so PrdGuid must be set before the call.
        /// </summary>
        public async Task<ProductCompactBusiness> GetProduct()
        {
            return await ProductCompactBusiness.GetAsync(ContextGuid, PrdGuid, EnSystem.Accounting);
        }
        public Guid PrdGuid { get; set; }
        public decimal UnitPrice { get; set; }
        public string PrdName { get; set; }
        public string ContextGuid { get; set; }
    }
}
