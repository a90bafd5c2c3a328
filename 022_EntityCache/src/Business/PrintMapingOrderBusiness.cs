/*
 * Represents a print mapping order entity that also carries a context identifier. It can be built
 * from a cache, from a context string, or with no arguments.
 */
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Business
{
    public class PrintMapingOrderBusiness : WebPrintMapingOrder, IHasContext
    {
        private ClsCache cache;

        #region Ctor
        /// <summary>
        /// Runs the parameterless constructor first, then keeps the cache. ContextGuid stays unset
        /// on this path.
        /// </summary>
        public PrintMapingOrderBusiness(ClsCache cache) : this()
        {
            this.cache = cache;
        }
        public PrintMapingOrderBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        public PrintMapingOrderBusiness()
        {
        }
        #endregion

        #region IHasContext
        public string ContextGuid { get; set; }
        #endregion
    }
}
