/*
 * Product attribute value tied to a context string, with a static GetAllAsync that reads every
 * value, as report objects, from that context's cache repository. Disposal runs once, notifies
 * OnDisposed subscribers and then hands off to the base Serializable disposal.
 */
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Entities.Interfaces.Accounting.ProductAttrebutes;
using static PacketParser.Utilities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.ProductAttrebutes
{
    public class ProductAttributeValueBusiness : Serializable<ProductAttributeValueBusiness>, IProductAttributeValue
    {

        #region Properties
        public Guid MasterGuid { get; set; }
        private bool _isDisposed;

        public Guid Guid { get; set; }

        public string Name { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }

        #endregion

        #region Inplicit
        public ProductAttributeValueBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        #endregion


        #region Method




        public static Task<IEnumerable<ProductAttributeValueReportBusiness>> GetAllAsync(string contextGuid, CancellationToken token = default, string tranName = "") => ClsCache.GetCache(contextGuid).CacheRepository.ProductAttributeRepository.GetAllValueAsync(token, tranName);

        /// <summary>
        /// Only the first call does any work; later calls return at once. OnDisposed handlers are
        /// started but the returned task is discarded, so disposal does not wait for them. Any
        /// exception is logged and not rethrown.
        /// </summary>
        public override void Dispose(bool disposing)
        {
            try
            {


                if (_isDisposed) return;
                _isDisposed = true;
                if (OnDisposed != null) _ = OnDisposed.RaiseEvent(this, new EventArgs());
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }

        }

        public event Func<object, EventArgs, Task> OnDisposed;


        public string ContextGuid { get; set; }
        #endregion
    }
}
