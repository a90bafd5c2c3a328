/*
 * Represents a print template mapping entity, built with or without a cache. The cache constructor
 * stores it without calling another constructor.
 */
using PacketParser.Entities;

namespace EntityCache.Business
{
    public class PrintTemplateMapingBusiness : WebPrintTemplateMaping
    {
        private ClsCache _cache;

        #region Ctor
        public PrintTemplateMapingBusiness(ClsCache cache)
        {
            _cache = cache;
        }
        public PrintTemplateMapingBusiness()
        {
        }
        #endregion

    }
}
