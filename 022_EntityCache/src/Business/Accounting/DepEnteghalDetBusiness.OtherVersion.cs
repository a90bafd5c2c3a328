/*
 * Holds one line item linking a source depot, a destination depot and a product, with quantity,
 * prices, serial and a master key, serialisable through its base class. Depot names, product code
 * and name, and the Persian-calendar date are computed on read and marked JsonIgnore, so only keys
 * and plain values are serialised. The product is attached through SetPrdGuidAsync, which stores
 * the key and caches the loaded ProductCompactBusiness; PrdCode and PrdName read that cached
 * object, so they stay null until that call succeeds.
 */
using PacketParser.Entities;
using EntityCache.Core;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using Newtonsoft.Json;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting
{
    public class DepEnteghalDetBusiness : Serializable<DepEnteghalDetBusiness>, IDepEnteghalDet
    {
        #region construction part
        /// <summary>
        /// ContextGuid must be set before any name property or SetPrdGuidAsync is used, because
        /// every lookup is keyed by it.
        /// </summary>
        public DepEnteghalDetBusiness(string contextGuid, string tranName)
        {
            ContextGuid = contextGuid;
            TranName = tranName;
        }

        #endregion construction part
        #region member

        public bool Status { get; set; }
        public Guid MasterGuid { get; set; }
        public Guid DptGuidSrc { get; set; }
        [JsonIgnore]
        public string DptSrcName => DepotBusiness.Get(ContextGuid, DptGuidSrc)?.Name;
        public Guid DptGuidDst { get; set; }
        public short Ordinal { get; set; }
        [JsonIgnore]
        public string DptDstName => DepotBusiness.Get(ContextGuid, DptGuidDst)?.Name;
        private Guid prdGuid;
        private ProductCompactBusiness _prd;

        public Guid GetPrdGuid()
        {
            return prdGuid;
        }
        /// <summary>
        /// Exceptions are logged and swallowed, so the caller gets no failure signal; prdGuid is
        /// assigned before the await, and _prd then keeps whatever it held before.
        /// </summary>
        public async Task SetPrdGuidAsync(Guid value, EnSystem system)
        {
            try
            {
                prdGuid = value;
                _prd = await ProductCompactBusiness.GetAsync(ContextGuid, prdGuid, system);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public decimal Quantity { get; set; }
        private string _strQt = "";
        public string QuantityString
        {
            get
            {
                try
                {
                    // A cached text ending in "/" or "." is returned unchanged instead of being
                    // rebuilt from Quantity; otherwise Quantity is formatted again with 3 as the
                    // second argument and cached.
                    if (!string.IsNullOrEmpty(_strQt))
                    {
                        if (_strQt.EndsWith("/") || _strQt.EndsWith("."))
                        {
                            return _strQt;
                        }
                    }
                    _strQt = PacketParser.Utilities.ToString(Quantity, 3);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return _strQt;
            }
        }
        public Guid? VahedGuid { get; set; }
        public string Description { get; set; }
        public string Serial { get; set; }
        public decimal Price { get; set; }
        public decimal V2Qt { get; set; }
        public decimal V2Price { get; set; }
        public string TranName { get; set; }
        public ProductCompactBusiness GetPrdInfo()
        {
            return _prd;
        }
        [JsonIgnore]
        public string PrdCode => GetPrdInfo()?.IdProduct;
        [JsonIgnore]
        public string PrdName => GetPrdInfo()?.Name;



        #endregion member
        #region Database part
        #region Property
        public Guid Guid { get; set; } = Guid.NewGuid();
        public string ContextGuid { get; set; }
        public DateTime Modified { get; set; } = DateTime.Now;
        [JsonIgnore]
        public string DateSh => Calendar.MiladiToCalture(this.Modified);
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1)
;
        #endregion Property


        #endregion Database part
    }
}
