/*
 * Represents a print template entity. The cache constructor runs the parameterless constructor
 * before storing the cache.
 */
using PacketParser.Entities;

namespace EntityCache.Business
{
    public class PrintTemplateBusiness: WebPrintTemplate
    {
        private ClsCache cache;

        #region Ctor
        public PrintTemplateBusiness(ClsCache cache):this()
        {
            this.cache = cache;
        }
        public PrintTemplateBusiness()
        {
        }
        #endregion

    }
}
