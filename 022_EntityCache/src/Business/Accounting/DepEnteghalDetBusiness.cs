/*
 * Holds one line of a depot-to-depot transfer document: the product, source and destination
 * depots, quantities, prices and serials, plus a link back to its master document. GetFactoryAsync
 * creates rows already tied to the master and its running transaction. SetPrdGuidAsync attaches
 * the product, storing both its Guid and a cached compact product record that PrdCode and PrdName
 * read from. Depot objects and names are resolved from ContextGuid on each read rather than
 * stored. CheckValidationAsync gathers every rule breach into one result instead of stopping at
 * the first.
 */
using EntityCache.Core;

using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;

using Serilog;
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting
{
    public class DepEnteghalDetBusiness : Serializable<DepEnteghalDetBusiness>, IDepEnteghalDet, IHasContext
    {
        /// <summary>
        /// Backing Guid for ProductGuid and GetPrdGuid; only SetPrdGuidAsync writes it, and that
        /// method fetches the matching product into _prd at the same time.
        /// </summary>
        private Guid prdGuid;
        public Guid Guid { get; set; } = Guid.NewGuid();

        public DateTime Modified { get; set; } = DateTime.Now;
        public  bool Status { get; set; }

       

        public Guid ProductGuid => prdGuid;
        public Guid GetPrdGuid() => prdGuid;
        

        public Guid MasterGuid { get; set; }
        /// <summary>The transfer document this line was added to.</summary>
        [JsonIgnore]
        public DepEnteghalBusiness MasterItem { get; set; }
        public Guid DptGuidSrc { get; set; }
       /// <summary>
       /// Looked up in the depot cache for ContextGuid on every read, so it follows later changes
       /// to DptGuidSrc; it is null when no depot is found and is left out of JSON because it is
       /// derived.
       /// </summary>
       [JsonIgnore]
        public string DptSrcName => DepotBusiness.Get(ContextGuid, DptGuidSrc)?.Name;

        public Guid DptGuidDst { get; set; }
        public short Ordinal { get; set; }
        [JsonIgnore]
        public string DptDstName => DepotBusiness.Get(ContextGuid, DptGuidDst)?.Name;
        public decimal Quantity { get; set; }

        /// <summary>
        /// Cached text for QuantityString; it starts empty, so the first read formats Quantity.
        /// </summary>
        private string _strQt = "";
        public string QuantityString
        {
            get
            {
                try
                {
                    // A cached value ending in "/" or "." is returned untouched. Any other cached
                    // value, or an empty cache, is rebuilt from Quantity, so a changed Quantity
                    // shows up on the next read.
                    if (!string.IsNullOrEmpty(_strQt))
                    {
                        if (_strQt.EndsWith("/") | _strQt.EndsWith("."))
                        {
                            return _strQt;
                        }
                    }

                    _strQt = PacketParser.Utilities.ToString(Quantity, 3);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    // The error is logged and then rethrown, so code reading the property still
                    // sees the failure.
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
        [JsonIgnore]
        public string PrdCode => GetPrdInfo()?.IdProduct;
        [JsonIgnore]
        public string PrdName => GetPrdInfo()?.Name;
        [JsonIgnore]
        public string DateSh => Calendar.MiladiToCalture(Modified);
        public string ContextGuid { get; set; }
        /// <summary>Transaction of the master's save while it runs; empty otherwise.</summary>
        [JsonIgnore]
        public string TranName { get; set; } = "";

        public DepEnteghalDetBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>ردیف تازه ای برای سند انتقال master (مخزن ردیف ها در JallaLio ردیف های خوانده شده را در آن می ریزد)</summary>
        public static Task<DepEnteghalDetBusiness> GetFactoryAsync(string contextGuid, DepEnteghalBusiness master,
            CancellationToken token = default, string tranName = "")
            => Task.FromResult(new DepEnteghalDetBusiness(contextGuid) { MasterItem = master, MasterGuid = master?.Guid ?? Guid.Empty, TranName = tranName ?? "" });

        /// <summary>سریال های کالای ردیف</summary>
        public System.Collections.Generic.List<PrdSerialBusiness> SerialStr { get; set; } = new System.Collections.Generic.List<PrdSerialBusiness>();

        /// <summary>
        /// سریال را (یک بار) به سریال های ردیف می افزاید. The loader passes notify = false; adding a serial
        /// changes nothing else on the row, so there is nothing to announce either way.
        /// </summary>
        public Task SetSerialAsync(PrdSerialBusiness serial, EnSystem system, bool notify = true)
        {
            // A null serial is ignored, and the list is recreated if it was set to null. A serial
            // whose Guid is already present is not added again, so loading the same serial twice
            // keeps one entry.
            if (serial == null) return Task.CompletedTask;
            SerialStr ??= new System.Collections.Generic.List<PrdSerialBusiness>();
            if (!System.Linq.Enumerable.Any(SerialStr, q => q.Guid == serial.Guid))
                SerialStr.Add(serial);
            return Task.CompletedTask;
        }

        /// <summary>انبار مبدأ؛ با نشاندن آن DptGuidSrc همان می شود</summary>
        public DepotBusiness DptSrc
        {
            get => DepotBusiness.Get(ContextGuid, DptGuidSrc);
            // Assigning null leaves DptGuidSrc unchanged, so this setter cannot clear the source
            // depot.
            set { if (value != null) DptGuidSrc = value.Guid; }
        }

        /// <summary>انبار مقصد؛ با نشاندن آن DptGuidDst همان می شود</summary>
        public DepotBusiness DptDst
        {
            get => DepotBusiness.Get(ContextGuid, DptGuidDst);
            set { if (value != null) DptGuidDst = value.Guid; }
        }

        public Task SetPrdGuidAsync(Guid value, EnSystem system, CancellationToken token, string tranName = "") => SetPrdGuidAsync(value, system);

        private ProductCompactBusiness _prd;

        /// <summary>
        /// Returns the product stored by the last SetPrdGuidAsync; it stays null until a lookup
        /// result has been stored.
        /// </summary>
        public ProductCompactBusiness GetPrdInfo() => _prd;

public async Task SetPrdGuidAsync(Guid value, EnSystem system)
        {
            try
            {

                // prdGuid is set before the lookup. If the fetch throws, the exception is only
                // logged, and ProductGuid holds the new value while _prd still holds the previous
                // product.
                prdGuid = value;
                    _prd = await ProductCompactBusiness.GetAsync(ContextGuid, prdGuid, system);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        public Task<ReturnedSaveFuncInfo> CheckValidationAsync(CancellationToken token = default, string tranName = "")
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // Each check runs on its own and adds its own error, so one row can report
                // several. Example: with both depot Guids empty the row gets three errors: missing
                // source, missing destination, and same depot, because Guid.Empty equals
                // Guid.Empty.
                if (ProductGuid == Guid.Empty)
                {

                    ret.AddError("هیچ کالایی انتخاب نشده است ");
                }
                if (DptGuidSrc == Guid.Empty)
                {

                    ret.AddError("انبار مبدا مشخص نشده است");
                }
                if (DptGuidDst == Guid.Empty)
                {

                    ret.AddError("انبار مقصد مشخص نشده است");
                }
                if (DptGuidSrc == DptGuidDst)
                {

                    ret.AddError("انبار مبداء و مقصد یکی انتخاب شده است .");
                }
                // When a unit is chosen, V2Qt must also be positive. With a unit set, V2Qt = 0 and
                // Quantity = 0, the same quantity message is added twice.
                if ((VahedGuid ?? Guid.Empty) != Guid.Empty && V2Qt <= Decimal.Zero)
                {
                    ret.AddError("مقدار مشخص نشده است");
                }
                if (Quantity <= 0)
                {
                    ret.AddError("مقدار مشخص نشده است");
                }
                // Price must be strictly positive, so a zero-priced line fails validation.
                if (Price <= 0)
                {
                    ret.AddError("مبلغ مشخص نشده است");

                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // An unexpected exception is recorded in the result instead of being thrown, so
                // the caller always gets a completed task.
                ret.AddReturnedValue(ex);
            }
            return Task.FromResult(ret);
        }


    }
}
